/*
 * Covers the phone book groups and contacts services. Groups are added by name and found through
 * SimpleList; contacts carry a group id, and id 0 lists the contacts in no group, which come back
 * with the ungrouped label as their group name. The contact test moves a contact into a group and
 * back, exports a group's contacts to a file under the fixture's data directory and checks the
 * file text, then removes contacts one at a time and by batch.
 */
using System.IO;
using System.Linq;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using SeldaTro.Utils;
using Valnetia.Tests.Server;
using Xunit;

namespace Valnetia.Tests.MyApp
{
    /// <summary>
    /// 通讯录：联系人与分组
    /// </summary>
    [Collection("Server")]
    public class PhoneBookTests
    {
        private readonly ServerFixture _fixture;

        public PhoneBookTests(ServerFixture fixture)
        {
            _fixture = fixture;
        }

        [Fact]
        public void GroupsAreAddedEditedMovedAndDeleted()
        {
            _fixture.SignIn();
            var groups = GBiz.PhoneBookGroupService;
            Assert.True(groups.AddPhoneBookGroup("客户").Flag);
            Assert.True(groups.AddPhoneBookGroup("供应商").Flag);
            var list = groups.SimpleList().Data;
            Assert.Equal(2, list.Count);
            // Ids in the simple list are nullable, so Value is taken once the group is found by
            // name.
            var id = list.Single(g => g.Name == "客户").Id.Value;

            Assert.True(groups.EditPhoneBookGroup(id, "老客户").Flag);
            // GetDetail takes the id as a string while EditPhoneBookGroup takes the number.
            Assert.Equal("老客户", groups.GetDetail(id.ToString()).Data.Name);
            // Moving to position 0 is checked only for success, not for the resulting order.
            Assert.True(groups.Move(id, 0).Flag);
            Assert.True(groups.Remove(id).Flag);
            Assert.Equal("供应商", groups.SimpleList().Data.Single().Name);
        }

        [Fact]
        public void ContactsAreAddedListedMovedExportedAndDeleted()
        {
            _fixture.SignIn();
            Assert.True(GBiz.PhoneBookGroupService.AddPhoneBookGroup("司机").Flag);
            var groupId = GBiz.PhoneBookGroupService.SimpleList().Data.Single().Id.Value;
            var books = GBiz.PhoneBookService;
            // Called on the utility directly: a five-digit number does not pass the phone check.
            Assert.False(CheckUtils.CheckPhone("12345"));
            Assert.True(books.AddPhoneBook(new PhoneBookVo { ContactName = "老陈", ContactPhone = "13900000004", Gender = 1, PhoneBookGroupId = groupId }).Flag);
            // Group id 0 adds the contact without a group.
            Assert.True(books.AddPhoneBook(new PhoneBookVo { ContactName = "小刘", ContactPhone = "13900000005", Gender = 2, PhoneBookGroupId = 0 }).Flag);
            Assert.Equal("老陈", books.GetAllByPage(null, groupId).Data.Single().ContactName);
            // With group 0 only the ungrouped contact is returned.
            var all = books.GetAllByPage(null, 0).Data;
            Assert.Equal("小刘", all.Single().ContactName);

            var liu = books.GetDetail(all[0].Id.Value).Data;
            liu.Remark = "夜班";
            Assert.True(books.EditPhoneBook(liu).Flag);
            Assert.Equal("夜班", books.GetDetail(liu.Id.Value).Data.Remark);
            // Move takes the contact id as a string; afterwards the group holds both contacts and
            // the ungrouped list is empty.
            Assert.True(books.Move(liu.Id.ToString(), groupId).Flag);
            Assert.Equal(2, books.GetAllByPage(null, groupId).Data.Count);
            Assert.Empty(books.GetAllByPage(null, 0).Data);
            Assert.True(books.Move(liu.Id.ToString(), 0).Flag);
            Assert.Equal("未分组", books.GetAllByPage(null, 0).Data.Single().PhoneBookGroupName);

            var file = Path.Combine(_fixture.DataDir, "PhoneBook.xls");
            // The export is read back as plain text, so the assertion checks only that the grouped
            // contact's name is in it, not the file format.
            Assert.True(books.Export(null, groupId, file).Flag);
            Assert.Contains("老陈", File.ReadAllText(file));

            Assert.True(books.Remove(liu.Id.Value).Flag);
            // RemoveBatch takes the ids as one string; here it is the single contact left in the
            // group.
            Assert.True(books.RemoveBatch(books.GetAllByPage(null, groupId).Data.Single().Id.ToString()).Flag);
            Assert.Empty(books.GetAllByPage(null, groupId).Data);
        }
    }
}
