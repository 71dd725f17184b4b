/*
 * Tests the area service through a Host, which resolves services from one request scope over a
 * database created fresh for each test. The first test takes areas through insert, update by id,
 * bulk insert, paging and the three removal overloads, and checks the row count returned at each
 * step. The second builds a three-level tree plus a second root. It checks how GetTreeJson nests
 * the nodes and when the Checked flag appears in the JSON.
 */
using Chris.FrameCore.Models;
using Newtonsoft.Json;
using PriroLin.BaseApplication.Area;
using PriroLin.BaseApplication.Entity;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace PriroLin.BaseApplication.Tests
{
    public class AreaTests
    {
        [Fact]
        public void AreasAreSavedReadPagedAndRemoved()
        {
            using (var host = new Host())
            {
                var areas = host.Get<IAreaService>();
                var china = new AreaEntity { AreaName = "China", ParentId = "0", SortCode = 1 };
                Assert.Equal(1, areas.SaveForm(china));
                // The new request brings a fresh context, so the update below is saved against an
                // entity that context is not tracking. The service must then be fetched again from
                // the new scope.
                host.NewRequest();
                areas = host.Get<IAreaService>();
                // Passing the existing AreaId makes SaveForm update that row instead of adding
                // one: Find later counts 4 rows, not 5, and ModifyDate is expected to be set.
                Assert.Equal(1, areas.SaveForm(new AreaEntity { AreaId = china.AreaId, AreaName = "PRC", ParentId = "0", SortCode = 1 }));
                Assert.Equal("PRC", areas.GetEntity(china.AreaId).AreaName);
                Assert.NotNull(areas.GetEntity(china.AreaId).ModifyDate);
                var list = new List<AreaEntity>
                {
                    new AreaEntity { AreaName = "Beijing", ParentId = china.AreaId },
                    new AreaEntity { AreaName = "Shanghai", ParentId = china.AreaId },
                    new AreaEntity { AreaName = "Japan", ParentId = "0" }
                };
                Assert.Equal(3, areas.SaveFormRange(list));
                Assert.Equal(4, areas.Find().Count());
                var page = areas.GetPaginaList(new Pagination { Page = 1, Rows = 10 });
                Assert.Equal(0, page.Code);
                Assert.Equal(4, page.Count);
                Assert.Equal(1, areas.Remove(list[2].AreaId));
                Assert.Equal(1, areas.RemoveRange(new List<string> { list[1].AreaId }));
                // RemoveRange also takes entities; here it removes the last child and the root,
                // which leaves the table empty.
                Assert.Equal(2, areas.RemoveRange(new List<AreaEntity> { list[0], areas.GetEntity(china.AreaId) }));
                Assert.Empty(areas.Find());
            }
        }

        [Fact]
        public void TreeJsonNestsEveryAreaUnderItsParentAndLeavesOutNullChecked()
        {
            using (var host = new Host())
            {
                var areas = host.Get<IAreaService>();
                var china = new AreaEntity { AreaName = "China", ParentId = "0", SortCode = 1 };
                areas.SaveForm(china);
                var beijing = new AreaEntity { AreaName = "Beijing", ParentId = china.AreaId, SortCode = 2 };
                areas.SaveForm(beijing);
                areas.SaveForm(new AreaEntity { AreaName = "Haidian", ParentId = beijing.AreaId, SortCode = 3 });
                areas.SaveForm(new AreaEntity { AreaName = "Japan", ParentId = "0", SortCode = 4 });

                // An empty string is passed as the starting point; the result is expected to begin
                // at the two areas whose ParentId is "0", China before Japan.
                var tree = areas.GetTreeJson("");
                Assert.Equal(new[] { "China", "Japan" }, tree.Select(t => t.Title));
                // Only China has children, so it is expected to be spread and Japan's Children
                // null. An unset Checked is left out of the JSON, while a set one appears under
                // the lower-case name "checked".
                Assert.True(tree[0].Spread);
                Assert.Equal("Haidian", tree[0].Children.Single().Children.Single().Title);
                Assert.Null(tree[1].Children);
                Assert.DoesNotContain("checked", JsonConvert.SerializeObject(tree));
                tree[1].Checked = true;
                Assert.Contains("\"checked\":true", JsonConvert.SerializeObject(tree[1]));
            }
        }
    }
}
