/*
 * Declares role lookups by key or by name within an organize, lists for all roles or for one
 * organize, and paging, saving and removing.
 */
using Chris.FrameCore.Models;
using PriroLin.BaseApplication.Entity;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace PriroLin.BaseApplication.Role
{
    public interface IRoleService
    {
        RoleEntity GetEntity(string FullName, string OrganizeId);
        RoleEntity GetEntity(string keyValue);
        List<RoleEntity> GetAllList();
        List<RoleEntity> GetList(string organizeId);
        QuaryResult GetPageList(Pagination pagination);
        /// <summary>
        /// Unlike GetPageList, returns a DataTable; the example reads its EnCode, FullName and
        /// OrganizeId columns.
        /// </summary>
        DataTable GetPageListSql(Pagination pagination, string queryJson);
        int RemoveForm(string keyValue);
        int RemoveForm(List<string> ids);
        int SaveForm(RoleEntity postEntity);
        IQueryable<RoleEntity> Find();
    }
}
