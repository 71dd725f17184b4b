/*
 * Tests the config service, which stores name/value settings with an optional group. The first
 * test covers insert and update through SaveForm, bulk save, reads by id and by name, and paging.
 * It also covers the JSON views of chosen names and of one group, the Save overload without a
 * group, and the removal overloads. The second covers DynamicSave, which takes a JSON object and
 * adds or updates one setting per property.
 */
using Chris.FrameCore.Models;
using Newtonsoft.Json;
using PriroLin.BaseApplication.Config;
using PriroLin.BaseApplication.Entity;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace PriroLin.BaseApplication.Tests
{
    public class ConfigTests
    {
        [Fact]
        public void SettingsAreSavedReadPagedAndRemoved()
        {
            using (var host = new Host())
            {
                var configs = host.Get<IConfigService>();
                var name = new ConfigEntity { BName = "SiteName", BValues = "Office", BGroup = "site" };
                var size = new ConfigEntity { BName = "PageSize", BValues = "20", BGroup = "site" };
                var theme = new ConfigEntity { BName = "Theme", BValues = "light" };
                Assert.Equal(1, configs.SaveForm(name));
                name.BValues = "Back office";
                // Saving the same entity again after changing BValues updates it: Find counts 3
                // rows after two more are added, not 4.
                Assert.Equal(1, configs.SaveForm(name));
                Assert.Equal(2, configs.SaveFormRange(new List<ConfigEntity> { size, theme }));
                Assert.Equal("Back office", configs.GetEntity(name.Id).BValues);
                Assert.Equal("20", configs.GetValue("PageSize"));
                Assert.Equal(3, configs.Find().Count());
                Assert.Equal(3, configs.GetPaginaList(new Pagination { Page = 1, Rows = 10 }).Count);
                // Names that are not stored, such as "Missing", are left out of the JSON rather
                // than written as null.
                Assert.Equal("{\"SiteName\":\"Back office\",\"Theme\":\"light\"}", configs.FindComEntity(new List<string> { "SiteName", "Theme", "Missing" }).ToString(Formatting.None));
                Assert.Equal(1, configs.Save("Logo", "logo.png", "site"));
                // Saving Logo again without a group changes only its value; FindGroup still lists
                // it under "site".
                Assert.Equal(1, configs.Save("Logo", "logo.svg"));
                Assert.Equal("{\"SiteName\":\"Back office\",\"PageSize\":\"20\",\"Logo\":\"logo.svg\"}", configs.FindGroup("site").ToString(Formatting.None));
                Assert.Equal(1, configs.Remove(name.Id));
                Assert.Equal(1, configs.RemoveRange(new List<int> { size.Id }));
                Assert.Equal(1, configs.RemoveRange(new List<ConfigEntity> { theme }));
                Assert.Equal("Logo", configs.Find().Single().BName);
            }
        }

        [Fact]
        public void DynamicSaveAddsNewKeysAndUpdatesKnownOnes()
        {
            using (var host = new Host())
            {
                var configs = host.Get<IConfigService>();
                Assert.Equal(2, configs.DynamicSave("{\"SiteName\":\"Back office\",\"PageSize\":20}", "site"));
                // PageSize is updated and Theme added, so this call also returns 2. The number 50
                // comes back from FindGroup as the string "50". An empty string saves nothing and
                // returns 0.
                Assert.Equal(2, configs.DynamicSave("{\"PageSize\":50,\"Theme\":\"dark\"}", "site"));
                Assert.Equal(0, configs.DynamicSave(""));
                Assert.Equal("{\"SiteName\":\"Back office\",\"PageSize\":\"50\",\"Theme\":\"dark\"}", configs.FindGroup("site").ToString(Formatting.None));
                Assert.Equal(3, configs.Find().Count());
            }
        }
    }
}
