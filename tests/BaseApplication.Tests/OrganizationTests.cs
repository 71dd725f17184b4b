/*
 * Tests organizations, departments and roles. Organizations and departments form trees by
 * ParentId. The Organize helper builds each organization's EnCode from its upper-cased name and
 * its ShortName from its name, and the Role helper saves new roles. The tests check saving with
 * and without a key, the audit fields the services fill in, and the cascades or refusals on
 * removal. They also check the Exist methods, and role paging both through LINQ and through
 * GetPageListSql, whose search depends on the JSON query and on whether the account is a system
 * account.
 */
using Chris.FrameCore.Models;
using PriroLin.BaseApplication.BaseManage;
using PriroLin.BaseApplication.BaseManger;
using PriroLin.BaseApplication.Entity;
using PriroLin.BaseApplication.Permission;
using PriroLin.BaseApplication.Role;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Xunit;

namespace PriroLin.BaseApplication.Tests
{
    public class OrganizationTests
    {
        private static OrganizeEntity Organize(Host host, string fullName, string parentId = "0", int sortCode = 1)
        {
            var organize = new OrganizeEntity { FullName = fullName, EnCode = fullName.ToUpper(), ShortName = fullName, ParentId = parentId, SortCode = sortCode };
            host.Get<IOrganizeService>().SaveForm("", organize);
            return organize;
        }

        private static RoleEntity Role(Host host, string fullName, string organizeId, string enCode = "")
        {
            var role = new RoleEntity { FullName = fullName, EnCode = enCode, OrganizeId = organizeId };
            host.Get<IRoleService>().SaveForm(role);
            return role;
        }

        [Fact]
        public void OrganizationsAreSavedReadListedAndUpdated()
        {
            using (var host = new Host())
            {
                var organizes = host.Get<IOrganizeService>();
                var office = Organize(host, "Head Office", sortCode: 1);
                // SaveForm with an empty key fills DeleteMark 0 and CreateDate on the entity
                // passed in.
                Assert.Equal(0, office.DeleteMark);
                Assert.NotNull(office.CreateDate);
                var branch = Organize(host, "Branch", office.OrganizeId, 2);
                branch.FullName = "North Branch";
                // Saving with the branch's id updates it and sets ModifyDate, which Find(id) reads
                // back.
                Assert.Equal(1, organizes.SaveForm(branch.OrganizeId, branch));
                Assert.NotNull(organizes.Find(branch.OrganizeId).ModifyDate);
                Assert.Equal("North Branch", organizes.GetEntity(branch.OrganizeId).FullName);
                // GetList is expected to put North Branch (SortCode 2) ahead of Head Office
                // (SortCode 1).
                Assert.Equal(new[] { "North Branch", "Head Office" }, organizes.GetList().Select(t => t.FullName));
                Assert.Equal(2, organizes.Find().Count());
                host.NewRequest();
                // UpdateForm, called in a new request with only an id, sets ModifyDate on the
                // stored organization.
                Assert.Equal(1, host.Get<IOrganizeService>().UpdateForm(office.OrganizeId));
                Assert.NotNull(host.Get<IOrganizeService>().GetEntity(office.OrganizeId).ModifyDate);
            }
        }

        [Fact]
        public void RemovingAnOrganizationRemovesEveryUnitBelowIt()
        {
            using (var host = new Host())
            {
                var office = Organize(host, "Head Office");
                var branch = Organize(host, "Branch", office.OrganizeId);
                Organize(host, "Team", branch.OrganizeId);
                Organize(host, "Other");
                // Head Office, Branch and Team are removed and counted as 3; Other, a separate
                // root, stays.
                Assert.Equal(3, host.Get<IOrganizeService>().RemoveForm(office.OrganizeId));
                Assert.Equal("Other", host.Get<IOrganizeService>().Find().Single().FullName);
            }
        }

