/*
 * Covers collect orders and sale orders from add to delete. It also covers the order-power check
 * for an unpaid account, the settings that prefill a new order, and filtering, summaries, Excel
 * export and clearing modes. Orders are built with Trade.Collect and Trade.Sale from (pieces,
 * weight per piece, unit price) tuples with ClearingMode 1. A line's weight is pieces × weight and
 * its price is weight × unit price, cut to whole yuan. The list methods take the same filter
 * lists, and empty lists mean no filter.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using Valnetia.SDK.Extension;
using Valnetia.Tests.Server;
using Xunit;

namespace Valnetia.Tests.PurchaseSale
{
    /// <summary>
    /// 收购单（CollectOrderMainPage 及其对话框）、出售单（SaleOrderMainPage 及其对话框）
    /// </summary>
    [Collection("Server")]
    public class OrderJobTests
    {
        /// <summary>
        /// Shared empty filters; they must never be modified.
        /// </summary>
        private static readonly List<string> None = new List<string>();
        private static readonly List<double> NoVolumes = new List<double>();
        private readonly ServerFixture _fixture;

        public OrderJobTests(ServerFixture fixture)
        {
            _fixture = fixture;
        }

        [Fact]
        public void CollectOrdersAreAddedListedEditedAndDeleted()
        {
            // Opened unpaid so that the refusal can be checked before payment.
            var trade = Trade.Open(_fixture, false);
            var today = Trade.Today;
            // 新增按钮先查开单权限：未付费会员被拒（页面随后打开“开通会员”）
            Assert.Equal(20303, GBiz.CommonService.CheckOrderPower().Code);
            _fixture.Server.MakePaid(trade.Phone, 30);
            Assert.True(GBiz.CommonService.CheckOrderPower().Flag);
            // 设置页：单价默认取上次使用的，一级预设每件25.5斤，不设固定单价
            Assert.True(GBiz.DataConfigService.SaveDefaultData("DEFAULT_LAST_DATA", "DEFAULT_LAST_DATA", "DEFAULT_LAST_DATA", "DEFAULT_LAST_DATA", "DEFAULT_LAST_DATA").Flag);
            // Only grade one gets a preset; grade two is left unset.
            Assert.True(GBiz.PurchaserConfigService.SavePrepareSingleVolume(trade.Product.Id, new List<ProductFeatureConfigDataVo> { new ProductFeatureConfigDataVo { Id = trade.Product.ProductFeatures[0].Id, PrepareSingleVolume = "25.5" } }).Flag);

            var orders = GBiz.ExchangeCollectOrderService;
            var added = orders.AddCollectOrder(trade.Collect("张三", trade.Main, (10, 50, 2.5m), (4, 40, 2m)));
            Assert.True(added.Flag, added.Mistake);
            // 再开单：每行单价 = 固定单价 ?? 上次收购单价，每件重量为预设（未设为0），照对话框的写法
            var features = GBiz.ProductService.GetSimpleListWithConfig(null, 1).Data.Single().ProductFeatures;
            // With no fixed price, each grade falls back to the last collect price, 2.5 and 2; the
            // unset preset is formatted as "0".
            Assert.Equal(new[] { "2.5", "2" }, features.Select(f => (f.FixSinglePrice ?? f.LastCollectUnitPrice ?? 0).ToStr()));
            Assert.Equal(new[] { "25.5", "0" }, features.Select(f => f.PrepareSingleVolume.ToStr("0")));
            Assert.True(orders.AddCollectOrder(trade.Collect("李四", trade.Other, (2, 30, 3m))).Flag);
            // 账户流水（AccountOrderRecordDialog）的“查看单据”按单据类型打开收购单
            Assert.Equal(new[] { "collect" }, GBiz.AccountOrderLogService.GetAllPage(trade.Cash.Id, today, today).Data.Select(l => l.OrderTypeCode).Distinct());

            var list = orders.GetAllByPage(today, today, null, None, None, None, NoVolumes, None).Data;
            // Newest first: the second order added comes first.
            Assert.Equal(new[] { "李四", "张三" }, list.Select(o => o.FarmerName));
            // 10×50 = 500 and 4×40 = 160 jin, priced 500×2.5 = 1250 and 160×2 = 320.
            Assert.Equal(new[] { 500d, 160d }, list[1].ExchangeOrderItemList.Select(i => i.Volume.Value));
            Assert.Equal(new[] { 1250m, 320m }, list[1].ExchangeOrderItemList.Select(i => i.Price.Value));
            Assert.Equal("老王", list[0].ShipperName);
            var summary = orders.GetSummary(today, today, null, None, None, None, NoVolumes, None).Data;
            Assert.Equal(2, summary.OrderCount);
            // The weight is 500 + 160 + 60 = 720 and the price is 1250 + 320 + 180 = 1750.
            Assert.Equal(720m, summary.TotalVolume);
            Assert.Equal(1750m, summary.TotalPrice);
            Assert.Single(orders.GetAllByPage(today, today, "李四", None, None, None, NoVolumes, None).Data);
            Assert.Single(orders.GetAllByPage(today, today, null, new List<string> { trade.Main.Id }, None, None, NoVolumes, None).Data);

            // 导出Excel：先报总行数（步骤1），再逐行报进度（步骤2），写出文件
            var file = Path.Combine(_fixture.DataDir, "收购单.xlsx");
            var progress = new List<long>();
            // The callback records the total on step 1 and the rows done on later steps.
            Assert.True(orders.ExportLocal(today, today, null, None, None, None, NoVolumes, None, file, (done, max, step) => progress.Add(step == 1 ? max : done)).Flag);
            // The two orders have 2 + 1 = 3 item rows, so the total 3 is followed by 1, 2 and 3.
            Assert.Equal(new long[] { 3, 1, 2, 3 }, progress);
            Assert.True(new FileInfo(file).Length > 0);

            // 编辑：第一个规格改为12件
            var zhang = orders.GetOrderDetail(added.Data).Data;
            Assert.False(string.IsNullOrWhiteSpace(zhang.Sn));
            // An edit is a full order with the existing Id: 12×50 = 600 jin.
            var edit = trade.Collect("张三", trade.Main, (12, 50, 2.5m), (4, 40, 2m));
            edit.Id = zhang.Id;
            Assert.True(orders.EditCollectOrder(edit).Flag);
            Assert.Equal(600d, orders.GetOrderDetail(zhang.Id).Data.ExchangeOrderItemList[0].Volume);

            // 删除一个规格、再删除整单；已删的单查看时被拒
            var second = orders.GetOrderDetail(zhang.Id).Data.ExchangeOrderItemList[1].Id;
            Assert.True(orders.RemoveCollectOrderItem(zhang.Id, second).Flag);
            Assert.Single(orders.GetOrderDetail(zhang.Id).Data.ExchangeOrderItemList);
            // list[0] is the Other shipper's order, so only Main's order remains.
            Assert.True(orders.RemoveCollectOrder(list[0].Id).Flag);
            Assert.False(orders.GetOrderDetail(list[0].Id).Flag);
            Assert.Single(orders.GetAllByPage(today, today, null, None, None, None, NoVolumes, None).Data);

            // 抹零方式（Trade 开单用 1 直接抹零）：2.12×5 = 10.60、2.08×5 = 10.40 记为10、10；改为 3 逢分进位记为11、11；详情显示设置页的名称
            var cents = trade.Collect("王二", trade.Main, (1, 5, 2.12m), (1, 5, 2.08m));
            // The new id is stored on the order so that the edit below targets it.
            cents.Id = orders.AddCollectOrder(cents).Data;
            Assert.Equal(new[] { 10m, 10m }, orders.GetOrderDetail(cents.Id).Data.ExchangeOrderItemList.Select(i => i.Price.Value));
            cents.ClearingMode = 3;
            Assert.True(orders.EditCollectOrder(cents).Flag);
            var ceiled = orders.GetOrderDetail(cents.Id).Data;
            Assert.Equal(new[] { 11m, 11m }, ceiled.ExchangeOrderItemList.Select(i => i.Price.Value));
            // The detail's mode number is turned into a display name through the clear-mode
            // constants.
            Assert.Equal("逢分进位", GBiz.DataConstantService.GetClearModes().Single(m => m.DataValue == ceiled.ClearingMode.ToString()).DataName);
        }

        [Fact]
        public void ExportOntoAFolderFailsWithTheReason()
        {
            _fixture.SignIn();
            var today = Trade.Today;
            // The target path is the data folder itself, so the file cannot be written and the
            // reason is returned.
            var result = GBiz.ExchangeCollectOrderService.ExportLocal(today, today, null, None, None, None, NoVolumes, None, _fixture.DataDir, (done, max, step) => { });
            Assert.StartsWith("保存本地失败了，原因：", result.Mistake);
        }

        [Fact]
        public void SaleOrdersShowTheRemainAndAreAddedListedEditedAndDeleted()
        {
            var trade = Trade.Open(_fixture);
            var today = Trade.Today;
            // Stock is collected first so that there is a remain to sell from.
            Assert.True(GBiz.ExchangeCollectOrderService.AddCollectOrder(trade.Collect("张三", trade.Main, (10, 50, 2.5m), (4, 40, 2m))).Flag);
            // 开单对话框选了商品、收购商后显示各规格的剩余量
            var remain = GBiz.ExchangeRemainService.GetFeatureRemainListBy(trade.Product.Id, trade.Main.Id).Data;
            Assert.Equal(new[] { 500d, 160d }, remain.Select(r => r.RemainVolume));

            var orders = GBiz.ExchangeSaleOrderService;
            // This sale takes 200 jin of grade one (640) and 40 jin of grade two (100); the next
            // takes 4×25 = 100 jin of grade one for 300.
            var added = orders.AddSaleOrder(trade.Sale("王五", trade.Main, (4, 50, 3.2m), (1, 40, 2.5m)));
            Assert.True(added.Flag, added.Mistake);
            Assert.True(orders.AddSaleOrder(trade.Sale("赵六", trade.Main, (4, 25, 3m))).Flag);
            remain = GBiz.ExchangeRemainService.GetFeatureRemainListBy(trade.Product.Id, trade.Main.Id).Data;
            // Grade one has 500 − 200 − 100 = 200 jin left and grade two 160 − 40 = 120.
            Assert.Equal(new[] { 200d, 120d }, remain.Select(r => r.RemainVolume));

            var list = orders.GetAllByPage(today, today, null, None, None, None, NoVolumes, None).Data;
            Assert.Equal(new[] { "赵六", "王五" }, list.Select(o => o.BuyerName));
            var summary = orders.GetSummary(today, today, null, None, None, None, NoVolumes, None).Data;
            Assert.Equal(2, summary.OrderCount);
            // The weight is 200 + 40 + 100 = 340 and the price is 640 + 100 + 300 = 1040.
            Assert.Equal(340d, summary.TotalVolume);
            Assert.Equal(1040m, summary.TotalPrice);
            // 规格下拉框（按所选商品读出）选二级：只列、只合计二级的明细
            var features = GBiz.ProductFeatureService.GetListByProductIdList(new List<string> { trade.Product.Id }).Data;
            Assert.Equal(new[] { "苹果", "苹果" }, features.Select(f => f.ProductName));
            // features[1] is grade two, which only the first sale's 40 jin line uses.
            var second = new List<string> { features[1].Id };
            Assert.Equal(40d, orders.GetAllByPage(today, today, null, None, None, second, NoVolumes, None).Data.Single().ExchangeOrderItemList.Single().Volume);
            Assert.Equal(40d, orders.GetSummary(today, today, null, None, None, second, NoVolumes, None).Data.TotalVolume);
            // 单量下拉框列出销售用过的每件重量（收购只用过40、50），选25斤找到赵六的单
            Assert.Equal(new[] { 25d, 40d, 50d }, GBiz.CommonService.GetSaleSingleVolumeList(today, today).Data);
            Assert.Equal("赵六", orders.GetAllByPage(today, today, null, None, None, None, new List<double> { 25 }, None).Data.Single().BuyerName);

            var wang = orders.GetOrderDetail(added.Data).Data;
            // 5×50×3.2 = 800 for the first line.
            var edit = trade.Sale("王五", trade.Main, (5, 50, 3.2m), (1, 40, 2.5m));
            edit.Id = wang.Id;
            Assert.True(orders.EditSaleOrder(edit).Flag);
            Assert.Equal(800m, orders.GetOrderDetail(wang.Id).Data.ExchangeOrderItemList[0].Price);
            // Uses the item id fetched before the edit.
            Assert.True(orders.RemoveSaleOrderItem(wang.Id, wang.ExchangeOrderItemList[1].Id).Flag);
            Assert.Single(orders.GetOrderDetail(wang.Id).Data.ExchangeOrderItemList);
            // list[0] is the later sale order, so the earlier one is left.
            Assert.True(orders.RemoveSaleOrder(list[0].Id).Flag);
            Assert.False(orders.GetOrderDetail(list[0].Id).Flag);
        }
    }
}
