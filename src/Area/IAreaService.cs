/*
 * Declares area operations: a queryable set, one entity by string key, a page wrapped in
 * QuaryResult, saves and removes one at a time or in lists, and tree data by keyword. RemoveRange
 * takes either ids or entities.
 */
using Chris.FrameCore.Models;
using PriroLin.BaseApplication.Entity;
using PriroLin.BaseApplication.Models;
using System.Collections.Generic;
using System.Linq;

namespace PriroLin.BaseApplication.Area
{
    public interface IAreaService
    {
        IQueryable<AreaEntity> Find();
        AreaEntity GetEntity(string keyValue);
        QuaryResult GetPaginaList(Pagination pagination);
        int SaveForm(AreaEntity entity);
        int SaveFormRange(List<AreaEntity> list);
        int Remove(string keyValue);
        int RemoveRange(List<string> ids);
        int RemoveRange(List<AreaEntity> ids);
        List<TreeData> GetTreeJson(string keyword);
    }
}
