/*
 * Checks business rules kept across records on the in-process server. One test covers a transfer
 * between accounts with its money log and summary, the other a thirty-day price trend limited to
 * one product feature.
 */
using System.Collections.Generic;
using System.Linq;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using SeldaTro.Utils;
using Valnetia.Tests.PurchaseSale;
using Xunit;

namespace Valnetia.Tests.Server
{
    /// <summary>
    /// 替身里记录之间的业务规则
    /// </summary>
    [Collection("Server")]
    public class RulesTests
    {
        private readonly ServerFixture _fixture;

        public RulesTests(ServerFixture fixture)
        {
            _fixture = fixture;
        }

        [Fact]
        public void TransferMovesMoneyBetweenAccountsAndLogsIt()
        {
            _fixture.SignIn();
            var accounts = GBiz.AccountService;
            Assert.True(accounts.AddAccount(new AccountVo { Name = "现金", Enabled = 1 }).Flag);
            Assert.True(accounts.AddAccount(new AccountVo { Name = "银行卡", Enabled = 0 }).Flag);
            // The list is newest first, so index 0 is the card, added second, and index 1 is cash.
            string card = accounts.GetAllPage(null).Data[0].Id, cash = accounts.GetAllPage(null).Data[1].Id;
            // GetSimpleList(1) returns only the enabled account, so the disabled card is left out.
            Assert.Equal("现金", accounts.GetSimpleList(1).Data.Single().Name);
            Assert.True(accounts.EditAccountOriginPrice(cash, 500m).Flag);
            Assert.Equal("转出与转入账户不能相同", accounts.TransferAccountPrice(cash, cash, null, 1m).Mistake);
            Assert.True(accounts.TransferAccountPrice(cash, card, "存入银行", 200m).Flag);
            // Cash starts at 500 and sends 200 to the card: 500 − 200 = 300 stays in cash and the
            // card holds 200.
            Assert.Equal(new[] { 300m, 200m }, new[] { accounts.GetAccountDetail(cash).Data.RemainPrice, accounts.GetAccountDetail(card).Data.RemainPrice });

            var today = DateUtils.Format(DateUtils.ToDay(), "yyyy-MM-dd");
            var logs = GBiz.AccountOrderLogService;
            // Cash's log is newest first with the running total after each entry: 300 after the
            // transfer, 500 after setting the opening amount.
            Assert.Equal(new[] { 300m, 500m }, logs.GetAllPage(cash, today, today).Data.Select(l => l.AccumulatePrice));
            Assert.Equal("account", logs.GetAllPage(cash, today, today).Data[0].OrderTypeCode);
            // With "-1" the summary takes in both accounts: income 500 + 200 = 700, expense 200,
            // remaining 700 − 200 = 500.
            var summary = logs.GetAllSummary("-1", today, today).Data;
            Assert.Equal(new[] { 700m, 200m, 500m }, new[] { summary.InComePrice, summary.ExpendPrice, summary.RemainPrice });
            // A range with no entries gives an empty list, not null.
            Assert.Empty(logs.GetAllPage(cash, "2000-01-01", "2000-01-02").Data);
        }

        [Fact]
        public void TrendOfOneFeatureAveragesOnlyItsItems()
        {
            var trade = Trade.Open(_fixture);
            // Only the item for feature [1] counts: its price 2 is the average and 4 × 40 = 160 is
            // the volume, while the other item's 2.5 is left out.
            Assert.True(GBiz.ExchangeCollectOrderService.AddCollectOrder(trade.Collect("张三", trade.Main, (10, 50, 2.5m), (4, 40, 2m))).Flag);
            var trend = GBiz.ExchangeReportService.GetTrendThirtyAvgPrice(Trade.Today, Trade.Today, new List<string>(), trade.Product.Id, trade.Product.ProductFeatures[1].Id).Data;
            Assert.Equal(2m, trend.TotalAvgPrice);
            Assert.Equal(160d, trend.YearSummaryList.SelectMany(y => y.MonthDaySummaryList).Single().Volume);
        }
    }
}
