/*
 * Checks the pages that aggregate orders: statistics, remain, profit and report. Every test calls
 * Seed, which signs in a new paid account and creates two collect orders and one sale order. Every
 * expected number is derived from that seed. The Main shipper collects grade one 10×50 = 500 jin
 * for 1250 and grade two 4×40 = 160 jin for 320. The Other shipper collects grade one 2×30 = 60
 * jin for 180. Main sells grade one 4×50 = 200 jin for 640. The empty lists passed as filters mean
 * "no filter".
 */
using System.Collections.Generic;
using System.Linq;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using SeldaTro.Utils;
using Valnetia.Tests.Server;
using Xunit;

namespace Valnetia.Tests.PurchaseSale
{
    /// <summary>
    /// 由收购单、出售单汇总的页面：统计（StatisticsMainPage）、剩余（RemainMasterPage 下各页）、利润（ProfitMainPage）、报表（ReportMainPage）
    /// 数据：主号收一级 10×50斤@2.5、二级 4×40斤@2，老王收一级 2×30斤@3；主号卖一级 4×50斤@3.2
    /// </summary>
    [Collection("Server")]
    public class GatherJobTests
    {
        /// <summary>
        /// A shared static empty list; it is passed as a filter and must never be modified.
        /// </summary>
        private static readonly List<string> None = new List<string>();
        private readonly ServerFixture _fixture;

        public GatherJobTests(ServerFixture fixture)
        {
            _fixture = fixture;
        }

        /// <summary>
        /// Each add is asserted, so a failed seed stops the test at once instead of surfacing as
        /// wrong totals later.
        /// </summary>
        private static Trade Seed(ServerFixture fixture)
        {
            var trade = Trade.Open(fixture);
            Assert.True(GBiz.ExchangeCollectOrderService.AddCollectOrder(trade.Collect("张三", trade.Main, (10, 50, 2.5m), (4, 40, 2m))).Flag);
            Assert.True(GBiz.ExchangeCollectOrderService.AddCollectOrder(trade.Collect("李四", trade.Other, (2, 30, 3m))).Flag);
            Assert.True(GBiz.ExchangeSaleOrderService.AddSaleOrder(trade.Sale("王五", trade.Main, (4, 50, 3.2m))).Flag);
            return trade;
        }

        [Fact]
        public void StatisticsSumCollectAndSaleByFeature()
        {
            var trade = Seed(_fixture);
            var today = Trade.Today;
            // 每件重量下拉框：收购、出售用过的
            Assert.Equal(new[] { 30d, 40d, 50d }, GBiz.CommonService.GetSingleVolumeList(today, today).Data);
            var all = GBiz.ExchangeStatisticsService.GetAllBy(today, today, trade.Product.Id, None, None, new List<double>()).Data;
            Assert.Equal(new[] { "一级", "二级" }, all.CollectFeatureList.Select(f => f.FeatureName));
            // Grade one holds 10 + 2 = 12 pieces, 500 + 60 = 560 jin and 1250 + 180 = 1430; grade
            // two holds 4 pieces, 160 jin and 320.
            Assert.Equal(new[] { 12L, 4L }, all.CollectFeatureList.Select(f => f.Amount));
            Assert.Equal(new[] { 560d, 160d }, all.CollectFeatureList.Select(f => f.Volume));
            Assert.Equal(new[] { 1430m, 320m }, all.CollectFeatureList.Select(f => f.Price));
            // Only grade one was sold: 4×50 = 200 jin.
            Assert.Equal(200d, all.SaleFeatureList.Single().Volume);
            // 只看老王：一级60斤
            var other = GBiz.ExchangeStatisticsService.GetAllBy(today, today, trade.Product.Id, new List<string> { trade.Other.Id }, None, new List<double>()).Data;
            Assert.Equal(60d, other.CollectFeatureList.Single().Volume);
            Assert.Empty(other.SaleFeatureList);
        }

