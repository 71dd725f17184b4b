/*
 * Tests modules (menu entries nested by ParentId), the buttons attached to each module, and the
 * authorize service that grants modules, buttons and organizations to a role or a user. The Module
 * and Button helpers save new records through their services. Grants are saved with SaveAuthorize,
 * which takes the kind of owner, its id, comma-separated module ids and button ids, and a JSON
 * data string. The menu and button lists are then filtered by those grants, except for a system
 * account, which the tests switch on through Host.Account.IsSystem.
 */
using Chris.FrameCore.Models;
using PriroLin.BaseApplication.Entity;
using PriroLin.BaseApplication.Module;
using PriroLin.BaseApplication.ModuleButton;
using PriroLin.BaseApplication.Permission;
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace PriroLin.BaseApplication.Tests
{
    public class MenuTests
    {
        private static ModuleEntity Module(Host host, string fullName, string parentId = "0", int sortCode = 0)
        {
            var module = new ModuleEntity { FullName = fullName, ParentId = parentId, SortCode = sortCode };
            host.Get<IModuleService>().SaveForm(module);
            return module;
        }

        private static ModuleButtonEntity Button(Host host, string fullName, string moduleId, int sortCode = 0)
        {
            var button = new ModuleButtonEntity { FullName = fullName, ModuleId = moduleId, SortCode = sortCode };
            host.Get<IModuleButtonService>().SaveForm(button);
            return button;
        }

        [Fact]
        public void ModulesAreSavedListedPagedAndRemovedWithTheirDescendants()
        {
            using (var host = new Host())
            {
                var modules = host.Get<IModuleService>();
                var system = Module(host, "System", sortCode: 1);
                var areas = Module(host, "Areas", system.ModuleId, 2);
                var roles = Module(host, "Roles", system.ModuleId, 3);
                Module(host, "Role grants", roles.ModuleId, 4);
                roles.FullName = "Role list";
                // SaveForm on a module that is already saved updates it and sets ModifyDate on the
                // same object.
                Assert.Equal(1, modules.SaveForm(roles));
                Assert.NotNull(roles.ModifyDate);
                Assert.Equal(4, modules.Find().Count());
                // GetModuleList is expected in the order of SortCode 1 to 4.
                Assert.Equal(new[] { "System", "Areas", "Role list", "Role grants" }, modules.GetModuleList().Select(t => t.FullName));
                // The ConditionJson filter matches part of FullName ("Role" finds "Role list").
                // Only modules directly under system are paged: Role grants also matches but sits
                // under roles, so the count is 1.
                var page = modules.GetPaginaList(new Pagination { Page = 1, Rows = 10, ConditionJson = "{\"fullName\":\"Role\"}" }, system.ModuleId);
                Assert.Equal(1, page.Count);
                Assert.Equal("Role list", ((List<ModuleEntity>)page.Data).Single().FullName);
                // Delete removes only the module given; areas has no children, so 1 is returned.
                Assert.Equal(1, modules.Delete(areas.ModuleId));
                // RemoveForm takes the root and also removes every module below it: system, Role
                // list and Role grants make 3.
                Assert.Equal(3, modules.RemoveForm(new List<string> { system.ModuleId }));
                Assert.Empty(modules.Find());
            }
        }

        [Fact]
        public void SaveFormListSavesAModuleAndReplacesItsButtons()
        {
            using (var host = new Host())
            {
                var areas = Module(host, "Areas");
                Button(host, "Old", areas.ModuleId);
                host.NewRequest();
                var buttons = new List<ModuleButtonEntity>
                {
                    new ModuleButtonEntity { FullName = "Add", ModuleId = areas.ModuleId, SortCode = 1 },
                    new ModuleButtonEntity { FullName = "Edit", ModuleId = areas.ModuleId, SortCode = 2 }
                };
                // The module's buttons are replaced as a whole. Old, saved in an earlier request,
                // is gone, and only Add and Edit remain.
                host.Get<IModuleService>().SaveFormList(areas.ModuleId, new ModuleEntity { ModuleId = areas.ModuleId, FullName = "Area list", ParentId = "0" }, buttons);
                Assert.Equal("Area list", host.Get<IModuleService>().Find().Single().FullName);
                Assert.Equal(new[] { "Add", "Edit" }, host.Get<IModuleButtonService>().Find().OrderBy(t => t.SortCode).Select(t => t.FullName));
            }
        }

        [Fact]
        public void MenuListGivesASystemAccountEveryEnabledModuleAndOthersWhatIsGrantedToThem()
        {
            using (var host = new Host())
            {
                var modules = host.Get<IModuleService>();
                var areas = Module(host, "Areas", sortCode: 1);
                var roles = Module(host, "Roles", sortCode: 2);
                Module(host, "Users", sortCode: 3);
                var old = Module(host, "Old", sortCode: 4);
                old.EnabledMark = 0;
                modules.SaveForm(old);
                // A relation row links the account's user u-1 to role-1, so the menu draws on
                // grants to role-1 as well as grants to u-1 directly.
                host.Db.UserRelationEntity.Add(new UserRelationEntity { UserId = "u-1", ObjectId = "role-1" });
                host.Db.SaveChanges();
                var authorize = host.Get<IAuthorizeService>();
                authorize.SaveAuthorize(AuthorizeTypeEnum.Role, "role-1", areas.ModuleId + "," + old.ModuleId, null, null, "[]");
                authorize.SaveAuthorize(AuthorizeTypeEnum.User, "u-1", roles.ModuleId, null, null, "[]");
                // Old is granted but disabled, and Users is not granted, so neither is listed. u-2
                // has no grants and no role, so it gets an empty menu.
                Assert.Equal(new[] { "Areas", "Roles" }, modules.GetMenuList().Select(t => t.FullName));
                Assert.Empty(modules.GetMenuList("u-2"));
                host.Account.IsSystem = true;
                // A system account sees every enabled module whether granted or not, which still
                // leaves out Old.
                Assert.Equal(new[] { "Areas", "Roles", "Users" }, modules.GetMenuList().Select(t => t.FullName));
            }
        }

        [Fact]
        public void ButtonsAreSavedReadPagedAndRemoved()
        {
            using (var host = new Host())
            {
                var buttons = host.Get<IModuleButtonService>();
                var add = Button(host, "Add", "m1", 1);
                // A button saved without a ParentId gets "0".
                Assert.Equal("0", add.ParentId);
                add.FullName = "Create";
                Assert.Equal(1, buttons.SaveForm(add));
                var edit = new ModuleButtonEntity { FullName = "Edit", ModuleId = "m1", SortCode = 2 };
                var export = new ModuleButtonEntity { FullName = "Export", ModuleId = "m2" };
                Assert.Equal(2, buttons.SaveForm(new List<ModuleButtonEntity> { edit, export }));
                Assert.Equal("Create", buttons.GetButtonEntity(add.ModuleButtonId).FullName);
                Assert.Equal(3, buttons.Find().Count());
                // Paging is limited to the buttons of module m1, here Create and Edit.
                Assert.Equal(2, buttons.GetPaginaList(new Pagination { Page = 1, Rows = 10 }, "m1").Count);
                host.Get<IAuthorizeService>().SaveAuthorize(AuthorizeTypeEnum.User, "u-2", "m1", edit.ModuleButtonId, null, "[]");
                // GetModuleButtonList returns only the buttons granted to that user, here Edit.
                Assert.Equal("Edit", buttons.GetModuleButtonList("u-2").Single().FullName);
                Assert.Equal(2, buttons.RemoveForm(new List<string> { add.ModuleButtonId, edit.ModuleButtonId }));
                Assert.Equal("Export", buttons.Find().Single().FullName);
            }
        }

        [Fact]
        public void AutherButtonGivesASystemAccountEveryButtonAndOthersTheirRolesButtons()
        {
            using (var host = new Host())
            {
                var buttons = host.Get<IModuleButtonService>();
                var add = Button(host, "Add", "m1", 1);
                Button(host, "Edit", "m1", 2);
                var export = Button(host, "Export", "m2", 3);
                host.Get<IAuthorizeService>().SaveAuthorize(AuthorizeTypeEnum.Role, "role-1", "m1", add.ModuleButtonId + "," + export.ModuleButtonId, null, "[]");
                // role-1 is granted Add and Export, but only buttons of module m1 are asked for,
                // so Export is left out. Edit has no grant.
                Assert.Equal(new[] { "Add" }, buttons.GetAutherButton("m1").Select(t => t.FullName));
                host.Account.IsSystem = true;
                // A system account gets every button of m1, granted or not.
                Assert.Equal(new[] { "Add", "Edit" }, buttons.GetAutherButton("m1").Select(t => t.FullName));
            }
        }

        [Fact]
        public void RightsAreSavedAndReadByKind()
        {
            using (var host = new Host())
            {
                var authorize = host.Get<IAuthorizeService>();
                // Each id in the comma lists becomes its own row, read back through GetModuleList
                // and GetModuleButtonList, yet the call returns 1.
                Assert.Equal(1, authorize.SaveAuthorize(AuthorizeTypeEnum.Role, "role-1", "m1,m2", "b1", null, "[]"));
                Assert.Equal(new[] { "m1", "m2" }, authorize.GetModuleList("role-1").OrderBy(t => t.SortCode).Select(t => t.ItemId));
                Assert.Equal("b1", authorize.GetModuleButtonList("role-1").Single().ItemId);
                // Every row gets Category 1, and the current account's id and name as creator.
                Assert.All(authorize.Find(), t => Assert.Equal(new object[] { 1, "u-1", "Tester" }, new object[] { t.Category, t.CreateUserId, t.CreateUserName }));
                // Saving for the same object id under the User kind replaces all of its rows,
                // including the earlier Role rows, which leaves only m3.
                Assert.Equal(1, authorize.SaveAuthorize(AuthorizeTypeEnum.User, "role-1", "m3", null, null, "[]"));
                Assert.Equal("m3", authorize.Find().Single().ItemId);
            }
        }

        [Fact]
        public void OrganizationRightsAndMenuRightsEachReplaceOnlyTheirOwnRows()
        {
            using (var host = new Host())
            {
                var authorize = host.Get<IAuthorizeService>();
                authorize.SaveAuthorize(AuthorizeTypeEnum.Role, "role-1", "m1", "b1", null, "[]");
                // SaveAuthorizeOrganize replaces the earlier organization rows and returns 1:
                // after the second call, o3 is the only organization left.
                Assert.Equal(1, authorize.SaveAuthorizeOrganize("role-1", "o1,o2"));
                Assert.Equal(1, authorize.SaveAuthorizeOrganize("role-1", "o3"));
                // The module and button rows from SaveAuthorize survive the organization saves.
                Assert.Equal(new[] { "b1", "m1", "o3" }, authorize.Find().Select(t => t.ItemId).OrderBy(t => t));
                var organizeRow = authorize.Find().Single(t => t.ItemType == 5);
                // The organization row is stored with ItemType 5 and Category 6, and with the
                // account as creator.
                Assert.Equal(new object[] { 6, "u-1", "Tester" }, new object[] { organizeRow.Category, organizeRow.CreateUserId, organizeRow.CreateUserName });
                // A new SaveAuthorize replaces the old module and button rows but keeps the
                // organization row.
                authorize.SaveAuthorize(AuthorizeTypeEnum.Role, "role-1", "m2", null, null, "[]");
                Assert.Equal(new[] { "m2", "o3" }, authorize.Find().Select(t => t.ItemId).OrderBy(t => t));
            }
        }

        [Fact]
        public void BadAuthorizeDataJsonIsRefusedBeforeAnythingIsRemoved()
        {
            using (var host = new Host())
            {
                var authorize = host.Get<IAuthorizeService>();
                authorize.SaveAuthorize(AuthorizeTypeEnum.Role, "role-1", "m1", null, null, "[]");
                // Invalid JSON and a null string both throw, and the earlier grant of m1 is still
                // the only row afterwards.
                Assert.ThrowsAny<Exception>(() => authorize.SaveAuthorize(AuthorizeTypeEnum.Role, "role-1", "m2", null, null, "not json"));
                Assert.Throws<ArgumentNullException>(() => authorize.SaveAuthorize(AuthorizeTypeEnum.Role, "role-1", "m2", null, null, null));
                Assert.Equal("m1", authorize.Find().Single().ItemId);
            }
        }
    }
}
