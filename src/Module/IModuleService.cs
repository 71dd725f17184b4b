/*
 * Declares module operations: a queryable set, a menu list whose user id defaults to empty, a full
 * list, a page filtered by parent id, and save and delete operations.
 */
using Chris.FrameCore.Models;
using PriroLin.BaseApplication.Entity;
using System.Collections.Generic;
using System.Linq;

namespace PriroLin.BaseApplication.Module
{
    public interface IModuleService
    {
        int Delete(string keyValue);
        IQueryable<ModuleEntity> Find();
        List<ModuleEntity> GetMenuList(string UserId = "");
        List<ModuleEntity> GetModuleList();
        QuaryResult GetPaginaList(Pagination pagination, string parentid);
        int RemoveForm(List<string> keyValue);
        int SaveForm(ModuleEntity entity);
        void SaveFormList(string keyValue, ModuleEntity moduleEntity, List<ModuleButtonEntity> moduleButtonListJson);
    }
}