        [Fact]
        public void RemainIsCollectMinusSaleByShipperProductAndTrader()
        {
            var trade = Seed(_fixture);
            var remain = GBiz.ExchangeRemainService;
            var from = DateUtils.BeginOfCurrentYear().ToString("yyyy-MM-dd");
            var to = DateUtils.EndOfCurrentYear().ToString("yyyy-MM-dd");

            // 剩余明细、剩余表
            var detail = remain.GetDetailByPage(from, to, None, None, None).Data;
            // There is one row per shipper and grade that holds stock: Main grade one, Main grade
            // two and Other grade one.
            Assert.Equal(3, detail.Count);
            var mainFirst = detail.Single(d => d.ShipperId == trade.Main.Id && d.ProductFeatureName == "一级");
            // Main grade one is 500 − 200 = 300 jin, and 300 / 2000 = 0.15 tons.
            Assert.Equal(300d, mainFirst.RemainVolume);
            Assert.Equal(0.15d, mainFirst.RemainTonnage);
            var summary = remain.GetDetailSummaryBy(from, to, None, None, None).Data;
            // Collected 560 + 160 = 720, remaining 720 − 200 = 520, from two shippers.
            Assert.Equal(720d, summary.TotalCollectVolume);
            Assert.Equal(520d, summary.TotalRemainVolume);
            Assert.Equal(2, summary.TotalShipperNumber);
            var form = remain.GetFormByPage(from, to, trade.Product.Id, None, None).Data;
            // Per grade: grade one 560 − 200 = 360, grade two 160.
            Assert.Equal(new[] { 360d, 160d }, form.Select(f => f.RemainVolume));
            // 收、售吨数：一级收560斤、售200斤，二级收160斤
            Assert.Equal(new[] { 0.28d, 0.08d }, form.Select(f => f.CollectTunnage));
            Assert.Equal(new[] { 0.1d, 0d }, form.Select(f => f.SaleTunnage));
            Assert.Equal(new[] { 4L, 0L }, form.Select(f => f.SaleAmount));

            // 按收购商（带电话）、按商品
            var oldWang = GBiz.ShipperService.GetShipperDetail(trade.Other.Id).Data;
            oldWang.Phone = "13800000001";
            Assert.True(GBiz.ShipperService.EditShipper(oldWang).Flag);
            var shippers = remain.GetRemainInfoByShipperPage(null).Data;
            // Main holds 300 + 160 = 460 jin.
            Assert.Equal(460d, shippers.Single(s => s.ShipperId == trade.Main.Id).RemainVolume);
            Assert.Equal("13800000001", shippers.Single(s => s.ShipperId == trade.Other.Id).ShipperPhone);
            // 收购商管理（ShipperMainPage）的结余数量
            Assert.Equal(460d, GBiz.ShipperService.GetAllPage(null).Data.Single(s => s.Id == trade.Main.Id).RemainVolume);
            Assert.Equal(new[] { 300d, 160d }, remain.GetProductListByShipperId(trade.Main.Id, None, None).Data.Select(p => p.RemainVolume));
            var first = remain.GetRemainProductByPage(null).Data.Single(p => p.ProductFeatureName == "一级");
            Assert.Equal(2, first.ShipperNumber);
            Assert.Equal(360d, first.RemainVolume);
            // Sorting on a false/true key puts Main (300) before Other (60), because the service's
            // own order is not asserted.
            Assert.Equal(new[] { 300d, 60d }, remain.GetDetailByProduct(trade.Product.Id, first.ProductFeatureId, None).Data
                .OrderBy(s => s.ShipperName == "老王").Select(s => s.RemainVolume));

            // 按订单（交易商）：主号的一级，先收后卖
            var traders = remain.GetTraderListByProductShipper(trade.Main.Id, trade.Product.Id, first.ProductFeatureId).Data;
            // Type 2 is the sale (4×50×3.2 = 640) and it is listed before the collect, type 1
            // (10×50×2.5 = 1250).
            Assert.Equal(new[] { 2, 1 }, traders.Select(t => t.OrderType));
            Assert.Equal(new[] { 640m, 1250m }, traders.Select(t => t.TotalPrice));
            Assert.Equal(300d, remain.GetTraderListSummaryByProductShipper(trade.Main.Id, trade.Product.Id, first.ProductFeatureId).Data.TotalRemainVolume);
            // 订单类型下拉框：选“收购订单”得两张收购单，选“销售订单”得一张出售单
            var types = GBiz.DataConstantService.GetOrderTypes().ToDictionary(t => t.DataName, t => new List<int> { int.Parse(t.DataValue) });
            var orders = remain.GetTraderSummaryBy(from, to, None, None, types["收购订单"]).Data;
            // Filtering on collect orders counts Main's and Other's orders and no sale orders.
            Assert.Equal(2, orders.TotalCollectOrderNumber);
            Assert.Equal(0, orders.TotalSaleOrderNumber);
            // Filtering on sale orders returns only the single sale, of type 2.
            Assert.Equal(new[] { 2 }, remain.GetTraderListBy(from, to, None, None, types["销售订单"]).Data.Select(o => o.OrderType));
        }

