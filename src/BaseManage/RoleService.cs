/*
 * Reads and writes role records. Queries use the EF Core context and the Dapper connection, both
 * taken from the unit of work's role repository in the constructor. Writes are staged on that
 * shared context and committed by SaveChanges. The account service supplies the organization
 * filter for the SQL page query and the user stamped into audit fields on save. Deleting a role
 * also removes its authorization rows and clears the role from its users, all in the same commit.
 */
using Chris.FrameCore;
using Chris.FrameCore.Models;
using Dapper;
using DBData;
using DBData.Json;
using PriroLin.BaseApplication.BaseManger;
using PriroLin.BaseApplication.Entity;
using PriroLin.BaseApplication.Role;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using NLog;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
namespace PriroLin.BaseApplication.BaseManage
{
    public class RoleService : IRoleService, IService
    {
        public IOrganizeService IOrganizeService;
        private readonly IUnitOfWork<BaseContext> uow;
        private BaseContext Context;
        private Logger log = LogManager.GetCurrentClassLogger();
        private readonly IDbConnection Dapper;
        private readonly IAccountService accountService;

        public RoleService(IOrganizeService organizeService, IUnitOfWork<BaseContext> _uow, IAccountService _accountService)
        {
            IOrganizeService = organizeService;
            uow = _uow;
            // Context and Dapper come from the same repository, and every method reuses this one
            // context, so SaveChanges in any method also commits anything else this context is
            // already tracking.
            Context = uow.Repository<RoleEntity>().GetDbContext();
            Dapper = uow.Repository<RoleEntity>().GetDapper();
            accountService = _accountService;
        }

        /// <summary>
        /// 获取角色实体
        /// </summary>
        /// <param name="FullName"></param>
        /// <param name="OrganizeId"></param>
        /// <returns></returns>
        public RoleEntity GetEntity(string FullName, string OrganizeId)
        {
            // FirstOrDefault gives null when no role has this name in the organization; with
            // duplicates, no ordering decides which one is returned.
            return Context.RoleEntity.Where(t => t.FullName == FullName && t.OrganizeId == OrganizeId).FirstOrDefault();
        }

        /// <summary>
        /// 获取角色实体
        /// </summary>
        /// <param name="keyValue"></param>
        /// <returns></returns>
        public RoleEntity GetEntity(string keyValue)
        {
            // Returns null when no role has this id.
            return Context.RoleEntity.Where(t => t.RoleId == keyValue).FirstOrDefault();
        }

