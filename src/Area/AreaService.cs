/*
 * Reads, pages, saves and deletes area rows through one unit of work passed to the constructor,
 * and builds a nested area tree. Reads query the context taken from that unit of work or go
 * through its generic repository. Writes are queued on the repository and persisted by one save
 * call at the end of each method. GetTreeJson loads all areas and AddChildNode nests them under
 * the root parent id "0".
 */
using DBData;
using NLog;
using Chris.FrameCore.Models;
using PriroLin.BaseApplication.Entity;
using PriroLin.BaseApplication.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PriroLin.BaseApplication.Area
{
    public class AreaService : IAreaService, IService
    {
        private readonly BaseContext Context;
        private readonly IUnitOfWork<BaseContext> uow;
        private readonly Logger log = LogManager.GetCurrentClassLogger();

        public AreaService(IUnitOfWork<BaseContext> _uow)
        {
            uow = _uow;
            Context = _uow.GetDbContext();
        }

        public IQueryable<AreaEntity> Find()
        {
            return uow.Repository<AreaEntity>().FindAll();
        }

        public AreaEntity GetEntity(string keyValue)
        {
            // Returns null when no area has this id.
            return Context.AreaEntity.Where(t => t.AreaId == keyValue).FirstOrDefault();
        }

        public QuaryResult GetPaginaList(Pagination pagination)
        {
            //不需要写规则时，定义queryable 对应实体类，然后再x中赋值，对应表的名称，默认为true
            var queryable = Context.AreaEntity.Where(t => true);//得到查询语句
            // Counted before paging so Count is the full total, not this page's size.
            var count = queryable.Count();
            // Page 3 with Rows 10 skips 20 rows and takes the next 10, ordered by AreaId.
            queryable = queryable.OrderBy(t => t.AreaId).Skip((pagination.Page - 1) * pagination.Rows).Take(pagination.Rows);//这行查询之后的语句
            QuaryResult result = new QuaryResult()
            {
                Count = count,
                Data = queryable.ToList(),
                Code = 0,
            };
            return result;
        }

        public int SaveForm(AreaEntity entity)
        {
            try
            {
                // A non-empty AreaId updates the row and stamps ModifyDate, while a null or empty
                // one inserts it. Exceptions are logged and reported as 0.
                if (!string.IsNullOrEmpty(entity.AreaId))
                {
                    entity.ModifyDate = DateTime.Now;
                    uow.Repository<AreaEntity>().Update(entity);
                }
                else
                {
                    uow.Repository<AreaEntity>().Insert(entity);
                }
                return uow.Commit();
            }
            catch (Exception ex)
            {
                log.Error(ex, ex.Message);
                return 0;
            }
        }

        public int SaveFormRange(List<AreaEntity> list)
        {
            // Same insert-or-update rule as SaveForm, but one Commit saves every row, ModifyDate
            // is not stamped and exceptions reach the caller.
            foreach (var entity in list)
            {
                if (string.IsNullOrEmpty(entity.AreaId))
                {
                    uow.Repository<AreaEntity>().Insert(entity);
                }
                else
                {
                    uow.Repository<AreaEntity>().Update(entity);
                }
            }
            return uow.Commit();
        }

        public int Remove(string keyValue)
        {
            uow.Repository<AreaEntity>().Delete(keyValue);
            // Saved by the repository's SaveChanges rather than uow.Commit.
            return uow.Repository<AreaEntity>().SaveChanges();
        }

        public int RemoveRange(List<string> ids)
        {
            // Deletes are only queued here; the single Commit after the loop saves them together.
            foreach (var id in ids)
            {
                uow.Repository<AreaEntity>().Delete(id);
            }
            return uow.Commit();
        }

        public int RemoveRange(List<AreaEntity> ids)
        {
            foreach (var entity in ids)
            {
                uow.Repository<AreaEntity>().Delete(entity);
            }
            return uow.Commit();
        }

        public List<TreeData> GetTreeJson(string keyword)
        {
            try
            {
                // Sorting by SortCode before building keeps siblings in that order in the tree. On
                // error the exception is logged and null is returned instead of a list.
                var areaEntities = Context.AreaEntity.OrderBy(t => t.SortCode).ToList();
                return AddChildNode(areaEntities);
            }
            catch (Exception ex)
            {
                log.Error(ex, ex.Message);
                return null;
            }

        }

        /// <summary>
        /// Collects the rows whose ParentId equals parentId and recurses with each one's AreaId to
        /// fill its children, so rows whose parent chain never reaches "0" are left out. Example:
        /// A(id 1, parent 0) and B(id 2, parent 1) give A with Children [B] and Spread true.
        /// </summary>
        private List<TreeData> AddChildNode(List<AreaEntity> list, string parentId = "0")
        {
            var node = new List<TreeData>();
            foreach (var item in list.FindAll(t => t.ParentId == parentId))
            {
                var nodeEntity = new TreeData
                {
                    Id = item.AreaId,
                    Title = item.AreaName,
                };
                nodeEntity.Children = AddChildNode(list, item.AreaId);
                if (nodeEntity.Children.Count() > 0)
                {
                    nodeEntity.Spread = true;
                }
                else
                {
                    // Leaves get null Children and Spread false rather than an empty list, so only
                    // nodes that have children are marked spread.
                    nodeEntity.Children = null;
                    nodeEntity.Spread = false;
                }

                node.Add(nodeEntity);
            }
            return node;
        }
    }
}
