/*
 * Manages data dictionary categories, which form a tree through ParentId and own detail rows.
 * Entity Framework handles listing, lookups, duplicate checks, saves and the deletion cascade,
 * while raw SQL over Dapper returns enabled detail lists by category code and enabled child
 * categories by parent. Deleting a category gathers all its descendants recursively and removes
 * them with their details before one final save.
 */
using Dapper;
using DBData;
using PriroLin.BaseApplication.Entity;
using PriroLin.BaseApplication.Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace PriroLin.BaseApplication.DataItem
{
    public class DataItemService : IDataItemService, IService
    {
        private readonly IUnitOfWork<BaseContext> uow;
        public BaseContext Context;
        /// <summary>
        /// Connection taken from the category repository, used only by the two raw SQL list
        /// methods.
        /// </summary>
        private readonly IDbConnection Dapper;
        public DataItemService(IUnitOfWork<BaseContext> _uow)
        {
            uow = _uow;
            Context = _uow.Repository<DataItemEntity>().GetDbContext();
            Dapper = _uow.Repository<DataItemEntity>().GetDapper();
        }

        /// <summary>
        /// Passes null to the repository's FindAll and returns its query unexecuted, so callers can
        /// add filters before it runs.
        /// </summary>
        public IQueryable<DataItemEntity> FindAll()
        {
            return uow.Repository<DataItemEntity>().FindAll(null);
        }

        /// <summary>
        /// 获取字典表
        /// </summary>
        public IEnumerable<DataItemEntity> GetList()
        {
            // Every category, newest CreateDate first, loaded into memory.
            return Context.DataItemEntity.OrderByDescending(t => t.CreateDate).ToList();
        }

        /// <summary>
        /// 根据编码获取字典实体
        /// </summary>
        /// <param name="keyValue">编码</param>
        public DataItemEntity GetEntity(string keyValue)
        {
            return Context.DataItemEntity.Find(keyValue);
        }

        /// <summary>
        /// 获取字典明细
        /// </summary>
        public IEnumerable<DataItemModel> GetDataItemList(string EnCode)
        {
            var builder = new StringBuilder();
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
            return this.Dapper.Query<DataItemModel>(builder.ToString(), new { EnCode });
        }
        /// <summary>
        /// 获取字典明细
        /// </summary>
        public IEnumerable<DataItemEntity> GetDataItemListP(string parentId)
        {
            var builder = new StringBuilder();
            // Enabled, not deleted direct children of parentId by SortCode. Only four columns are
            // selected, so the other entity properties keep default values.
            builder.Append(@"SELECT  ItemId ,
                                    ParentId ,
                                    ItemCode ,
                                    ItemName
		                                FROM Base_DataItem
	                                WHERE   1 = 1
                                    AND ParentId = @parentId
                                        AND EnabledMark = 1
                                        AND DeleteMark = 0
                            ORDER BY SortCode ASC");
            return this.Dapper.Query<DataItemEntity>(builder.ToString(), new { parentId });
        }

        /// <summary>
        /// 判断编码是否重复
        /// </summary>
        public bool ExistItemCode(string itemCode, string keyValue)
        {
            // True means the code is free: no category other than keyValue uses it, which lets an
            // edited category keep its own code.
            if (Context.DataItemEntity.Where(t => t.ItemCode == itemCode && t.ItemId != keyValue).Count() != 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 判断名称是否重复
        /// </summary>
        public bool ExistItemName(string itemName, string keyValue)
        {
            if (Context.DataItemEntity.Where(t => t.ItemName == itemName && t.ItemId != keyValue).Count() != 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 保存表单（新增、修改）
        /// </summary>
        public int SaveForm(string keyValue, DataItemEntity dataItemEntity)
        {
            try
            {
                if (!string.IsNullOrEmpty(keyValue))
                {//修改
                    // On update the category is forced back to enabled and not deleted, whatever
                    // the form sent.
                    dataItemEntity.ItemId = keyValue;
                    dataItemEntity.DeleteMark = 0;
                    dataItemEntity.EnabledMark = 1;
                    // CreateDate is reloaded from the stored row, since Update writes every
                    // property and would otherwise overwrite it with the posted value; if no row
                    // matches, it becomes the type's default.
                    dataItemEntity.CreateDate = Context.DataItemEntity.Where(t => t.ItemId == keyValue).Select(t => t.CreateDate).FirstOrDefault();
                    dataItemEntity.ModifyDate = DateTime.Now;
                    Context.DataItemEntity.Update(dataItemEntity);
                    return Context.SaveChanges();
                }
                else
                {//新增
                    // A new category only gets a GUID string id; its flags and dates are saved as
                    // the caller set them.
                    dataItemEntity.ItemId = Guid.NewGuid().ToString();
                    Context.DataItemEntity.Add(dataItemEntity);
                    return Context.SaveChanges();
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 删除实体
        /// </summary>
        /// <param name="keyValue">编码</param>
        public int RemoveForm(string keyValue)
        {
            DataItemEntity dataItem = Context.DataItemEntity.Find(keyValue);
            if (dataItem == null)
            {
                return 0;
            }

            // Descendants come deepest first, so each one's details and the row itself are marked
            // for removal before its ancestors.
            foreach (DataItemEntity descendant in GetItems(dataItem.ItemId))
            {
                foreach (DataItemDetailEntity item in Context.DataItemDetailEntity.Where(t => t.ItemId == descendant.ItemId).ToList())
                {
                    Context.DataItemDetailEntity.Remove(item);
                }
                Context.DataItemEntity.Remove(descendant);
            }

            // After the subtree, the category's own details and then the category are marked; one
            // SaveChanges commits every removal and returns the total row count.
            foreach (DataItemDetailEntity item in Context.DataItemDetailEntity.Where(t => t.ItemId == keyValue).ToList())
            {
                Context.DataItemDetailEntity.Remove(item);
            }
            Context.DataItemEntity.Remove(dataItem);
            return Context.SaveChanges();
        }
        /// <summary>
        /// Returns all descendants of itemid by recursion over ParentId. For A with child B and
        /// grandchild C: GetItems(C) gives [], GetItems(B) gives [C], and GetItems(A) gives [C, B].
        /// ParentId links must form a tree, since a cycle would recurse without end.
        /// </summary>
        private List<DataItemEntity> GetItems(string itemid)
        {
            List<DataItemEntity> items = new List<DataItemEntity>();

            // Each call queries the database once for the direct children of one category.
            List<DataItemEntity> datalist = Context.DataItemEntity.Where(t => t.ParentId == itemid).ToList();
            foreach (DataItemEntity item in datalist)
            {
                List<DataItemEntity> data = GetItems(item.ItemId);
                items.AddRange(data);
            }
            items.AddRange(datalist);
            return items;
        }


        /// <summary>
        /// Returns "say " followed by the input, e.g. "x" gives "say x".
        /// </summary>
        public string SysHolle(string s)
        {
            return "say " + s;
        }
    }

}