        /// <summary>
        /// 获取列表
        /// </summary>
        /// <returns></returns>
        public List<RoleEntity> GetAllList()
        {
            StringBuilder builder = new StringBuilder();
            // The organization's FullName is aliased into the OrganizeId column, so the returned
            // entities carry the organization name rather than its id. The "o.FullName is not
            // null" test drops roles whose organization row is missing, despite the LEFT JOIN.
            // Only enabled roles of Category 1 are kept, sorted by organization name and then
            // SortCode.
            builder.Append(@"SELECT  r.RoleId ,
				                    o.FullName AS OrganizeId ,
				                    r.Category ,
				                    r.EnCode ,
				                    r.FullName ,
				                    r.SortCode ,
				                    r.EnabledMark ,
				                    r.Description ,
				                    r.CreateDate
                    FROM    Base_Role r
					                    LEFT JOIN Base_Organize o ON o.OrganizeId = r.OrganizeId
                    WHERE   o.FullName is not null and r.Category = 1 and r.EnabledMark =1
                    ORDER BY o.FullName, r.SortCode");
            return Dapper.Query<RoleEntity>(builder.ToString()).ToList();
        }

        /// <summary>
        /// 获取角色列表
        /// </summary>
        /// <param name="organizeId"></param>
        /// <returns></returns>
        public List<RoleEntity> GetList(string organizeId)
        {
            // Unlike GetAllList, this also excludes rows with DeleteMark other than 0.
            return Context.RoleEntity.Where(t => t.OrganizeId == organizeId && t.Category == 1 && t.EnabledMark == 1 && t.DeleteMark == 0).ToList();
        }
        /// <summary>
        /// 获取角色列表
        /// </summary>
        /// <returns></returns>
        public QuaryResult GetPageList(Pagination pagination)
        {
            QuaryResult result = QuaryResult.Current;
            try
            {
                // The inner join leaves out roles whose OrganizeId has no matching organization
                // row, and no category filter is applied.
                var results = from r in Context.RoleEntity
                              join o in Context.OrganizeEntity on r.OrganizeId equals o.OrganizeId
                              select new
                              {
                                  r.RoleId,
                                  r.Category,
                                  r.CreateDate,
                                  r.FullName,
                                  r.CreateUserId,
                                  r.CreateUserName,
                                  r.DeleteMark,
                                  r.Description,
                                  r.EnabledMark,
                                  r.EnCode,
                                  r.IsPublic,
                                  r.ModifyDate,
                                  r.ModifyUserId,
                                  r.ModifyUserName,
                                  r.OverdueTime,
                                  r.SortCode,
                                  o.OrganizeId
                              };

                // Count runs as its own query before paging, so Count is the full total rather
                // than the page size.
                var total = results.Count();
                // Skip is (Page - 1) * Rows: for Page 3 and Rows 20, rows 41 to 60 are returned,
                // and Page 1 skips nothing. Rows are ordered by newest ModifyDate, then by
                // SortCode.
                var data = results.OrderByDescending(t => t.ModifyDate).ThenBy(t => t.SortCode).Skip((pagination.Page - 1) * pagination.Rows).Take(pagination.Rows).ToList();
                // Code 0 marks success, and any exception yields Code 1 with the exception message
                // and no data.
                result = new QuaryResult { Code = 0, Msg = "", Count = total, Data = data };
            }
            catch (Exception ex)
            {
                log.Error(ex, ex.Message);
                result = new QuaryResult { Code = 1, Msg = ex.Message };
            }
            return result;
        }
        /// <summary>
        /// 获取分页数据列表
        /// </summary>
        /// <param name="pagination"></param>
        /// <param name="queryJson"></param>
        /// <returns></returns>
        public DataTable GetPageListSql(Pagination pagination, string queryJson)
        {
            var queryParam = Json.ToJObject(queryJson);
            var organizeId = "";//机构代码
            // System accounts keep an empty organizeId, so the LIKE below becomes '%%' and matches
            // every role whose OrganizeId is not null. Other accounts match any OrganizeId
            // containing their own organization id as a substring.
            if (accountService.IsSystem == false)
            {
                organizeId = accountService.Current.OrganizeId;
            }
            StringBuilder sb = new StringBuilder();
            // As in GetAllList, the OrganizeId output column holds the organization's name.
            sb.Append(@"SELECT RoleId = r.RoleId,Category = r.Category,CreateDate = r.CreateDate,FullName = r.FullName,CreateUserId = r.CreateUserId,CreateUserName = r.CreateUserName,
                            DeleteMark = r.DeleteMark,Description = r.Description,EnabledMark = r.EnabledMark,EnCode = r.EnCode,IsPublic = r.IsPublic,ModifyDate = r.ModifyDate,ModifyUserId = r.ModifyUserId,
                            ModifyUserName = r.ModifyUserName,OverdueTime = r.OverdueTime,SortCode = r.SortCode,OrganizeId = o.FullName
                             FROM Base_Role r LEFT JOIN Base_Organize o ON o.OrganizeId = r.OrganizeId
                             WHERE r.Category = 1 ");
            var parameters = new DynamicParameters();
            // The filter values are sent as Dapper parameters, so the organization id and keyword
            // are never pasted into the SQL text.
            sb.Append(" and r.OrganizeId like '%' + @OrganizeId + '%'");
            parameters.Add("OrganizeId", organizeId);
            // Keyword search only applies when both condition and keyword are non-empty. Any
            // condition other than EnCode or FullName falls through and adds no filter.
            if (queryJson != null && !string.IsNullOrEmpty(queryParam["condition"]?.ToString()) && !string.IsNullOrEmpty(queryParam["keyword"]?.ToString()))
            {
                var condition = queryParam["condition"].ToString();
                var keyword = queryParam["keyword"].ToString();
                switch (condition)
                {
                    case "EnCode": sb.Append(" and r.EnCode like '%' + @Keyword + '%'"); parameters.Add("Keyword", keyword); break;
                    case "FullName": sb.Append(" and r.FullName like '%' + @Keyword + '%'"); parameters.Add("Keyword", keyword); break;
                    default: break;
                }
            }
            var data = new DataTable();
            // The whole result set is loaded into the DataTable with no paging, and Records is set
            // to the number of rows read.
            using (var reader = Dapper.ExecuteReader(sb.ToString(), parameters))
            {
                data.Load(reader);
            }
            pagination.Records = data.Rows.Count;
            return data;
        }

        /// <summary>
        /// 删除实体数据
        /// </summary>
        /// <param name="keyValue"></param>
        /// <returns></returns>
        public int RemoveForm(string keyValue)
        {
            // Find looks the role up by primary key, and the method returns 0 when it does not
            // exist.
            RoleEntity entity = Context.RoleEntity.Find(keyValue);
            if (entity == null)
            {
                return 0;
            }
            // Authorization rows pointing at the role are deleted and its users get a null RoleId,
            // with everything committed by one SaveChanges. The returned count covers all affected
            // rows: a role with 2 authorizations and 3 users gives 6.
            var authorizeList = Context.AuthorizeEntity.Where(t => t.ObjectId == entity.RoleId).ToList();
            Context.AuthorizeEntity.RemoveRange(authorizeList);
            var userList = Context.UserEntity.Where(t => t.RoleId == entity.RoleId).ToList();
            userList.ForEach(t => t.RoleId = null);
            Context.UserEntity.UpdateRange(userList);
            Context.RoleEntity.Remove(entity);
            return Context.SaveChanges();
        }

        /// <summary>
        /// 批量删除
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        public int RemoveForm(List<string> ids)
        {
            // Contains becomes an IN filter, and ids with no matching role are skipped. An empty
            // list removes nothing.
            var entityList = Context.RoleEntity.Where(t => ids.Contains(t.RoleId)).ToList();
            foreach (var item in entityList)
            {
                var authorizeList = Context.AuthorizeEntity.Where(t => t.ObjectId == item.RoleId).ToList();
                Context.AuthorizeEntity.RemoveRange(authorizeList);
                // Each role's related rows are only staged inside the loop, and the single
                // SaveChanges below writes all roles together.
                var userList = Context.UserEntity.Where(t => t.RoleId == item.RoleId).ToList();
                userList.ForEach(t => t.RoleId = null);
                Context.UserEntity.UpdateRange(userList);
            }
            Context.RoleEntity.RemoveRange(entityList);
            return Context.SaveChanges();
        }

        /// <summary>
        /// 保存实体数据
        /// </summary>
        /// <param name="postEntity"></param>
        /// <returns></returns>
        public int SaveForm(RoleEntity postEntity)
        {
            // A non-empty RoleId means an update and an empty one means an insert. In both paths
            // Category is forced to 1, so the saved role stays visible to the lists that filter on
            // Category 1.
            if (!string.IsNullOrEmpty(postEntity.RoleId))
            {
                postEntity.ModifyDate = DateTime.Now;
                postEntity.ModifyUserId = accountService.Current.UserId;
                postEntity.ModifyUserName = accountService.Current.RealName;
                postEntity.Category = 1;
                // The update is staged through the repository, yet committed with
                // Context.SaveChanges, which depends on that repository handing out this same
                // context.
                uow.Repository<RoleEntity>().Update(postEntity);
                return Context.SaveChanges();
            }
            else
            {
                // New roles get a GUID string id and matching create and modify stamps. DeleteMark
                // 0 and EnabledMark 1 make them appear in GetList at once.
                postEntity.RoleId = Guid.NewGuid().ToString();
                postEntity.CreateDate = DateTime.Now;
                postEntity.CreateUserId = accountService.Current.UserId;
                postEntity.CreateUserName = accountService.Current.RealName;
                postEntity.ModifyDate = DateTime.Now;
                postEntity.ModifyUserId = accountService.Current.UserId;
                postEntity.ModifyUserName = accountService.Current.RealName;
                postEntity.Category = 1;
                postEntity.DeleteMark = 0;
                postEntity.EnabledMark = 1;
                Context.RoleEntity.Add(postEntity);
                return Context.SaveChanges();
            }
        }

        /// <summary>
        /// 查询全部
        /// </summary>
        /// <returns></returns>
        public IQueryable<RoleEntity> Find()
        {
            // Returns the repository's query unexecuted, so callers can add filters before it
            // runs.
            return uow.Repository<RoleEntity>().FindAll();
        }
    }
}
