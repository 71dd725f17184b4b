/*
 * Declares department lookup by key, checks for an existing code or name that take the record's
 * own key, and save and remove returning int.
 */
using PriroLin.BaseApplication.Entity;

namespace PriroLin.BaseApplication.BaseManage
{
    public interface IDepartmentService
    {
        DepartmentEntity GetEntity(string keyValue);
        bool ExistEnCode(string enCode, string keyValue);
        bool ExistFullName(string fullName, string keyValue);
        int RemoveForm(string keyValue);
        int SaveForm(string keyValue, DepartmentEntity departmentEntity);
    }
}
