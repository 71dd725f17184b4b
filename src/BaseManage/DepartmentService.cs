/*
 * Loads, checks and saves department records through one DbContext taken from the unit of work.
 * Uniqueness checks count rows other than the given id. RemoveForm refuses to delete departments
 * that still have children. SaveForm either updates or inserts, depending on whether a key is
 * supplied.
 */
using DBData;
using PriroLin.BaseApplication.Entity;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PriroLin.BaseApplication.BaseManage
{
    public class DepartmentService : IDepartmentService, IService
    {
        private readonly IUnitOfWork<BaseContext> uow;
        private DbContext Context;
        public DepartmentService(IUnitOfWork<BaseContext> _uow)
        {
            uow = _uow;
            // The context comes from the organize repository but serves every department query
            // here, so all reads and writes share its change tracking.
            Context = uow.Repository<OrganizeEntity>().GetDbContext();
        }
        public DepartmentEntity GetEntity(string keyValue)
        {
            return Context.Find<DepartmentEntity>(keyValue);
        }
        /// <summary>
        /// Returns true when no other department uses this code; for example, editing a department
        /// while keeping its own code excludes its id and yields 0 matches, so true.
        /// </summary>
        public bool ExistEnCode(string enCode, string keyValue)
        {
            int result = Context.Query<DepartmentEntity>().Where(t => t.EnCode == enCode && t.DepartmentId != keyValue).Count();
            return result == 0;
        }
        public bool ExistFullName(string fullName, string keyValue)
        {
            int result = Context.Query<DepartmentEntity>().Where(t => t.FullName == fullName && t.DepartmentId != keyValue).Count();
            return result == 0;
        }

        public int RemoveForm(string keyValue)
        {
            // The child check runs before the lookup, so any department named as a ParentId
            // throws, and only childless ones reach removal.
            if (Context.Query<DepartmentEntity>().Where(t => t.ParentId == keyValue).Count() > 0)
            {
                throw new Exception("当前所选数据有子节点数据！");
            }
            var entity = Context.Find<DepartmentEntity>(keyValue);
            if (entity == null)
            {
                // A missing id returns 0 without calling SaveChanges.
                return 0;
            }
            Context.Remove(entity);
            return Context.SaveChanges();
        }
        public int SaveForm(string keyValue, DepartmentEntity departmentEntity)
        {
            // A null or empty key inserts the entity as new; otherwise the key overrides its id
            // and Update marks the whole row modified.
            if (!string.IsNullOrEmpty(keyValue))
            {
                departmentEntity.DepartmentId = keyValue;
                Context.Update(departmentEntity);
                return Context.SaveChanges();
            }
            Context.Add(departmentEntity);
            return Context.SaveChanges();
        }
    }
}
