/*
 * Reads and maintains organization records through the unit of work, which supplies both the
 * repository layer and the EF context kept in Context. Lookups and uniqueness checks query that
 * context or the repository directly. RemoveForm deletes a record together with its whole subtree,
 * found by walking ParentId links in memory through GetChildNode. SaveForm and UpdateForm stamp
 * dates on the entity before handing it to the repository and saving.
 */
using Dapper;
using PriroLin.BaseApplication.Entity;
using DBData;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Microsoft.EntityFrameworkCore;

namespace PriroLin.BaseApplication.BaseManger
{
    public class OrganizeService : IOrganizeService, IService
    {
        private readonly IUnitOfWork<BaseContext> uow;
        private BaseContext Context;
        private readonly IDbConnection Dapper;

        public OrganizeService(IUnitOfWork<BaseContext> _uow)
        {
            uow = _uow;
            // Context is taken once here and reused by every query below, so all methods of one
            // instance share its change tracking.
            Context = this.uow.GetDbContext();
            Dapper = this.uow.GetDapper();
        }

        /// <summary>
        /// 获取机构表数据
        /// </summary>
        /// <returns></returns>
        public IQueryable<OrganizeEntity> Find()
        {
            return uow.Repository<OrganizeEntity>().FindAll();
        }

        /// <summary>
        /// 获取机构实体
        /// </summary>
        /// <param name="id">机构id</param>
        /// <returns></returns>
        public OrganizeEntity Find(string id)
        {
            return uow.Repository<OrganizeEntity>().Find(id);
        }

        public IEnumerable<OrganizeEntity> GetList()
        {
            // Materialized with ToList, so callers get rows already sorted by SortCode from
            // highest to lowest rather than a deferred query.
            return uow.Repository<OrganizeEntity>().FindAll().OrderByDescending(t => t.SortCode).ToList();
        }

        public OrganizeEntity GetEntity(string keyValue)
        {
            return Context.OrganizeEntity.Where(t => t.OrganizeId == keyValue).FirstOrDefault();
        }

        public bool ExistFullName(string fullName)
        {
            // Returns true when no organization has this full name and false as soon as one does.
            if (Context.Query<OrganizeEntity>().Where(t => t.FullName == fullName).Count() != 0)
            {
                return false;
            }
            return true;
        }

        public bool ExistEnCode(string enCode)
        {
            // Same convention as ExistFullName: true means no row has this EnCode.
            return !Context.OrganizeEntity.AsNoTracking().Any(t => t.EnCode == enCode);
        }

        public bool ExistShortName(string shortName)
        {
            if (Context.Query<OrganizeEntity>().Where(t => t.ShortName == shortName).Count() != 0)
            {
                return false;
            }
            return true;
        }

        public int RemoveForm(string keyValue)
        {
            // The whole table is loaded so the subtree can be found in memory without a query per
            // level.
            var allList = Context.OrganizeEntity.ToList();
            var childNode = GetChildNode(allList, keyValue);

            // The root row is appended last; when keyValue matches no row, only its children are
            // removed, and with none the call saves nothing and returns 0.
            var rootNode = allList.FindAll(t => t.OrganizeId == keyValue).FirstOrDefault();
            if (rootNode != null)
            {
                childNode.Add(rootNode);
            }
            Context.OrganizeEntity.RemoveRange(childNode);
            // For A with child B and grandchild C, removing A deletes B, C and A, so SaveChanges
            // reports three affected rows.
            return Context.SaveChanges();
        }

        /// <summary>
        /// Depth-first: each child is followed at once by its own descendants, so for a parent with
        /// children B and D, where B has child C, the result is B, C, D.
        /// </summary>
        private List<OrganizeEntity> GetChildNode(List<OrganizeEntity> list, string parentId = "0")
        {
            List<OrganizeEntity> queryList = new List<OrganizeEntity>();
            var queryCollection = list.FindAll(t => t.ParentId == parentId);
            foreach (var item in queryCollection)
            {
                queryList.Add(item);
                var next = GetChildNode(list, item.OrganizeId);
                queryList.AddRange(next);
            }
            return queryList;
        }

        public int SaveForm(string keyValue, OrganizeEntity organizeEntity)
        {
            // A non-empty keyValue only selects the update path; the row updated is the one
            // identified by organizeEntity's own OrganizeId, which is not set from keyValue.
            if (!string.IsNullOrEmpty(keyValue))
            {
                organizeEntity.ModifyDate = DateTime.Now;
                this.uow.Repository<OrganizeEntity>().Update(organizeEntity);
            }
            else
            {
                // New rows get a fresh GUID as key, DeleteMark 0 and the creation time; any id
                // already on the entity is overwritten.
                organizeEntity.OrganizeId = Guid.NewGuid().ToString();
                organizeEntity.DeleteMark = 0;
                organizeEntity.CreateDate = DateTime.Now;
                this.uow.Repository<OrganizeEntity>().Insert(organizeEntity);

            }
            return uow.Commit();
        }
        public int UpdateForm(string id)
        {
            // Only ModifyDate changes; an unknown id returns 0 without saving.
            var md = Context.Query<OrganizeEntity>().Where(t => t.OrganizeId == id).FirstOrDefault();
            if (md == null)
            {
                return 0;
            }
            md.ModifyDate = DateTime.Now;
            this.uow.Repository<OrganizeEntity>().Update(md);
            return this.uow.Repository<OrganizeEntity>().SaveChanges();
        }
    }
}