        [Fact]
        public void DepartmentsAreSavedReadAndRemoved()
        {
            using (var host = new Host())
            {
                var departments = host.Get<IDepartmentService>();
                var sales = new DepartmentEntity { EnCode = "D1", FullName = "Sales", ParentId = "0" };
                Assert.Equal(1, departments.SaveForm("", sales));
                host.NewRequest();
                departments = host.Get<IDepartmentService>();
                // The key passed to SaveForm picks the row to update; the entity itself carries no
                // DepartmentId.
                Assert.Equal(1, departments.SaveForm(sales.DepartmentId, new DepartmentEntity { EnCode = "D1", FullName = "Sales and Marketing", ParentId = "0" }));
                Assert.Equal("Sales and Marketing", departments.GetEntity(sales.DepartmentId).FullName);
                Assert.Equal(1, departments.RemoveForm(sales.DepartmentId));
                Assert.Null(departments.GetEntity(sales.DepartmentId));
            }
        }

        [Fact]
        public void ADepartmentWithChildrenIsNotRemoved()
        {
            using (var host = new Host())
            {
                var departments = host.Get<IDepartmentService>();
                var sales = new DepartmentEntity { EnCode = "D1", FullName = "Sales", ParentId = "0" };
                departments.SaveForm("", sales);
                departments.SaveForm("", new DepartmentEntity { EnCode = "D2", FullName = "Retail", ParentId = sales.DepartmentId });
                // Removal is refused with an Exception while the department has a child, and the
                // parent stays.
                Assert.Throws<Exception>(() => departments.RemoveForm(sales.DepartmentId));
                Assert.NotNull(departments.GetEntity(sales.DepartmentId));
            }
        }

        [Fact]
        public void ExistChecksAnswerTrueOnlyWhenNoOtherRecordHoldsTheValue()
        {
            using (var host = new Host())
            {
                var organizes = host.Get<IOrganizeService>();
                Organize(host, "Office");
                // Organization checks return false when the value is already taken and true when
                // it is free.
                Assert.False(organizes.ExistFullName("Office"));
                Assert.True(organizes.ExistFullName("Branch"));
                Assert.False(organizes.ExistEnCode("OFFICE"));
                Assert.True(organizes.ExistEnCode("BRANCH"));
                Assert.False(organizes.ExistShortName("Office"));
                Assert.True(organizes.ExistShortName("Branch"));

                var departments = host.Get<IDepartmentService>();
                var sales = new DepartmentEntity { EnCode = "D1", FullName = "Sales" };
                var support = new DepartmentEntity { EnCode = "D2", FullName = "Support" };
                departments.SaveForm("", sales);
                departments.SaveForm("", support);
                // Department checks with an id return true when the only holder is that same
                // department and false when another one holds the value.
                Assert.True(departments.ExistEnCode("D1", sales.DepartmentId));
                Assert.False(departments.ExistEnCode("D1", support.DepartmentId));
                Assert.True(departments.ExistFullName("Sales", sales.DepartmentId));
                Assert.False(departments.ExistFullName("Sales", support.DepartmentId));
            }
        }

        [Fact]
        public void RolesAreSavedReadListedAndRemoved()
        {
            using (var host = new Host())
            {
                var roles = host.Get<IRoleService>();
                var office = Organize(host, "Head Office");
                var clerk = new RoleEntity { FullName = "Clerk", EnCode = "CLERK", OrganizeId = office.OrganizeId, Category = 2 };
                Assert.Equal(1, roles.SaveForm(clerk));
                // SaveForm of a new role fills the creator fields from the current account. It
                // sets Category 1, EnabledMark 1 and DeleteMark 0, replacing the Category 2 passed
                // in.
                Assert.Equal(new object[] { "u-1", "Tester", 1, 1, 0 }, new object[] { clerk.CreateUserId, clerk.CreateUserName, clerk.Category, clerk.EnabledMark, clerk.DeleteMark });
                host.NewRequest();
                roles = host.Get<IRoleService>();
                Assert.Equal(1, roles.SaveForm(new RoleEntity { RoleId = clerk.RoleId, FullName = "Senior clerk", OrganizeId = office.OrganizeId, Category = 2, EnabledMark = 1, DeleteMark = 0 }));
                // The update also sets Category to 1 and records the account as modifier.
                Assert.Equal(1, roles.GetEntity(clerk.RoleId).Category);
                Assert.Equal("u-1", roles.GetEntity(clerk.RoleId).ModifyUserId);
                // GetEntity with a name and an organization id finds the role by its name within
                // that organization.
                Assert.Equal(clerk.RoleId, roles.GetEntity("Senior clerk", office.OrganizeId).RoleId);
                Assert.Equal(clerk.RoleId, roles.GetList(office.OrganizeId).Single().RoleId);
                // GetAllList is expected to carry the organization's name in OrganizeId rather
                // than its id.
                Assert.Equal("Head Office", roles.GetAllList().Single().OrganizeId);
                var page = roles.GetPageList(new Pagination { Page = 1, Rows = 10 });
                Assert.Equal(0, page.Code);
                Assert.Equal(1, page.Count);
                Assert.Equal(clerk.RoleId, roles.Find().Single().RoleId);
                Assert.Equal(1, roles.RemoveForm(clerk.RoleId));
                Assert.Empty(roles.Find());
            }
        }

