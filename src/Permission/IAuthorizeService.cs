/*
 * Declares grant operations: lists of module and button grants by object id, and saves that take
 * the grant kind, the object id, module, button and column id strings, and a JSON string of data
 * grants.
 */
using PriroLin.BaseApplication.Entity;
using System.Collections.Generic;
using System.Linq;

namespace PriroLin.BaseApplication.Permission
{
    public interface IAuthorizeService
    {
        IQueryable<AuthorizeEntity> Find();
        IEnumerable<AuthorizeEntity> GetModuleList(string objectId);
        IEnumerable<AuthorizeEntity> GetModuleButtonList(string objectId);
        int SaveAuthorize(AuthorizeTypeEnum authorizeType, string objectId, string moduleIds, string moduleButtonIds, string moduleColumnIds, string authorizeDataJson);
        int SaveAuthorizeOrganize(string objectId, string organize);
    }
}
