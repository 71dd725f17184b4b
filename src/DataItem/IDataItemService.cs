/*
 * Declares data item heads: a queryable set, lists by parent id, checks for an existing code or
 * name that take the record's own key, and save and remove operations.
 */
using PriroLin.BaseApplication.Entity;
using PriroLin.BaseApplication.Model;
using System.Collections.Generic;
using System.Linq;

namespace PriroLin.BaseApplication.DataItem
{
    public interface IDataItemService
    {
        IQueryable<DataItemEntity> FindAll();
        IEnumerable<DataItemEntity> GetList();
        DataItemEntity GetEntity(string keyValue);
        /// <summary>
        /// The same signature appears on IDataItemDetailService; the example calls this one with an
        /// ItemCode.
        /// </summary>
        IEnumerable<DataItemModel> GetDataItemList(string EnCode);
        IEnumerable<DataItemEntity> GetDataItemListP(string parentId);
        bool ExistItemCode(string itemCode, string keyValue);
        bool ExistItemName(string itemName, string keyValue);
        int SaveForm(string keyValue, DataItemEntity dataItemEntity);
        int RemoveForm(string keyValue);
        string SysHolle(string s);
    }
}