        [Fact]
        public void ProfitComesFromSalesAgainstTheCollectCost()
        {
            var trade = Seed(_fixture);
            var today = Trade.Today;
            var rows = GBiz.ProfitService.ListProduct(today, today, None, trade.Product.Id, None).Data;
            var first = rows.Single(r => r.FeatureName == "一级");
            Assert.Equal(560d, first.ExchangeCollectVolume);
            // Grade one: 560 jin collected, 640 of sales, and 560 − 200 = 360 jin left.
            Assert.Equal(640m, first.ExchangeSalePrice);
            Assert.Equal(360d, first.RemainVolume);
            // Profit is recomputed as sales minus sold volume times average collect cost, for
            // example 640 − 200 × (1430 / 560 ≈ 2.554).
            Assert.Equal(first.ExchangeSalePrice - (decimal)first.ExchangeSaleVolume * first.ExchangeCollectAvgPrice, first.ProfitLossPrice);
            // 利润率是百分数（利润打印在后面加“%”）
            Assert.Equal((double)System.Math.Round(first.ProfitLossPrice.Value * 100 / first.ExchangeSalePrice.Value, 2), first.ProfitRate);
            // 生成报表：记账本里记一笔支出后，净利润少了这笔钱
            var before = GBiz.ProfitService.StatisticsReport(today, today, None, trade.Product.Id, None).Data;
            // The collect total is 1250 + 320 + 180 = 1750.
            Assert.Equal(1750m, before.ExchangeCollectPrice);
            Assert.True(GBiz.ExpenseConfigService.AddExpenseConfig("运费", 1, "icon-1").Flag);
            // Single holds because the new account has only the expense type just added.
            var freight = GBiz.ExpenseConfigService.GetListSimple(1).Data.Single().Id;
            Assert.True(GBiz.ExpenseService.AddExpense(new ExpenseVo { Type = 1, Code = freight, Money = 50m, AddTime = today, AccountId = trade.Cash.Id, AccountName = trade.Cash.Name }).Flag);
            var after = GBiz.ProfitService.StatisticsReport(today, today, None, trade.Product.Id, None).Data;
            Assert.Equal(50m, after.ExpenseOutcomePrice);
            // Retained profit drops by exactly the 50 expense, paid from the cash account.
            Assert.Equal(before.RetainedProfitPrice - 50m, after.RetainedProfitPrice);
        }

        [Fact]
        public void ReportDrawsVolumesRankingAndPriceTrends()
        {
            var trade = Seed(_fixture);
            var today = Trade.Today;
            var report = GBiz.ExchangeReportService;
            Assert.Equal(720d, report.GetLastMonthCollectVolume(today, today, None, trade.Product.Id).Data.Single().Volume);
            Assert.Equal(new[] { 560d, 160d }, report.GetFeatureVolume(today, today, None, trade.Product.Id).Data.Select(f => f.Volume));
            var ranking = report.GetRankingShipper(today, today, None, trade.Product.Id).Data;
            // Main sold the only 200 jin.
            Assert.Equal(new[] { "主号", "老王" }, ranking.Select(r => r.ShipperName));
            Assert.Equal(200d, ranking[0].SaleVolume);
            var trend = report.GetTrendThirtyAvgPrice(today, today, None, trade.Product.Id, null).Data;
            // 1750 / 720 = 2.4305… rounded to 2.43.
            Assert.Equal(2.43m, trend.TotalAvgPrice);
            // Only the month that has data is picked; it holds today's single day with 720 jin.
            Assert.Equal(720d, report.GetCollectVolumeComparison(today, today, None, trade.Product.Id).Data
                .Single(y => y.DayOfMonthCollectVolumes.Count > 0).DayOfMonthCollectVolumes.Single().Volume);
            // Matches grade one's 1430 / 560 = 2.5536 rounded to two places.
            Assert.Equal(2.55m, report.GetTrendFeaturePrice(today, today, None, trade.Product.Id).Data.First().AvgPrice);
            // 本年：今天的价格按今天算（范围的结束日在今天之后）
            var todayPrice = report.GetTrendFeaturePrice(today, today, None, trade.Product.Id).Data.First().ToDayPrice;
            Assert.NotEqual(0m, todayPrice);
            // A year range that ends after today must report the same price for today as the
            // one-day range.
            var year = report.GetTrendFeaturePrice(DateUtils.BeginOfCurrentYear().ToString("yyyy-MM-dd"), DateUtils.EndOfCurrentYear().ToString("yyyy-MM-dd"), None, trade.Product.Id);
            Assert.Equal(todayPrice, year.Data.First().ToDayPrice);
        }
    }
}
