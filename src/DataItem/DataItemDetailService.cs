/*
 * Reads and writes the detail rows of data dictionaries, the entries filed under one dictionary
 * category, through an injected unit of work. Entity Framework handles lookups, saves, deletes,
 * duplicate checks and the list queries that join details to their category, while raw SQL sent
 * over Dapper serves the sort-code lookup and the enabled-detail list. Every member works only on
 * the context and connection taken from the repository in the constructor, so a caller needs no
 * set-up beyond constructing the service. Most lists come back ordered by SortCode ascending.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using PriroLin.BaseApplication.Entity;
using PriroLin.BaseApplication.Model;
using NLog;
using DBData;
using Microsoft.Extensions.DependencyInjection;
using Dapper;
using System.Data;

namespace PriroLin.BaseApplication.DataItem
{
    public class DataItemDetailService : IDataItemDetailService, IService
    { 
        /// <summary>
        /// Logger used only by SaveForm, which records any exception here before returning 0.
        /// </summary>
        private readonly Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Unit of work kept for SaveForm's update path, which saves through the repository rather
        /// than through Context.
        /// </summary>
        private IUnitOfWork<BaseContext> uow;
        /// <summary>
        /// Entity Framework context from the detail repository; all LINQ queries, adds and deletes
        /// in this class run on it.
        /// </summary>
        public BaseContext Context;
        /// <summary>
        /// Connection from the same repository, used for the raw SQL in GetNameSortCode and
        /// GetDataItemList.
        /// </summary>
        private readonly IDbConnection Dapper;
        public DataItemDetailService(IUnitOfWork<BaseContext> _uow)
        {
            uow = _uow;
            Context = _uow.Repository<DataItemDetailEntity>().GetDbContext();
            Dapper = _uow.Repository<DataItemDetailEntity>().GetDapper();
        }

        /// <summary>
        /// 根据编码获取字典明细实体
        /// </summary>
        /// <param name="keyValue">编码</param>
        public DataItemDetailEntity GetEntity(string keyValue)
        {
            // Find searches by primary key and returns null when no detail row has that key.
            return Context.DataItemDetailEntity.Find(keyValue);
        }

        /// <summary>
        /// 保存表单（新增、修改）
        /// </summary>
        public int SaveForm(string keyValue, DataItemDetailEntity dataItemDetailEntity)
        {
            try
            {
                // A null or empty keyValue means a new row; any other value updates the row with
                // that id.
                if (!string.IsNullOrEmpty(keyValue))
                {//修改
                    // The id from keyValue replaces whatever id the posted entity carries, so the
                    // update targets that row.
                    dataItemDetailEntity.ItemDetailId = keyValue;
                    dataItemDetailEntity.ModifyDate = DateTime.Now;
                    uow.Repository<DataItemDetailEntity>().Update(dataItemDetailEntity);
                    return uow.Repository<DataItemDetailEntity>().SaveChanges();
                }
                else
                {//新增
                    // New rows get a fresh GUID string as id and start enabled (EnabledMark 1) and
                    // not deleted (DeleteMark 0), whatever the caller set.
                    dataItemDetailEntity.ItemDetailId = Guid.NewGuid().ToString();
                    dataItemDetailEntity.EnabledMark = 1;
                    dataItemDetailEntity.DeleteMark = 0;
                    dataItemDetailEntity.CreateDate = DateTime.Now;
                    Context.DataItemDetailEntity.Add(dataItemDetailEntity);
                    return Context.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                // Any failure on either path is logged and reported as 0, the same value a save
                // that changed no rows would give.
                log.Error(ex, ex.Message);
                return 0;
            }
        }

        /// <summary>
        /// 删除实体
        /// </summary>
        /// <param name="keyValue">编码</param>
        public int RemoveForm(string keyValue)
        {
            var item = Context.DataItemDetailEntity.Find(keyValue);
            // Returns 0 when no row has that id, so a repeated delete does nothing.
            if (item == null)
            {
                return 0;
            }
            Context.DataItemDetailEntity.Remove(item);
            return Context.SaveChanges();
        }
        public int RemoveForm(List<string> keyValue)
        {
            // Loads every detail whose id is in the list; ids with no matching row are skipped,
            // and the count from SaveChanges is the number of rows removed.
            var itemlist = Context.DataItemDetailEntity.Where(t => keyValue.Contains(t.ItemDetailId)).ToList();
            Context.DataItemDetailEntity.RemoveRange(itemlist);
            return Context.SaveChanges();
        }
        /// <summary>
        /// 获取字典子集
        /// </summary>
        public List<DataItemDetailEntity> GetItemIdList(string itemid)
        {
            // Joins details to categories on ItemId, keeping only the category whose ItemId equals
            // itemid, then copies each detail's columns into a new entity object. Result: that
            // category's details by SortCode, or an empty list when the category row is missing.
            return Context.DataItemDetailEntity.Join(Context.DataItemEntity.Where(t => t.ItemId == itemid), r => r.ItemId, o => o.ItemId, (r, o) =>
              new DataItemDetailEntity
              {
                  CreateDate = r.CreateDate,
                  CreateUserId = r.CreateUserId,
                  ItemId = r.ItemId,
                  CreateUserName = r.CreateUserName,
                  DeleteMark = r.DeleteMark,
                  Description = r.Description,
                  EnabledMark = r.EnabledMark,
                  IsDefault = r.IsDefault,
                  ItemCode = r.ItemCode,
                  ItemDetailId = r.ItemDetailId,
                  ItemName = r.ItemName,
                  ItemValue = r.ItemValue,
                  ModifyDate = r.ModifyDate,
                  ModifyUserId = r.ModifyUserId,
                  ModifyUserName = r.ModifyUserName,
                  ParentId = r.ParentId,
                  QuickQuery = r.QuickQuery,
                  SimpleSpelling = r.SimpleSpelling,
                  SortCode = r.SortCode,
              }).OrderBy(t => t.SortCode).ToList();
        }
        /// <summary>
        /// 获取编码下拉列表数据
        /// </summary>
        public List<DataItemDetailEntity> GetCodeList(string code)
        {
            // Same join and projection as GetItemIdList, but the category is picked by its
            // ItemCode; a detail appears once for each category row with that code that shares its
            // ItemId.
            return Context.DataItemDetailEntity.Join(Context.DataItemEntity.Where(t => t.ItemCode == code), r => r.ItemId, o => o.ItemId, (r, o) =>
               new DataItemDetailEntity
               {
                   CreateDate = r.CreateDate,
                   CreateUserId = r.CreateUserId,
                   ItemId = r.ItemId,
                   CreateUserName = r.CreateUserName,
                   DeleteMark = r.DeleteMark,
                   Description = r.Description,
                   EnabledMark = r.EnabledMark,
                   IsDefault = r.IsDefault,
                   ItemCode = r.ItemCode,
                   ItemDetailId = r.ItemDetailId,
                   ItemName = r.ItemName,
                   ItemValue = r.ItemValue,
                   ModifyDate = r.ModifyDate,
                   ModifyUserId = r.ModifyUserId,
                   ModifyUserName = r.ModifyUserName,
                   ParentId = r.ParentId,
                   QuickQuery = r.QuickQuery,
                   SimpleSpelling = r.SimpleSpelling,
                   SortCode = r.SortCode,
               }).OrderBy(t => t.SortCode).ToList();
        }
        /// <summary>
        /// 判断值是否重复
        /// </summary>
        /// <param name="itemId">类型编码</param>
        public bool ExistItemValue(string itemValue, string keyValue, string itemId)
        {
            // Returns true when the value is free: no other detail in category itemId has it, the
            // row keyValue being skipped so an edit can keep its own value. Example: a row with
            // value "A" in category X gives false for ("A", other id, X) and true for ("A", that
            // row's id, X).
            if (Context.DataItemDetailEntity.Where(t => t.ItemValue == itemValue && t.ItemId == itemId && t.ItemDetailId != keyValue).Count() != 0)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// 判断名称是否重复
        /// </summary>
        /// <param name="itemId">类型编码</param>
        public bool ExistItemName(string itemName, string keyValue, string itemId)
        {
            // Same rule as ExistItemValue applied to ItemName: true means no other detail in the
            // category uses the name.
            if (Context.DataItemDetailEntity.Where(t => t.ItemName == itemName && t.ItemId == itemId && t.ItemDetailId != keyValue).Count() != 0)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// 获取名称下拉列表数据
        /// </summary>
        public List<DataItemDetailEntity> GetNameList(string name)
        {
            // The filter is on the category's ItemName, not on the detail's name, so this lists
            // all details of the category or categories with that name.
            return Context.DataItemDetailEntity.Join(Context.DataItemEntity.Where(t => t.ItemName == name), r => r.ItemId, o => o.ItemId, (r, o) =>
               new DataItemDetailEntity
               {
                   CreateDate = r.CreateDate,
                   CreateUserId = r.CreateUserId,
                   ItemId = r.ItemId,
                   CreateUserName = r.CreateUserName,
                   DeleteMark = r.DeleteMark,
                   Description = r.Description,
                   EnabledMark = r.EnabledMark,
                   IsDefault = r.IsDefault,
                   ItemCode = r.ItemCode,
                   ItemDetailId = r.ItemDetailId,
                   ItemName = r.ItemName,
                   ItemValue = r.ItemValue,
                   ModifyDate = r.ModifyDate,
                   ModifyUserId = r.ModifyUserId,
                   ModifyUserName = r.ModifyUserName,
                   ParentId = r.ParentId,
                   QuickQuery = r.QuickQuery,
                   SimpleSpelling = r.SimpleSpelling,
                   SortCode = r.SortCode,
               }).OrderBy(t => t.SortCode).ToList();
        }
        /// <summary>
        /// 根据Name获取项目SortCode
        /// </summary>
        public int GetNameSortCode(string name)
        {
            // Takes the SortCode of one detail with this name; with several matches, no ORDER BY
            // fixes which one. With no match the scalar is null, which Dapper turns into 0.
            return Dapper.ExecuteScalar<int>("select top 1 SortCode from Base_DataItemDetail where ItemName = @name", new { name });
        }
        /// <summary>
        /// 获取字典明细
        /// </summary>
        public IEnumerable<DataItemModel> GetDataItemList(string EnCode)
        {
            var builder = new StringBuilder();
            // Enabled, not deleted details of the category with code EnCode, sorted by SortCode.
            // The filter on i.ItemCode also drops details with no joined category, despite the
            // LEFT JOIN. Parent category code comes back as EnCode.
            builder.Append(@"SELECT  i.ItemId ,
                                    i.ItemCode AS EnCode ,
                                    d.ItemDetailId ,
                                    d.ParentId ,
                                    d.ItemCode ,
                                    d.ItemName ,
                                    d.ItemValue ,
                                    d.QuickQuery ,
                                    d.SimpleSpelling ,
                                    d.IsDefault ,
                                    d.SortCode ,
                                    d.EnabledMark
                            FROM    Base_DataItemDetail d
                                    LEFT JOIN Base_DataItem i ON i.ItemId = d.ItemId
                            WHERE   1 = 1
                                    AND i.ItemCode = @EnCode
                                    AND d.EnabledMark = 1
                                    AND d.DeleteMark = 0
                            ORDER BY d.SortCode ASC");
            // EnCode goes in as a parameter for @EnCode instead of being pasted into the SQL text.
            return Dapper.Query<DataItemModel>(builder.ToString(), new { EnCode });
        }
    }
}
