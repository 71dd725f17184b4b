/*
 * Manages module buttons: saving single records or lists, deleting by id, reading one button,
 * paging the buttons of a module, and listing the buttons a user or role may use. Writes go
 * through either the repository or the context taken from the button repository. The two
 * authorization reads run raw SQL over the Dapper connection, and system accounts bypass the role
 * check in GetAutherButton.
 */
using PriroLin.BaseApplication.Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DBData;
using NLog;
using Chris.FrameCore.Models;
using System.Data;
using Dapper;

namespace PriroLin.BaseApplication.ModuleButton
{
    public class ModuleButtonService : IModuleButtonService, IService
    {
        private readonly IUnitOfWork<BaseContext> uow;
        private readonly IAccountService accountService;
        private BaseContext Context;
        private IDbConnection Dapper;
        Logger log = LogManager.GetCurrentClassLogger();
        public ModuleButtonService(IUnitOfWork<BaseContext> _uow, IAccountService _accountService)
        {
            this.uow = _uow;
            this.Context = uow.Repository<ModuleButtonEntity>().GetDbContext();
            this.Dapper = uow.Repository<ModuleButtonEntity>().GetDapper();
            this.accountService = _accountService;
        }
        public IQueryable<ModuleButtonEntity> Find()
        {
            return uow.Repository<ModuleButtonEntity>().FindAll();
        }
        //Insert OR Update ModuleButtonEntity
        public int SaveForm(ModuleButtonEntity Entity)
        {
            try
            {
                // A non-empty ModuleButtonId is updated through the repository; otherwise the
                // entity is added with ParentId forced to "0", so every button inserted here sits
                // at the top level. Failures are logged and returned as 0.
                if (!string.IsNullOrEmpty(Entity.ModuleButtonId))
                {
                    uow.Repository<ModuleButtonEntity>().Update(Entity);
                    return uow.Repository<ModuleButtonEntity>().SaveChanges();
                }
                else
                {
                    Entity.ParentId = "0";
                    Context.ModuleButtonEntity.Add(Entity);
                    return Context.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                log.Error(ex, ex.Message);
                return 0;
            }
        }

        //Insert OR Update ModuleButtonEntity List 
        public int SaveForm(List<ModuleButtonEntity> Entitys)
        {
            // The split tests only for null, so an empty-string ModuleButtonId lands in the update
            // list. Updates and inserts are saved together by one SaveChanges, whose count is
            // returned; exceptions are not caught here.
            var updateList = Entitys.FindAll(p => p.ModuleButtonId != null);
            var addList = Entitys.FindAll(p => p.ModuleButtonId == null);
            //更新
            Context.UpdateRange(updateList);
            Context.AddRange(addList);
            return Context.SaveChanges();
        }
        //Select * From ModuleButtonEntity Where UserId=@UserId
        public IEnumerable<ModuleButtonEntity> GetModuleButtonList(string userId)
        {
            StringBuilder strSql = new StringBuilder();
            // Uses the same authorization rule as the module menu query but with ItemType 2:
            // buttons authorized to an object linked to the user in Base_UserRelation, or to the
            // user id directly, ordered by SortCode.
            strSql.Append(@"SELECT  *
                            FROM    Base_ModuleButton
                            WHERE   ModuleButtonId IN (
                                    SELECT  ItemId
                                    FROM    Base_Authorize
                                    WHERE   ItemType = 2
                                            AND ( ObjectId IN (
                                                  SELECT    ObjectId
                                                  FROM      Base_UserRelation
                                                  WHERE     UserId = @UserId ) )
                                            OR (ItemType = 2 and ObjectId = @UserId) ) Order By SortCode");

            var para = new DynamicParameters(new { UserId = userId });
            return Dapper.Query<ModuleButtonEntity>(strSql.ToString(), para);
        }
        //Select * From ModuleButtonEntity Where ModuleId=@ModuleId
        public List<ModuleButtonEntity> GetAutherButton(string moduleId)
        {
            // System accounts get every button of the module, ordered by SortCode, without any
            // authorization check.
            if (accountService.IsSystem)
            {
                return Context.ModuleButtonEntity.Where(t => t.ModuleId == moduleId).OrderBy(t => t.SortCode).ToList();
            }
            StringBuilder strSql = new StringBuilder();
            strSql.AppendLine(" SELECT t1.* ");
            strSql.AppendLine(" FROM  Base_ModuleButton t1 ");
            // The WHERE test on t2.ObjectId drops rows with no Base_Authorize match, so this LEFT
            // JOIN acts as an inner join. Only buttons authorized to the current account's RoleId
            // are returned, once per matching authorize row. The role comes from the account
            // service, not from a parameter.
            strSql.AppendLine(" LEFT JOIN dbo.Base_Authorize t2 ON t2.ItemId = t1.ModuleButtonId ");
            strSql.AppendLine(@" WHERE t1.ModuleId = @ModuleId ");
            strSql.AppendLine(" AND t2.ObjectId = @RoleId");
            strSql.AppendLine(" ORDER BY t1.SortCode");
            var para = new DynamicParameters(new { ModuleId = moduleId, RoleId = accountService.Current.RoleId });
            return Dapper.Query<ModuleButtonEntity>(strSql.ToString(), para).ToList();
        }
        //Delete ModuleButtonEntity By List<ModuleButtonId>
        public int RemoveForm(List<string> ids)
        {
            // Ids that match no button are ignored, and child rows are not searched, unlike module
            // removal.
            var list = Context.ModuleButtonEntity.Where(t => ids.Contains(t.ModuleButtonId)).ToList();
            Context.ModuleButtonEntity.RemoveRange(list);
            return Context.SaveChanges();
        }
        //Select * from  ModuleButtonEntity Where ModuleButtonId=@ModuleButtonId
        public ModuleButtonEntity GetButtonEntity(string ModuleButtonId)
        {
            // Returns null when no button has the given id.
            return Context.ModuleButtonEntity.Where(t=>t.ModuleButtonId== ModuleButtonId).FirstOrDefault();
        }
        /// <summary>
        /// 分页查询
        /// </summary>
        /// <param name="pagination">分页实体</param>
        /// <param name="moduleId">父级菜单的键</param>
        /// <returns>分页实体</returns>
        public QuaryResult GetPaginaList(Pagination pagination, string moduleId)
        {
            // Counts all buttons of the module before paging, then returns one page. Page is
            // 1-based, so Page 2 with Rows 15 skips 15. Unlike module paging, exceptions are not
            // caught here.
            var queryResult = Context.ModuleButtonEntity.Where(t=>t.ModuleId== moduleId);
            int total = queryResult.Count();
            queryResult = queryResult.OrderBy(t => t.SortCode).Skip((pagination.Page - 1) * pagination.Rows).Take(pagination.Rows);
            return new QuaryResult() { Code = 0, Msg = "", Count = total, Data = queryResult.ToList() };
        }
    }
}
