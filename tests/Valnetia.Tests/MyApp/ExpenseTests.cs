/*
 * Drives the bookkeeping flow across three services. Expense types are created per kind through
 * ExpenseConfigService and a cash account through AccountService; their ids are then read back by
 * name and by the single enabled account, so those reads must follow the adds. Entries referencing
 * both are added, listed with their row numbers, edited and removed one at a time and by batch
 * through ExpenseService.
 */
using System.Collections.Generic;
using System.Linq;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using Valnetia.Tests.Server;
using Xunit;

namespace Valnetia.Tests.MyApp
{
    /// <summary>
    /// 记账本：收入、支出单的增删改查
    /// </summary>
    [Collection("Server")]
    public class ExpenseTests
    {
        private readonly ServerFixture _fixture;

        public ExpenseTests(ServerFixture fixture)
        {
            _fixture = fixture;
        }

        [Fact]
        public void IncomeAndExpenseEntriesAreAddedListedEditedAndDeleted()
        {
            _fixture.SignIn();
            var configs = GBiz.ExpenseConfigService;
            // A type name of only a space is rejected.
            Assert.Equal("类型名称不能为空", configs.AddExpenseConfig(" ", 1, "icon-1").Mistake);
            Assert.True(configs.AddExpenseConfig("运费", 1, "icon-1").Flag);
            Assert.True(configs.AddExpenseConfig("货款", 2, "icon-2").Flag);
            // Types are listed per kind, and each entry below uses a type of the same kind as its
            // own Type value: kind 1 for the freight entry, kind 2 for the sales entry.
            var freight = configs.GetListSimple(1).Data.First(c => c.Name == "运费").Id;
            var sales = configs.GetListSimple(2).Data.First(c => c.Name == "货款").Id;
            Assert.True(GBiz.AccountService.AddAccount(new AccountVo { Name = "现金", Enabled = 1 }).Flag);
            var cash = GBiz.AccountService.GetSimpleList(1).Data.Single();

            var expenses = GBiz.ExpenseService;
            Assert.True(expenses.AddExpense(new ExpenseVo { Type = 1, Code = freight, Money = 25.5m, AddTime = "2024-05-01", AccountId = cash.Id, AccountName = cash.Name }).Flag);
            Assert.True(expenses.AddExpense(new ExpenseVo { Type = 2, Code = sales, Money = 300m, AddTime = "2024-05-02", AccountId = cash.Id, AccountName = cash.Name, Description = "苹果" }).Flag);
            // With -1 as the second argument, a date range covering both entries and an empty
            // list, both are returned, the later-dated 300 entry first; RowNum numbers the rows 1
            // and 2 in that order.
            var list = expenses.GetAllByPage(null, -1, "2024-01-01", "2024-12-31", new List<string>()).Data;
            Assert.Equal(new[] { 300m, 25.5m }, list.Select(e => e.Money.Value));
            Assert.Equal(new[] { 1L, 2L }, list.Select(e => e.RowNum));

            // list[0] is the 300 entry, the only one with a description.
            var income = expenses.GetDetail(list[0].Id).Data;
            Assert.Equal("苹果", income.Description);
            income.Money = 320m;
            Assert.True(expenses.EditExpense(income).Flag);
            Assert.Equal(320m, expenses.GetDetail(income.Id).Data.Money);

            // After removing it, the listing with null dates still returns the other entry.
            Assert.True(expenses.Remove(income.Id).Flag);
            Assert.Equal(25.5m, expenses.GetAllByPage(null, -1, null, null, new List<string>()).Data.Single().Money);
            // RemoveBatch takes a list of ids; with the last entry gone the list is empty.
            Assert.True(expenses.RemoveBatch(new List<string> { list[1].Id }).Flag);
            Assert.Empty(expenses.GetAllByPage(null, -1, null, null, new List<string>()).Data);
        }
    }
}
