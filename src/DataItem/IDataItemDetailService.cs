/*
 * Declares detail rows of a data item: lookups by key, item id, code or name, saves and removes,
 * and value and name checks scoped by item id.
 */
using PriroLin.BaseApplication.Entity;
using PriroLin.BaseApplication.Model;
using System.Collections.Generic;

namespace PriroLin.BaseApplication.DataItem
{
    public interface IDataItemDetailService
    {
        DataItemDetailEntity GetEntity(string keyValue);
        int SaveForm(string keyValue, DataItemDetailEntity dataItemDetailEntity);
        int RemoveForm(string keyValue);
        int RemoveForm(List<string> keyValue);
        List<DataItemDetailEntity> GetItemIdList(string itemid);
        List<DataItemDetailEntity> GetCodeList(string code);
        /// <summary>
        /// Both checks take the record's own key and its item id as well as the value or name to
        /// look for.
        /// </summary>
        bool ExistItemValue(string itemValue, string keyValue, string itemId);
        bool ExistItemName(string itemName, string keyValue, string itemId);
        List<DataItemDetailEntity> GetNameList(string name);
        int GetNameSortCode(string name);
        IEnumerable<DataItemModel> GetDataItemList(string EnCode);
    }
}
