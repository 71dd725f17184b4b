/*
 * Stores role permissions as AuthorizeEntity rows keyed by ObjectId, where ItemType separates
 * menus (1), buttons (2) and organizations (5, with Category 6). The read methods filter those
 * rows by type, while each save method deletes the existing rows of its own types for the object
 * and inserts one row per comma-separated id, numbering SortCode from 1 in list order. Both saves
 * stage removal and insertion in the shared context and write them with a single SaveChanges
 * inside an explicit transaction, so a failure leaves the previous rows in place. New rows record
 * the current account from AccountService, or nulls when there is none.
 */
using PriroLin.BaseApplication.Entity;
using PriroLin.BaseApplication.Model;
using DBData;
using DBData.Json;
using Microsoft.EntityFrameworkCore.Storage;
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.EntityFrameworkCore;

namespace PriroLin.BaseApplication.Permission
{
    public class AuthorizeService : IAuthorizeService, IService
    {
        /// <summary>
        /// Supplies the signed-in account whose id and real name are copied into each new row.
        /// </summary>
        private IAccountService AccountService;
        private readonly IUnitOfWork<BaseContext> uow;
        private BaseContext Context;

        public AuthorizeService(IUnitOfWork<BaseContext> _uow, IAccountService _accountService)
        {
            uow = _uow;
            // The context is obtained through the OrganizeEntity repository but is used for all
            // AuthorizeEntity queries here, and the explicit transactions below are opened on it.
            this.Context = this.uow.Repository<OrganizeEntity>().GetDbContext();
            this.AccountService = _accountService;
        }

        public IQueryable<AuthorizeEntity> Find()
        {
            return uow.Repository<AuthorizeEntity>().FindAll();
        }

        /// <summary>
        /// 查看一个角色菜单权限
        /// </summary>
        public IEnumerable<AuthorizeEntity> GetModuleList(string objectId)
        {
            // Materialized list of menu grants for the given object, with no ordering applied.
            return Context.AuthorizeEntity.Where(t => t.ObjectId == objectId && t.ItemType == 1).ToList();
        }

        /// <summary>
        /// 查看一个角色按钮权限
        /// </summary>
        public IEnumerable<AuthorizeEntity> GetModuleButtonList(string objectId)
        {
            return Context.AuthorizeEntity.Where(t => t.ObjectId == objectId && t.ItemType == 2).ToList();
        }

        /// <summary>
        /// Replaces the menu and button rows (item types 1 and 2) of objectId with the given menu
        /// and button ids; returns 1 or rethrows after rollback.
        /// </summary>
        public int SaveAuthorize(AuthorizeTypeEnum authorizeType, string objectId, string moduleIds, string moduleButtonIds, string moduleColumnIds, string authorizeDataJson)
        {
            // moduleIds must not be null, since it is split before the transaction starts; an
            // empty string yields one empty id and so one menu row with an empty ItemId.
            string[] moduleIdList = moduleIds.Split(',');
            // A null moduleButtonIds skips button rows entirely, so saving with null clears all
            // buttons for the object.
            string[] moduleButtonIdList = moduleButtonIds?.Split(',');
            authorizeDataJson.ToList<AuthorizeDataEntity>();

            IDbContextTransaction trans = Context.Database.BeginTransaction();
            try
            {
                // Only menu and button rows are replaced, leaving the organization rows saved by
                // SaveAuthorizeOrganize intact.
                var tmppermission = Context.AuthorizeEntity.Where(t => t.ObjectId == objectId && (t.ItemType == 1 || t.ItemType == 2)).ToList();
                // Removal is only staged here; nothing reaches the database until SaveChanges, so
                // old and new rows change together.
                Context.AuthorizeEntity.RemoveRange(tmppermission);

                int sortCode = 1;
                foreach (var item in moduleIdList)
                {
                    AuthorizeEntity entity = new AuthorizeEntity();
                    entity.CreateDate = DateTime.Now;
                    entity.CreateUserId = AccountService.Current?.UserId;
                    entity.CreateUserName = AccountService.Current?.RealName;
                    entity.Category = (int)authorizeType;
                    entity.ObjectId = objectId;
                    entity.ItemType = 1;
                    entity.ItemId = item;
                    // For moduleIds "a,b,c" the menu rows get SortCode 1, 2 and 3.
                    entity.SortCode = sortCode++;
                    entity.AuthorizeId = Guid.NewGuid().ToString();
                    Context.AuthorizeEntity.Add(entity);
                }

                // Numbering restarts for buttons, so SortCode is unique only within one ItemType.
                sortCode = 1;
                if (moduleButtonIdList != null)
                {
                    foreach (var item in moduleButtonIdList)
                    {
                        AuthorizeEntity entity = new AuthorizeEntity();
                        entity.CreateDate = DateTime.Now;
                        entity.AuthorizeId = Guid.NewGuid().ToString();
                        entity.CreateUserId = AccountService.Current?.UserId;
                        entity.CreateUserName = AccountService.Current?.RealName;
                        entity.Category = (int)authorizeType;
                        entity.ObjectId = objectId;
                        entity.ItemType = 2;
                        entity.ItemId = item;
                        entity.SortCode = sortCode++;
                        Context.AuthorizeEntity.Add(entity);
                    }
                }

                Context.SaveChanges();
                // The commit comes only after SaveChanges succeeds, so a failed write never
                // reaches it.
                trans.Commit();
                return 1;
            }
            catch (Exception ex)
            {
                // Rolling back undoes whatever SaveChanges wrote before failing; the exception is
                // then passed to the caller.
                trans.Rollback();
                throw ex;
            }
        }

        /// <summary>
        /// 保存角色的机构权限
        /// </summary>
        /// <param name="objectId">角色id</param>
        /// <param name="organize">以逗号分隔的机构id</param>
        /// <returns>成功返回1，失败返回2</returns>
        public int SaveAuthorizeOrganize(string objectId, string organize)
        {
            // organize must not be null: the split runs before the try, so a null throws instead
            // of returning 2.
            string[] organizeList = organize.Split(',');

            IDbContextTransaction trans = Context.Database.BeginTransaction();
            try
            {
                // Only organization grants (Category 6, ItemType 5) are replaced; menu and button
                // rows of the same object are untouched.
                var tmppermission = Context.AuthorizeEntity.Where(t => t.ObjectId == objectId && t.Category == 6 && t.ItemType == 5).ToList();
                Context.AuthorizeEntity.RemoveRange(tmppermission);

                int sortCode = 1;
                foreach (var item in organizeList)
                {
                    AuthorizeEntity entity = new AuthorizeEntity();
                    entity.CreateDate = DateTime.Now;
                    entity.AuthorizeId = Guid.NewGuid().ToString();
                    entity.CreateUserId = AccountService.Current?.UserId;
                    entity.CreateUserName = AccountService.Current?.RealName;

                    entity.Category = 6;
                    entity.ObjectId = objectId;
                    entity.ItemType = 5;
                    entity.ItemId = item;
                    entity.SortCode = sortCode++;
                    Context.AuthorizeEntity.Add(entity);
                }

                Context.SaveChanges();
                trans.Commit();
                return 1;
            }
            catch (Exception)
            {
                trans.Rollback();
                // Any failure inside the transaction is rolled back and reported as 2 rather than
                // thrown, unlike SaveAuthorize.
                return 2;
            }
        }
    }
}
