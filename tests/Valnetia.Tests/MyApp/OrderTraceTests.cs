/*
 * Checks the order trace service, which lists the recorded versions of a trade order or a stock-in
 * order by its serial number. The sale test opens a trade context with the Trade helper, adds a
 * collect order, then adds and edits one sale; the stock-in test builds its own warehouse,
 * shipper, account and two-feature product, adds a stock-in order, changes the shipper's phone and
 * cancels the order. Each trace entry has a title and a snapshot of the order with per-field
 * changed flags; asking with another first argument for the same serial gives an empty list.
 */
using System.Collections.Generic;
using System.Linq;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using Valnetia.Tests.PurchaseSale;
using Valnetia.Tests.Server;
using Xunit;

namespace Valnetia.Tests.MyApp
{
    /// <summary>
    /// 订单跟踪（OrderTrackerMainPage）：按单号查交易订单、库存订单的每次变动
    /// </summary>
    [Collection("Server")]
    public class OrderTraceTests
    {
        private readonly ServerFixture _fixture;

        public OrderTraceTests(ServerFixture fixture)
        {
            _fixture = fixture;
        }

        [Fact]
        public void ASaleOrderTraceShowsEachChange()
        {
            var trade = Trade.Open(_fixture);
            Assert.True(GBiz.ExchangeCollectOrderService.AddCollectOrder(trade.Collect("张三", trade.Main, (10, 50, 2.5m))).Flag);
            var orders = GBiz.ExchangeSaleOrderService;
            // AddSaleOrder returns the new id in Data, and the stored order read from it supplies
            // the Sn that keys the trace lookup.
            var sale = orders.GetOrderDetail(orders.AddSaleOrder(trade.Sale("王五", trade.Main, (4, 50, 3.2m))).Data).Data;
            // The edit is built fresh with the amount raised from 4 to 5, and the saved Id makes
            // EditSaleOrder update that order instead of adding one.
            var edit = trade.Sale("王五", trade.Main, (5, 50, 3.2m));
            edit.Id = sale.Id;
            Assert.True(orders.EditSaleOrder(edit).Flag);

            var traces = GBiz.OrderTraceService.ExchangeList(2, sale.Sn).Data;
            // One trace entry per add and per edit, in that order.
            Assert.Equal(new[] { "新增销售单", "编辑销售单" }, traces.Select(x => x.Title));
            Assert.Equal("王五", traces[1].ExchangeOrder.TraderName);
            var item = traces[1].ExchangeOrder.ExchangeOrderItemList.Single();
            // In the edit snapshot AmountChanged is 1 because the amount went from 4 to 5, while
            // UnitPriceChanged is 0 since the price stayed 3.2; GetValueOrDefault turns a null
            // flag into 0.
            Assert.Equal((5L, 1, 0), (item.Amount.Value, item.AmountChanged.GetValueOrDefault(), item.UnitPriceChanged.GetValueOrDefault()));
            Assert.Empty(GBiz.OrderTraceService.ExchangeList(1, sale.Sn).Data);
        }

        [Fact]
        public void AStockInOrderTraceShowsItsCancel()
        {
            _fixture.SignIn();
            Assert.True(GBiz.StockService.AddStock("一号冷库", 1, null).Flag);
            Assert.True(GBiz.ShipperService.AddShipper(new ShipperVo { Name = "孙记", Phone = "13800000001", Enabled = 1 }).Flag);
            Assert.True(GBiz.AccountService.AddAccount(new AccountVo { Name = "现金", Enabled = 1 }).Flag);
            var sun = GBiz.ShipperService.GetSimpleList(1).Data.Single().Id;
            var account = GBiz.AccountService.GetSimpleList(1).Data.Single().Id;
            var features = new List<ProductFeatureVo> { new ProductFeatureVo { Name = "大果", Sequence = 1 }, new ProductFeatureVo { Name = "中果", Sequence = 2 } };
            Assert.True(GBiz.ProductService.AddProduct(new ProductVo { Name = "苹果", Enabled = 1, ProductFeatures = features }).Flag);
            var apple = GBiz.ProductService.GetSimpleList().Data.Single();
            // The features are re-read from the product detail so that they carry the ids assigned
            // on save, which each item needs as ProductFeatureId.
            features = GBiz.ProductService.GetProductDetail(apple.Id).Data.ProductFeatures;
            var orders = GBiz.StockInOrderService;
            // One item per feature, numbered from 1, each with 10 pieces of 20 volume, so Volume
            // is 10 × 20 = 200.
            var id = orders.AddStockInOrder(new StockInOrderVo
            {
                StockId = GBiz.StockService.GetSimpleAll().Data.Single().Id, StockCustomerId = sun,
                AccountId = account, OrderTime = "2024-05-01", Status = 2,
                StockInOrderItemList = features.Select((f, i) => new StockInOrderItemVo
                {
                    Sequence = i + 1, ProductId = apple.Id, ProductName = apple.Name, ProductFeatureId = f.Id, ProductFeatureName = f.Name, Amount = 10, SingleVolume = 20, Volume = 200
                }).ToList()
            }).Data;
            // The shipper's phone is changed between the add and the cancel, so the cancel
            // snapshot shows the new phone marked as changed.
            var shipper = GBiz.ShipperService.GetShipperDetail(sun).Data;
            shipper.Phone = "13800000002";
            Assert.True(GBiz.ShipperService.EditShipper(shipper).Flag);
            Assert.True(orders.CancelStockInOrder(id).Flag);

            var sn = orders.GetStockInOrder(id).Data.Sn;
            var traces = GBiz.OrderTraceService.StockList(3, sn).Data;
            Assert.Equal(new[] { "新增入库单", "撤销入库单" }, traces.Select(x => x.Title));
            // The add snapshot holds both items with amount 10.
            Assert.Equal(new[] { 10L, 10L }, traces[0].StockOrder.StockOrderItemList.Select(x => x.Amount.Value));
            var cancel = traces[1].StockOrder;
            Assert.Equal(("13800000002", 1, account), (cancel.StockCustomerPhone, cancel.StockCustomerPhoneChanged.GetValueOrDefault(), cancel.AccountId));
            // The same serial under another first argument returns no trace entries.
            Assert.Empty(GBiz.OrderTraceService.StockList(4, sn).Data);
        }
    }
}
