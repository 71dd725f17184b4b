/*
 * Runs the base library end to end against an in-memory SQLite database. It registers the EF
 * context, the unit of work and the account, creates one scope and builds the schema. It then
 * saves and reads organizes, roles, modules with a user grant, grouped config values, and a data
 * item with its details, printing each result. Any scoped BaseContext the services take in that
 * scope is one shared instance. Each step uses keys produced by earlier saves, so the order of
 * calls matters.
 */
using Chris.FrameCore.Models;
using DBData;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using PriroLin.BaseApplication.BaseManger;
using PriroLin.BaseApplication.Config;
using PriroLin.BaseApplication.DataItem;
using PriroLin.BaseApplication.Entity;
using PriroLin.BaseApplication.Module;
using PriroLin.BaseApplication.Permission;
using PriroLin.BaseApplication.Role;
using PriroLin.BaseApplication.Stubs;
using System;
using System.Data;
using System.Linq;

namespace PriroLin.BaseApplication.Example
{
    /// <summary>
    /// The signed-in account, as the web host knows it: an ordinary user, not a system account.
    /// </summary>
    public class Account : IAccountService
    {
        /// <summary>
        /// The initializer runs once, so every read of Current returns the same UserEntity; setting
        /// OrganizeId on it later is then seen by anything holding this account.
        /// </summary>
        public UserEntity Current { get; } = new UserEntity { UserId = "u-1", RealName = "Lin Wei" };
        /// <summary>
        /// Reads through Current, so it stays in step with the entity's own UserId.
        /// </summary>
        public string UserId => Current.UserId;
        public bool IsSystem => false;
    }

    public static class Program
    {
        public static void Main()
        {
            var account = new Account();
            var connection = new SqlServerStandIn();
            var services = new ServiceCollection();
            // An already open connection object is handed to EF, which uses it instead of opening
            // its own; the in-memory database lives only while that connection stays open.
            services.AddDbContext<BaseContext>(o => o.UseSqlite(connection));
            services.AddScoped<IUnitOfWork<BaseContext>, UnitOfWork<BaseContext>>();
            services.AddSingleton<IAccountService>(account);
            services.AddBaseModule();
            using (var scope = services.BuildServiceProvider().CreateScope())
            {
                var provider = scope.ServiceProvider;
                // The in-memory database starts empty, so the tables must be built from the model
                // before any service touches them.
                provider.GetService<BaseContext>().Database.EnsureCreated();

                var organizes = provider.GetService<IOrganizeService>();
                var organize = new OrganizeEntity { FullName = "Head Office", EnCode = "HQ", ParentId = "0" };
                // The saved organize's key is read right after SaveForm, copied onto the account
                // and used for the role that follows, so this save must come first.
                organizes.SaveForm("", organize);
                account.Current.OrganizeId = organize.OrganizeId;
                var roles = provider.GetService<IRoleService>();
                roles.SaveForm(new RoleEntity { OrganizeId = organize.OrganizeId, EnCode = "CLERK", FullName = "Warehouse clerk", SortCode = 1 });
                foreach (var role in roles.GetAllList())
                {
                    Console.WriteLine($"GetAllList: {role.FullName} in {role.OrganizeId}");
                }
                // Asks for page 1 with 20 rows; the query JSON pairs the condition FullName with
                // the keyword clerk, and the loop below reads the EnCode, FullName and OrganizeId
                // columns.
                DataTable found = roles.GetPageListSql(new Pagination { Page = 1, Rows = 20 }, "{\"condition\":\"FullName\",\"keyword\":\"clerk\"}");
                foreach (DataRow row in found.Rows)
                {
                    Console.WriteLine($"GetPageListSql FullName~clerk: {row["EnCode"]} {row["FullName"]} in {row["OrganizeId"]}");
                }

                var modules = provider.GetService<IModuleService>();
                var system = new ModuleEntity { FullName = "System", ParentId = "0", SortCode = 1 };
                modules.SaveForm(system);
                // The child takes the root module's key as its ParentId, so the root must be saved
                // first.
                var areas = new ModuleEntity { FullName = "Areas", ParentId = system.ModuleId, SortCode = 2, UrlAddress = "/Area/Index" };
                modules.SaveForm(areas);
                // Grants the account's user the Areas module, passing null for button and column
                // ids and an empty JSON array for data grants; the grant is saved before
                // GetMenuList runs with its default user id.
                provider.GetService<IAuthorizeService>().SaveAuthorize(AuthorizeTypeEnum.User, account.UserId, areas.ModuleId, null, null, "[]");
                Console.WriteLine("GetMenuList: " + string.Join(", ", modules.GetMenuList().Select(t => t.FullName + " " + t.UrlAddress)));

                var configs = provider.GetService<IConfigService>();
                // The JSON object's pairs are saved under the group key site, which FindGroup then
                // reads back; Formatting.None prints it on one line.
                configs.DynamicSave("{\"SiteName\":\"Back office\",\"PageSize\":\"20\"}", "site");
                Console.WriteLine("FindGroup site: " + configs.FindGroup("site").ToString(Formatting.None));

                var dataItem = new DataItemEntity { ItemCode = "Gender", ItemName = "Gender", ParentId = "0", EnabledMark = 1, DeleteMark = 0 };
                provider.GetService<IDataItemService>().SaveForm("", dataItem);
                var details = provider.GetService<IDataItemDetailService>();
                details.SaveForm("", new DataItemDetailEntity { ItemId = dataItem.ItemId, ItemName = "Male", ItemValue = "1", SortCode = 1 });
                details.SaveForm("", new DataItemDetailEntity { ItemId = dataItem.ItemId, ItemName = "Female", ItemValue = "2", SortCode = 2 });
                // GetDataItemList is called with the item's ItemCode, not its ItemId.
                foreach (var item in provider.GetService<IDataItemService>().GetDataItemList("Gender"))
                {
                    Console.WriteLine($"GetDataItemList Gender: {item.ItemName} = {item.ItemValue}");
                }
                Console.WriteLine("GetNameSortCode Female: " + details.GetNameSortCode("Female"));
            }
        }
    }
}