        [Fact]
        public void PageListSqlSearchesWithinTheAccountsOrganizationUnlessSystem()
        {
            using (var host = new Host())
            {
                var roles = host.Get<IRoleService>();
                var office = Organize(host, "Head Office");
                var branch = Organize(host, "Branch");
                // The account is moved into Head Office, so a non-system search only sees that
                // organization's roles.
                host.Account.Current.OrganizeId = office.OrganizeId;
                Role(host, "Clerk", office.OrganizeId, "CLERK");
                Role(host, "Manager", office.OrganizeId, "MGR");
                Role(host, "Branch clerk", branch.OrganizeId, "BCLERK");
                Func<string, string[]> search = query =>
                {
                    var pagination = new Pagination();
                    var table = roles.GetPageListSql(pagination, query);
                    // GetPageListSql also writes the total count into Records on the pagination
                    // passed in; here it equals the number of rows returned.
                    Assert.Equal(table.Rows.Count, pagination.Records);
                    // OrganizeId in each row holds the organization's name, as the expected
                    // strings show.
                    return table.Rows.Cast<DataRow>().Select(t => t["FullName"] + "@" + t["OrganizeId"]).OrderBy(t => t).ToArray();
                };
                Assert.Equal(new[] { "Clerk@Head Office", "Manager@Head Office" }, search(null));
                // The condition names the column to search by partial match: EnCode "MG" finds
                // MGR, and FullName "lerk" finds Clerk but not Manager.
                Assert.Equal(new[] { "Manager@Head Office" }, search("{\"condition\":\"EnCode\",\"keyword\":\"MG\"}"));
                Assert.Equal(new[] { "Clerk@Head Office" }, search("{\"condition\":\"FullName\",\"keyword\":\"lerk\"}"));
                // A keyword without a condition applies no search, so both Head Office roles come
                // back.
                Assert.Equal(new[] { "Clerk@Head Office", "Manager@Head Office" }, search("{\"keyword\":\"MG\"}"));
                host.Account.IsSystem = true;
                // A system account searches every organization, so Branch clerk is found too.
                Assert.Equal(new[] { "Branch clerk@Branch", "Clerk@Head Office" }, search("{\"condition\":\"FullName\",\"keyword\":\"lerk\"}"));
            }
        }

        [Fact]
        public void RemovingRolesRemovesTheirGrantsAndClearsTheirUsersRole()
        {
            using (var host = new Host())
            {
                var roles = host.Get<IRoleService>();
                var authorize = host.Get<IAuthorizeService>();
                var ids = new[] { "One", "Two", "Kept" }.Select(t => Role(host, t, "org-1").RoleId).ToList();
                foreach (var id in ids)
                {
                    host.Db.UserEntity.Add(new UserEntity { UserId = "user-" + id, RoleId = id });
                    authorize.SaveAuthorize(AuthorizeTypeEnum.Role, id, "m1", "b1", null, "[]");
                }
                host.Db.SaveChanges();
                // The count of 4 is the role, its two grant rows for m1 and b1, and the cleared
                // RoleId on its user.
                Assert.Equal(4, roles.RemoveForm(ids[0]));
                // The missing id adds nothing to the count.
                Assert.Equal(4, roles.RemoveForm(new List<string> { ids[1], "missing" }));
                Assert.Equal(new[] { ids[2] }, roles.Find().Select(t => t.RoleId));
                Assert.All(host.Db.AuthorizeEntity.ToList(), t => Assert.Equal(ids[2], t.ObjectId));
                // Users of removed roles keep their rows, with RoleId set to null.
                Assert.Equal(new[] { null, null, ids[2] }, ids.Select(t => host.Db.UserEntity.Find("user-" + t).RoleId));
            }
        }
    }
}
