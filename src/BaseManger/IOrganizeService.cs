/*
 * Declares organize queries by id and as lists, checks for an existing full name, code or short
 * name, and save, update and remove operations keyed by string id.
 */
using PriroLin.BaseApplication.Entity;
using System.Collections.Generic;
using System.Linq;

namespace PriroLin.BaseApplication.BaseManger
{
    public interface IOrganizeService
    {
        IQueryable<OrganizeEntity> Find();
        OrganizeEntity Find(string id);
        IEnumerable<OrganizeEntity> GetList();
        OrganizeEntity GetEntity(string keyValue);
        bool ExistFullName(string fullName);
        bool ExistEnCode(string enCode);
        bool ExistShortName(string shortName);
        int RemoveForm(string keyValue);
        int SaveForm(string keyValue, OrganizeEntity organizeEntity);
        int UpdateForm(string id);
    }
}
