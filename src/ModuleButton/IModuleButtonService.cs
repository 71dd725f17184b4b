/*
 * Declares button operations: save one or many, list by user or by module, get one by id, remove
 * by a list of ids, and page by module id into a QuaryResult.
 */
using Chris.FrameCore.Models;
using PriroLin.BaseApplication.Entity;
using System.Collections.Generic;
using System.Linq;

namespace PriroLin.BaseApplication.ModuleButton
{
    public interface IModuleButtonService
    {
        IQueryable<ModuleButtonEntity> Find();
        int SaveForm(ModuleButtonEntity Entity);
        int SaveForm(List<ModuleButtonEntity> Entitys);
        IEnumerable<ModuleButtonEntity> GetModuleButtonList(string userId);
        List<ModuleButtonEntity> GetAutherButton(string moduleId);
        int RemoveForm(List<string> ids);
        ModuleButtonEntity GetButtonEntity(string ModuleButtonId);
        QuaryResult GetPaginaList(Pagination pagination, string moduleId);
    }
}
