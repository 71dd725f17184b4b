/*
 * Checks that the paged list queries of five services follow one contract. Three records are saved
 * through each service, then page 2 with 2 rows is requested from each. Every result must report
 * success, the full match count and only the leftover record.
 */
using Chris.FrameCore.Models;
using PriroLin.BaseApplication.Area;
using PriroLin.BaseApplication.Config;
using PriroLin.BaseApplication.Entity;
using PriroLin.BaseApplication.Module;
using PriroLin.BaseApplication.ModuleButton;
using PriroLin.BaseApplication.Role;
using System.Collections;
using Xunit;

namespace PriroLin.BaseApplication.Tests
{
    public class PagingTests
    {
        [Fact]
        public void PageListsCountEveryMatchAndReturnOnlyTheAskedPage()
        {
            using (var host = new Host())
            {
                // The organization is saved before the loop because each role is given its id as
                // OrganizeId.
                host.Db.OrganizeEntity.Add(new OrganizeEntity { OrganizeId = "org-1", FullName = "Head Office" });
                host.Db.SaveChanges();
                for (int i = 1; i <= 3; i++)
                {
                    host.Get<IAreaService>().SaveForm(new AreaEntity { AreaName = "Area " + i, ParentId = "0" });
                    host.Get<IConfigService>().SaveForm(new ConfigEntity { BName = "Key " + i });
                    host.Get<IModuleService>().SaveForm(new ModuleEntity { FullName = "Module " + i, ParentId = "0", SortCode = i });
                    host.Get<IModuleButtonService>().SaveForm(new ModuleButtonEntity { FullName = "Button " + i, ModuleId = "m1", SortCode = i });
                    host.Get<IRoleService>().SaveForm(new RoleEntity { FullName = "Role " + i, OrganizeId = "org-1", SortCode = i });
                }
                // The module and button queries filter by parent "0" and module "m1". These are
                // the same values saved above, so all three records of each match.
                var results = new[]
                {
                    host.Get<IAreaService>().GetPaginaList(new Pagination { Page = 2, Rows = 2 }),
                    host.Get<IConfigService>().GetPaginaList(new Pagination { Page = 2, Rows = 2 }),
                    host.Get<IModuleService>().GetPaginaList(new Pagination { Page = 2, Rows = 2 }, "0"),
                    host.Get<IModuleButtonService>().GetPaginaList(new Pagination { Page = 2, Rows = 2 }, "m1"),
                    host.Get<IRoleService>().GetPageList(new Pagination { Page = 2, Rows = 2 })
                };
                // With 3 matches and 2 rows per page, page 1 holds records 1 and 2 and page 2
                // holds only record 3. So Count stays 3 while Data has 1 item. Code 0 is the value
                // expected on success, and Data is cast to IList to count its items.
                Assert.All(results, t => Assert.Equal(new[] { 0, 3, 1 }, new[] { t.Code, t.Count, ((IList)t.Data).Count }));
            }
        }
    }
}
