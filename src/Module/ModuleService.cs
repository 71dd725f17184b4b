/*
 * Reads and writes module records through a unit of work using three access paths: repository
 * calls, the Entity Framework context taken from the module repository, and a Dapper connection
 * for raw SQL. Menu lookup returns every enabled, undeleted module for system accounts and
 * otherwise only the modules authorized to the user. Paging filters by parent and an optional name
 * condition, counts the matches, then slices one page. Deletion walks parent links to remove whole
 * subtrees, and the combined save writes a module and replaces its buttons inside one transaction.
 */
using DBData;
using PriroLin.BaseApplication.Entity;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using NLog;
using Chris.FrameCore.Models;
using Dapper;
using System.Data;

namespace PriroLin.BaseApplication.Module
{
    public class ModuleService : IModuleService, IService
    {
        private readonly IUnitOfWork<BaseContext> uow;
        private readonly BaseContext Context;
        private readonly IDbConnection Dapper;
        private readonly IAccountService accountService;
        Logger log = LogManager.GetCurrentClassLogger();
        public ModuleService(IUnitOfWork<BaseContext> _uow, IAccountService _accountService)
        {
            uow = _uow;
            // Context and Dapper are both taken from the module repository once, at construction,
            // and every later call reuses them.
            Context = uow.Repository<ModuleEntity>().GetDbContext();
            Dapper = uow.Repository<ModuleEntity>().GetDapper();
            accountService = _accountService;
        }
        public int Delete(string keyValue)
        {
            uow.Repository<ModuleEntity>().Delete(keyValue);
          
            return uow.Repository<ModuleEntity>().SaveChanges();
        }
        public IQueryable<ModuleEntity> Find()
        {
            return uow.Repository<ModuleEntity>().FindAll();
        }
        public List<ModuleEntity> GetMenuList(string UserId = "")
        {

            // A null or empty UserId falls back to the account service's current UserId.
            if (string.IsNullOrEmpty(UserId))
            {
                UserId = accountService.UserId;
            }

            // System accounts skip the authorization query and get every module with DeleteMark 0
            // and EnabledMark 1, sorted by SortCode, so UserId is not used on this path. The
            // filter runs in memory after ToList loads the whole table.
            if (accountService.IsSystem)
            {
                return Find().ToList().Where(t => t.DeleteMark.Equals(0) && t.EnabledMark.Equals(1)).OrderBy(t => t.SortCode).ToList();
            }
            StringBuilder strsql = new StringBuilder();
            // Selects enabled, undeleted modules that have a Base_Authorize row of ItemType 1
            // whose ObjectId is either an object linked to the user in Base_UserRelation or the
            // user id itself. AND binds tighter than OR, so both branches keep the ItemType 1
            // test.
            strsql.Append(@"SELECT  *
                            FROM    Base_Module
                            WHERE   ModuleId IN (
                                    SELECT  ItemId
                                    FROM    Base_Authorize
                                    WHERE   ItemType = 1
                                            AND ( ObjectId IN (
                                                  SELECT    ObjectId
                                                  FROM      Base_UserRelation
                                                  WHERE     UserId = @UserId ) )
                                            OR (ItemType = 1 and ObjectId = @UserId) )
                        AND EnabledMark =1 AND DeleteMark = 0 Order By SortCode");
            // The user id is bound as a query parameter rather than pasted into the SQL text.
            var para = new DynamicParameters(new { UserId = UserId });
            return Dapper.Query<ModuleEntity>(strsql.ToString(), para).ToList();
        }
        public List<ModuleEntity> GetModuleList()
        {
            return Find().Where(t => t.DeleteMark.Equals(0) && t.EnabledMark.Equals(1)).OrderBy(t => t.SortCode).ToList();
        }
        public QuaryResult GetPaginaList(Pagination pagination, string parentid)
        {
            QuaryResult result = QuaryResult.Current;
            try
            {
                // The trailing Where(t => true) turns the ordered query back into a plain
                // IQueryable, so the var can be reassigned with the Where, Skip and Take results
                // below.
                var queryResult = Context.ModuleEntity.Where(t=>t.ParentId==parentid).OrderBy(t => t.SortCode).Where(t=>true);
                string queryJson = pagination.ConditionJson;
                if (!string.IsNullOrEmpty(queryJson))
                {
                    var queryParam = DBData.Json.Json.ToJObject(queryJson);
                    // Only a fullName key in the condition JSON is used, as a substring match on
                    // FullName; other keys are ignored.
                    if (queryParam["fullName"] != null)
                    {
                        queryResult = queryResult.Where(t => t.FullName.Contains(queryParam["fullName"].ToString()));
                    }

                }
                // The total is counted after filtering but before paging, so Count is the size of
                // the full match, not of the page.
                int total = queryResult.Count();
                // Page is 1-based: Page 3 with Rows 10 skips 20 records and takes the next 10.
                queryResult = queryResult.OrderBy(t => t.SortCode).Skip((pagination.Page - 1) * pagination.Rows).Take(pagination.Rows);
                result = new QuaryResult
                {
                    Code = 0,
                    Msg = "",
                    Count = total,
                    Data = queryResult.ToList()
                };
            }
            catch (Exception ex)
            {
                log.Error(ex, ex.Message);
                // Any failure is logged and returned as Code 1 with the message and no data,
                // rather than thrown.
                result = new QuaryResult
                {
                    Code = 1,
                    Msg = ex.Message,
                };
            }
            return result;
        }
        /// <summary>
        /// Loads the whole module table once, collects all descendants of each selected module, and
        /// deletes them together with the selected modules in one SaveChanges; ids that match no
        /// module are ignored.
        /// </summary>
        public int RemoveForm(List<string> keyValue)
        {
            List<ModuleEntity> mList = new List<ModuleEntity>();
            List<ModuleEntity> list = Context.ModuleEntity.ToList();
            var delList = list.Where(t => keyValue.Contains(t.ModuleId)).ToList();
            foreach (var item in delList)
            {
                mList.AddRange(RecursionList(list, item.ModuleId));
            }
            Context.ModuleEntity.RemoveRange(mList);
            Context.ModuleEntity.RemoveRange(delList);
            return Context.SaveChanges();
        }
        /// <summary>
        /// Returns every descendant of Mid found through ParentId, deepest first: if A is the
        /// parent of B and B is the parent of C, the call for A returns [C, B]. A module with no
        /// children yields an empty list. The ParentId links are assumed to contain no cycle.
        /// </summary>
        private List<ModuleEntity> RecursionList(List<ModuleEntity> sourceData, string Mid)
        {
            List<ModuleEntity> queryResult = new List<ModuleEntity>();
            var items = sourceData.Where(t => t.ParentId == Mid).ToList();
            if (items == null) return null;
            foreach (var item in items)
            {
                var tempList = RecursionList(sourceData, item.ModuleId);
                if (tempList != null)
                {
                    queryResult.AddRange(tempList);
                }
            }
            queryResult.AddRange(items);
            return queryResult;
        }

        /// <summary>
        /// A non-empty ModuleId means update with a fresh ModifyDate; otherwise the new module gets
        /// a GUID id, EnabledMark 1, DeleteMark 0 and a CreateDate. Exceptions are logged and
        /// returned as 0, the same value as a save that changed nothing.
        /// </summary>
        public int SaveForm(ModuleEntity entity)
        {
            try
            {
                if (!string.IsNullOrEmpty(entity.ModuleId))
                {
                    entity.ModifyDate = DateTime.Now;
                    uow.Repository<ModuleEntity>().Update(entity);
                    return uow.Repository<ModuleEntity>().SaveChanges();
                }
                else
                {
                    entity.ModuleId = Guid.NewGuid().ToString();
                    entity.EnabledMark = 1;
                    entity.DeleteMark = 0;
                    entity.CreateDate = DateTime.Now;
                    Context.ModuleEntity.Add(entity);
                    return Context.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                log.Error(ex, ex.Message);
                return 0;
            }
        }
        public void SaveFormList(string keyValue, ModuleEntity moduleEntity, List<ModuleButtonEntity> moduleButtonListJson)
        {
            // Both SaveChanges calls run inside this transaction, so the module write and the
            // button replacement commit or roll back together.
            using (var transaction = Context.Database.BeginTransaction())
            {
                try
                {
                    // keyValue, not the entity's own ModuleId, decides between update and insert.
                    if (!string.IsNullOrEmpty(keyValue))
                    {
                        Context.Update(moduleEntity);
                        Context.SaveChanges();
                    }
                    else
                    {
                        Context.Add(moduleEntity);
                        Context.SaveChanges();
                    }
                    // Buttons are replaced only when a non-empty list is given: rows whose
                    // ModuleId equals keyValue are removed and the new list is added. A null or
                    // empty list leaves existing buttons untouched.
                    if (moduleButtonListJson != null && moduleButtonListJson.Count > 0)
                    {
                        var delist = Context.Query<ModuleButtonEntity>().Where(t => t.ModuleId.Equals(keyValue)).ToList();
                        Context.RemoveRange(delist);
                        Context.AddRange(moduleButtonListJson);
                        Context.SaveChanges();
                    }
                    transaction.Commit();
                }
                catch (Exception ex)
                {
                    // The transaction is rolled back and the exception rethrown, so unlike
                    // SaveForm this method passes failures on to the caller.
                    transaction.Rollback();
                    throw ex;
                }
            }
        }
    }
}
