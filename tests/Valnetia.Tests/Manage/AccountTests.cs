/*
 * Walks through the payment account page's calls for a fresh account. Two accounts are added, one
 * is renamed, the other gets an opening amount, and the renamed one is deleted.
 */
using System.Linq;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using Valnetia.Tests.Server;
using Xunit;

namespace Valnetia.Tests.Manage
{
    /// <summary>
    /// 支付账户（AccountMainPage）：列表、新增、编辑、期初金额、删除（互转、流水与合计见 Server/RulesTests）
    /// </summary>
    [Collection("Server")]
    public class AccountTests
    {
        private readonly ServerFixture _fixture;

        public AccountTests(ServerFixture fixture)
        {
            _fixture = fixture;
        }

        [Fact]
        public void AccountsAreAddedEditedAndDeleted()
        {
            _fixture.SignIn();
            var accounts = GBiz.AccountService;
            Assert.True(accounts.AddAccount(new AccountVo { Name = "现金", Enabled = 1 }).Flag);
            Assert.True(accounts.AddAccount(new AccountVo { Name = "银行卡", Enabled = 1, Description = "农行" }).Flag);
            var list = accounts.GetAllPage(null).Data;
            // The list comes back newest first, so index 0 is the card and index 1 is cash.
            Assert.Equal(new[] { "银行卡", "现金" }, list.Select(a => a.Name));
            string cash = list[1].Id, card = list[0].Id;

            var detail = accounts.GetAccountDetail(card).Data;
            Assert.Equal("农行", detail.Description);
            detail.Name = "农行卡";
            Assert.True(accounts.EditAccount(detail).Flag);
            // The opening amount has its own call instead of going through EditAccount, and the
            // detail reads it back.
            Assert.True(accounts.EditAccountOriginPrice(cash, 500m).Flag);
            Assert.Equal(500m, accounts.GetAccountDetail(cash).Data.OriginPrice);

            Assert.True(accounts.RemoveAccount(card).Flag);
            // A deleted account's detail fails with the not-found message, and the simple list
            // keeps only cash.
            Assert.Equal("记录不存在或已删除", accounts.GetAccountDetail(card).Mistake);
            Assert.Equal("现金", accounts.GetSimpleList(-1).Data.Single().Name);
        }
    }
}
