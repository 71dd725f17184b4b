/*
 * Tests the data dictionary. Categories (DataItemEntity) form a tree by ParentId, and entries
 * (DataItemDetailEntity) belong to a category by ItemId. The Category and Entry helpers save
 * through each service with an empty key, which inserts a new record and fills in its generated
 * id. The tests check saving and reading, lists ordered by category id, code or name, and the
 * cascade when a category is removed. They also check the Exist methods, where true means no
 * record other than the given one holds the value.
 */
using PriroLin.BaseApplication.DataItem;
using PriroLin.BaseApplication.Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace PriroLin.BaseApplication.Tests
{
    public class DataItemTests
    {
        /// <summary>
        /// Each category is enabled, not deleted, and named as its code plus " name"; GetNameList
        /// and ExistItemName are called with names built that way.
        /// </summary>
        private static DataItemEntity Category(Host host, string itemCode, string parentId = "0")
        {
            var item = new DataItemEntity { ItemCode = itemCode, ItemName = itemCode + " name", ParentId = parentId, EnabledMark = 1, DeleteMark = 0, CreateDate = DateTime.Today };
            host.Get<IDataItemService>().SaveForm("", item);
            return item;
        }

        /// <summary>
        /// Only the given fields are set here; the service itself fills EnabledMark 1 and
        /// DeleteMark 0, as EntriesAreSavedReadListedAndRemoved checks.
        /// </summary>
        private static DataItemDetailEntity Entry(Host host, string itemId, string itemName, string itemValue = "", int sortCode = 0)
        {
            var entry = new DataItemDetailEntity { ItemId = itemId, ItemName = itemName, ItemValue = itemValue, SortCode = sortCode };
            host.Get<IDataItemDetailService>().SaveForm("", entry);
            return entry;
        }

        [Fact]
        public void CategoriesAreSavedReadAndListed()
        {
            using (var host = new Host())
            {
                var items = host.Get<IDataItemService>();
                var gender = Category(host, "Gender");
                var title = Category(host, "Title", gender.ItemId);
                Category(host, "Unused", gender.ItemId);
                Entry(host, gender.ItemId, "Male", "1");
                host.NewRequest();
                items = host.Get<IDataItemService>();
                // Saving with title's id as the key updates it in place, and the CreateDate set
                // when the category was made is expected to survive the update.
                Assert.Equal(1, items.SaveForm(title.ItemId, new DataItemEntity { ItemCode = "Title", ItemName = "Titles", ParentId = gender.ItemId, SortCode = 1 }));
                Assert.Equal("Titles", items.GetEntity(title.ItemId).ItemName);
                Assert.Equal(title.CreateDate, items.GetEntity(title.ItemId).CreateDate);
                Assert.Equal(3, items.GetList().Count());
                Assert.Equal(3, items.FindAll().Count());
                // GetDataItemListP lists the direct sub-categories of gender, expected in the
                // order shown.
                Assert.Equal(new[] { "Unused name", "Titles" }, items.GetDataItemListP(gender.ItemId).Select(t => t.ItemName));
                // GetDataItemList looks the category up by its code and returns that category's
                // entries.
                Assert.Equal("Male", items.GetDataItemList("Gender").Single().ItemName);
                Assert.Equal("say hi", items.SysHolle("hi"));
                Assert.Equal(1, items.RemoveForm(title.ItemId));
                Assert.Null(items.GetEntity(title.ItemId));
            }
        }

        [Fact]
        public void RemovingACategoryRemovesItsSubCategoriesAndAllTheirEntries()
        {
            using (var host = new Host())
            {
                var gender = Category(host, "Gender");
                var title = Category(host, "Title", gender.ItemId);
                var rank = Category(host, "Rank", title.ItemId);
                var other = Category(host, "Other");
                foreach (var item in new[] { gender, title, rank, other })
                {
                    Entry(host, item.ItemId, item.ItemCode + " entry");
                }
                // Six rows go: gender, title and rank (rank sits two levels below gender), plus
                // one entry for each of the three. Other and its entry stay.
                Assert.Equal(6, host.Get<IDataItemService>().RemoveForm(gender.ItemId));
                Assert.Equal(other.ItemId, host.Get<IDataItemService>().GetList().Single().ItemId);
                Assert.Equal("Other entry", host.Db.DataItemDetailEntity.Single().ItemName);
            }
        }

        [Fact]
        public void EntriesAreSavedReadListedAndRemoved()
        {
            using (var host = new Host())
            {
                var details = host.Get<IDataItemDetailService>();
                var gender = Category(host, "Gender");
                var male = Entry(host, gender.ItemId, "Male", "1", 2);
                var female = Entry(host, gender.ItemId, "Female", "2", 1);
                Assert.Equal(new object[] { 1, 0 }, new object[] { male.EnabledMark, male.DeleteMark });
                male.ItemValue = "M";
                Assert.Equal(1, details.SaveForm(male.ItemDetailId, male));
                Assert.Equal("M", details.GetEntity(male.ItemDetailId).ItemValue);
                Assert.NotNull(details.GetEntity(male.ItemDetailId).ModifyDate);
                var sorted = new[] { "Female", "Male" };
                // Female (SortCode 1) comes before Male (SortCode 2) in every list, whether it is
                // looked up by category id, code or category name.
                Assert.Equal(sorted, details.GetItemIdList(gender.ItemId).Select(t => t.ItemName));
                Assert.Equal(sorted, details.GetCodeList("Gender").Select(t => t.ItemName));
                Assert.Equal(sorted, details.GetNameList("Gender name").Select(t => t.ItemName));
                Assert.Equal(sorted, details.GetDataItemList("Gender").Select(t => t.ItemName));
                // GetNameSortCode gives the SortCode of the entry with that name.
                Assert.Equal(2, details.GetNameSortCode("Male"));
                Assert.Equal(1, details.RemoveForm(male.ItemDetailId));
                // An id that matches nothing adds nothing, so only one removal is counted.
                Assert.Equal(1, details.RemoveForm(new List<string> { female.ItemDetailId, "missing" }));
                Assert.Empty(details.GetItemIdList(gender.ItemId));
            }
        }

        [Fact]
        public void ExistChecksReportAClashWithAnotherRecordButNotWithItself()
        {
            using (var host = new Host())
            {
                var items = host.Get<IDataItemService>();
                var gender = Category(host, "Gender");
                var title = Category(host, "Title");
                // True means no category other than the given id holds the code. An empty id
                // stands for a new record, so an existing code clashes.
                Assert.True(items.ExistItemCode("Gender", gender.ItemId));
                Assert.False(items.ExistItemCode("Gender", title.ItemId));
                Assert.False(items.ExistItemCode("Gender", ""));
                Assert.True(items.ExistItemName("Gender name", gender.ItemId));
                Assert.False(items.ExistItemName("Gender name", title.ItemId));

                var details = host.Get<IDataItemDetailService>();
                var male = Entry(host, gender.ItemId, "Male", "1");
                var female = Entry(host, gender.ItemId, "Female", "2");
                Assert.True(details.ExistItemValue("1", male.ItemDetailId, gender.ItemId));
                Assert.False(details.ExistItemValue("1", female.ItemDetailId, gender.ItemId));
                // The value check is limited to the category passed last: title has no entries, so
                // "1" is free there.
                Assert.True(details.ExistItemValue("1", female.ItemDetailId, title.ItemId));
                Assert.True(details.ExistItemName("Male", male.ItemDetailId, gender.ItemId));
                Assert.False(details.ExistItemName("Male", female.ItemDetailId, gender.ItemId));
            }
        }
    }
}
