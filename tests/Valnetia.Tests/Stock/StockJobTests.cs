/*
 * Exercises the stock-in and stock-out services end to end against the shared signed-in server.
 * Prepare seeds one warehouse, two customers, one account and a product with two features, then
 * returns their Ids. InOrder turns that seed into completed stock-in orders. Each test then saves,
 * hangs, fetches, cancels or deletes orders and checks the effects on listings, summaries,
 * remaining amounts, the account log and the profit report. The asserted numbers depend on the
 * exact order of calls within each test.
 */
using System.Collections.Generic;
using System.Linq;
using SeldaTro.Model.Vo;
using SeldaTro.Service;
using SeldaTro.Support;
using SeldaTro.Utils;
using Valnetia.Tests.Server;
using Xunit;

namespace Valnetia.Tests.Stock
{
    /// <summary>
    /// 出入库（StockMasterPage）：入库单、出库单与它们留下的库存余量
    /// </summary>
    [Collection("Server")]
    public class StockJobTests
    {
        /// <summary>
        /// Shared through the xUnit "Server" collection, so these tests do not run in parallel with
        /// other members of that collection; each test signs in before touching data.
        /// </summary>
        private readonly ServerFixture _fixture;

        public StockJobTests(ServerFixture fixture)
        {
            _fixture = fixture;
        }

        /// <summary>
        /// Resolved from GBiz on every access rather than held in a field.
        /// </summary>
        private static StockRemainService Remain => GBiz.GetService<StockRemainService>();

        /// <summary>
        /// 一个账号的仓库、两个客户、收款账户与带两个规格的商品（Manage 里建的）
        /// </summary>
        private (string stock, string sun, string zhou, string account, ProductVo apple) Prepare()
        {
            _fixture.SignIn();
            Assert.True(GBiz.StockService.AddStock("一号冷库", 1, null).Flag);
            Assert.True(GBiz.ShipperService.AddShipper(new ShipperVo { Name = "孙记", Phone = "13800000001", Enabled = 1 }).Flag);
            Assert.True(GBiz.ShipperService.AddShipper(new ShipperVo { Name = "周家", Enabled = 1 }).Flag);
            Assert.True(GBiz.AccountService.AddAccount(new AccountVo { Name = "现金", Enabled = 1 }).Flag);
            var features = new List<ProductFeatureVo> { new ProductFeatureVo { Name = "大果", Sequence = 1 }, new ProductFeatureVo { Name = "中果", Sequence = 2 } };
            Assert.True(GBiz.ProductService.AddProduct(new ProductVo { Name = "苹果", Enabled = 1, ProductFeatures = features }).Flag);
            // The Single() calls here and in the return rely on Prepare's warehouse, product and
            // account being the only ones visible after sign-in.
            var shippers = GBiz.ShipperService.GetSimpleList(1).Data;
            var apple = GBiz.ProductService.GetSimpleList().Data.Single();
            // StockInChooseProductDialog 按商品读出各规格
            apple.ProductFeatures = GBiz.ProductFeatureService.GetListByProductId(apple.Id).Data;
            // Confirms the features come back in Sequence order, which InOrder depends on: index 0
            // is the large fruit and index 1 the medium.
            Assert.Equal(new[] { "大果", "中果" }, apple.ProductFeatures.Select(x => x.Name));
            return (GBiz.StockService.GetSimpleAll().Data.Single().Id, shippers.Single(x => x.Name == "孙记").Id, shippers.Single(x => x.Name == "周家").Id,
                GBiz.AccountService.GetSimpleList(1).Data.Single().Id, apple);
        }

        /// <summary>
        /// Builds a completed order (Status 2) with OtherPrice 5 and one item per amount, the i-th
        /// amount going to the product's i-th feature. More amounts than features therefore throws.
        /// Volume is amount × 20, so amounts 10 and 5 give volumes 200 and 100.
        /// </summary>
        private static StockInOrderVo InOrder(string stock, string customer, string account, ProductVo product, params long[] amounts)
        {
            return new StockInOrderVo
            {
                StockId = stock, StockCustomerId = customer, AccountId = account, OrderTime = "2024-05-01", OtherPrice = 5, Status = 2,
                StockInOrderItemList = amounts.Select((amount, i) => new StockInOrderItemVo
                {
                    Sequence = i + 1, ProductId = product.Id, ProductName = product.Name, ProductFeatureId = product.ProductFeatures[i].Id,
                    ProductFeatureName = product.ProductFeatures[i].Name, Amount = amount, SingleVolume = 20, Volume = amount * 20
                }).ToList()
            };
        }

        /// <summary>
        /// StockInPage 保存、挂单；StockInDetailPage 列出与合计；StockInOrderInfoDialog 查看、撤销
        /// </summary>
        [Fact]
        public void StockInOrdersAreSavedListedAndBacked()
        {
            var (stock, sun, zhou, account, apple) = Prepare();
            var orders = GBiz.StockInOrderService;
            // The hung order goes to the second customer with amount 3, so it is kept apart from
            // the completed order in every total below.
            Assert.True(orders.HangStockInOrder(InOrder(stock, zhou, account, apple, 3)).Flag);
            var saved = orders.AddStockInOrder(InOrder(stock, sun, account, apple, 10, 5));
            Assert.True(saved.Flag, saved.Mistake);
            // A successful save remembers the order's account as the last one used for stock-in.
            Assert.Equal(account, GBiz.DataConfigService.GetStockInLastAccountId());

            var none = new List<string>();
            var rows = orders.GetAllByPage(null, null, null, -1, none, none, none, none).Data;
            // The statuses 1, 2, 2 line up with the hung order's single item and the saved order's
            // two items.
            Assert.Equal(3, rows.Count);
            Assert.Equal(new[] { 1, 2, 2 }, rows.Select(x => x.Status).OrderBy(x => x));
            // 挂单只带日期存下，StockInPage 编辑挂单时按 yyyy-MM-dd HH:mm:ss 读回
            Assert.Equal(new System.DateTime(2024, 5, 1), global::SeldaTro.Utils.DateUtils.ToDateTime(rows.Single(x => x.Status == 1).OrderTime, "yyyy-MM-dd HH:mm:ss"));
            // 15 = 10 + 5 from the completed order; the hung amount of 3 is not counted.
            Assert.Equal(15, orders.GetAllSummary(null, null, null, -1, none, none, none, none).Data.TotalInAmount);

            var order = orders.GetStockInOrder(saved.Data).Data;
            Assert.Equal(new object[] { "一号冷库", "孙记", "现金" }, new object[] { order.StockName, order.StockCustomerName, order.AccountName });
            Assert.Equal(new[] { 200d, 100d }, order.StockInOrderItemList.OrderBy(x => x.Sequence).Select(x => x.Volume));
            // Cancelling sets Status 3 and takes the order out of the remaining stock. The only
            // other order is hung, so the total remaining drops to 0.
            Assert.True(orders.CancelStockInOrder(saved.Data).Flag);
            Assert.Equal(3, orders.GetStockInOrder(saved.Data).Data.Status);
            Assert.Equal(0, Remain.GetStockProductSummary(null, null, none, none, none, none).Data.TotalRemainAmount);

            // StockInDetailPage 取出挂单（带着它的 Id）保存后，挂单不再留在列表里
            var hung = orders.FetchStockInOrder(rows.Single(x => x.Status == 1).Id).Data;
            // Saving the fetched order, which still carries its Id, turns the hung order into a
            // completed one instead of adding a second order.
            Assert.True(orders.AddStockInOrder(hung).Flag);
            Assert.DoesNotContain(orders.GetAllByPage(null, null, null, -1, none, none, none, none).Data, x => x.Status == 1);

            // 其他费用从结算账户付出：挂单不记，撤销记回；AccountOrderRecordDialog 按 stockin 与单据 Id 打开
            var today = DateUtils.Format(DateUtils.ToDay(), "yyyy-MM-dd");
            // Logs are looked up by the day they were written, not by the order's OrderTime.
            var logs = GBiz.AccountOrderLogService.GetAllPage(account, today, today).Data;
            // The list comes newest first, so reversing it gives the three log entries in order.
            // They are −5 for the first save, +5 for its cancellation and −5 for saving the former
            // hung order. Hanging wrote no entry.
            Assert.Equal(new[] { -5m, 5m, -5m }, logs.Select(l => l.Price).Reverse());
            Assert.Equal(new[] { "stockin" }, logs.Select(l => l.OrderTypeCode).Distinct());
            // After the reverse, the oldest entry is the first save, so it points at that order's
            // Id.
            Assert.Equal(saved.Data, logs.Last().DataId);
            // −5 + 5 − 5 = −5 left in the account.
            Assert.Equal(-5m, GBiz.AccountService.GetAccountDetail(account).Data.RemainPrice);
            // ProfitTablePage 的利润报表只减已完成单据的其他费用（撤销的、挂单时的不算）
            Assert.Equal(5m, GBiz.ProfitService.StatisticsReport("2024-05-01", "2024-05-01", none, apple.Id, none).Data.StockOtherPrice);
        }

        /// <summary>
        /// StockOutPage：只能从有余量的库存、客户中选商品（StockOutProductDialog），超出余量被拒；出库后余量减少，撤销后回来，
        /// 撤销的单可删除（StockOutDeleteDialog）；StockRemainPage 与入库选规格时看到同样的余量
        /// </summary>
        [Fact]
        public void StockOutTakesFromTheRemainItLeaves()
        {
            var (stock, sun, zhou, account, apple) = Prepare();
            // The remaining stock starts at 10 large and 5 medium for the first customer only.
            Assert.True(GBiz.StockInOrderService.AddStockInOrder(InOrder(stock, sun, account, apple, 10, 5)).Flag);
            var outs = GBiz.StockOutOrderService;
            Assert.Equal("一号冷库", outs.GetStockOutStockList(null, 1).Data.Single().StockName);
            Assert.Equal("孙记", outs.GetStockOutCustomerList(stock, 1).Data.Single().StockCustomerName);
            var products = outs.GetStockOutProductList(stock, sun, null).Data;
            // OrderBy on a bool puts false first, so the large feature (10) comes before the
            // medium one (5).
            Assert.Equal(new[] { 10L, 5L }, products.OrderBy(x => x.ProductFeatureName == "中果").Select(x => x.Amount));
            // The second customer has only ever had a hung order, so nothing can be taken out for
            // them.
            Assert.Empty(outs.GetStockOutProductList(stock, zhou, null).Data);

            var big = apple.ProductFeatures[0];
            // OtherPrice is set equal to the amount so that each order's account entries can be
            // told apart below.
            StockOutOrderVo OutOrder(long amount) => new StockOutOrderVo
            {
                StockId = stock, StockCustomerId = sun, AccountId = account, OrderTime = "2024-05-02", OtherPrice = amount, Status = 2,
                StockOutOrderItemList = new List<StockOutOrderItemVo> { new StockOutOrderItemVo { Sequence = 1, ProductId = apple.Id, ProductFeatureId = big.Id, Amount = amount, SingleVolume = 20 } }
            };
            // StockOutProductDialog 只放过 long 装得下的半角数字，再 Convert.ToInt64
            Assert.Equal(new[] { true, false, false }, new[] { "4", "５", "99999999999999999999" }.Select(CheckUtils.IsNumeric));
            // 12 exceeds the 10 large fruit remaining, so the order is refused.
            Assert.False(outs.AddStockOutOrder(OutOrder(12)).Flag);
            var taken = outs.AddStockOutOrder(OutOrder(4));
            Assert.True(taken.Flag, taken.Mistake);
            Assert.Equal(account, GBiz.DataConfigService.GetStockOutLastAccountId());

            var none = new List<string>();
            // Taking out 4 leaves 10 − 4 = 6 large, while the medium 5 are untouched.
            Assert.Equal(new[] { 6L, 5L }, Remain.GetAllByPage(null, null, none, none, none, none).Data.OrderBy(x => x.ProductFeatureName == "中果").Select(x => x.Amount));
            Assert.Equal(11, Remain.GetStockProductSummary(null, null, none, none, none, none).Data.TotalRemainAmount);
            // 仓库管理（StockMainPage）：仓库的余量重量与有余量的客户数
            var stockRow = GBiz.StockService.GetAllPage(null).Data.Single();
            // 220 = 11 remaining × 20 per unit; only the first customer still holds stock.
            Assert.Equal((220m, 1), (stockRow.Volume, stockRow.CustomerCount));
            Assert.Equal(6, Remain.GetRemainAmountByProductId(apple.Id, stock, sun).Data.Single(x => x.FeatureId == big.Id).Amount);

            Assert.True(outs.CancelStockOutOrder(taken.Data).Flag);
            Assert.Equal(10, Remain.GetRemainAmountByProductId(apple.Id, stock, sun).Data.Single(x => x.FeatureId == big.Id).Amount);
            // Deletion follows cancellation here, and afterwards no stock-out rows remain at all.
            Assert.True(outs.DeleteStockOutOrder(taken.Data).Flag);
            Assert.Empty(outs.GetAllByPage(null, null, null, -1, none, none, none, none).Data);

            // StockOutDetailPage 取出挂单（带着它的 Id）保存后，挂单不再留在列表里
            var hungId = outs.HangStockOutOrder(OutOrder(2)).Data;
            Assert.True(outs.AddStockOutOrder(outs.FetchStockOutOrder(hungId).Data).Flag);
            // The single row is the re-saved hung order of amount 2, now completed.
            Assert.Equal(new[] { 2 }, outs.GetAllByPage(null, null, null, -1, none, none, none, none).Data.Select(x => x.Status));
            var today = DateUtils.Format(DateUtils.ToDay(), "yyyy-MM-dd");
            // Newest first, the entries are −2 for the re-saved hung order, +4 for the
            // cancellation and −4 for the first save. The refused order and the hang wrote none.
            Assert.Equal(new[] { -2m, 4m, -4m }, GBiz.AccountOrderLogService.GetAllPage(account, today, today).Data.Where(l => l.OrderTypeCode == "stockout").Select(l => l.Price));
        }

        /// <summary>
        /// 没有商品的入库单、出库单在发出前就被拒；挂单可以没有商品
        /// </summary>
        [Fact]
        public void OrdersWithoutItemsAreRefusedButMayBeHung()
        {
            // Only a sign-in is needed, since the empty orders are judged on their item lists
            // alone.
            _fixture.SignIn();
            var empty = new StockInOrderVo { StockInOrderItemList = new List<StockInOrderItemVo>() };
            Assert.Equal("入库商品不能为空", GBiz.StockInOrderService.AddStockInOrder(empty).Mistake);
            // A stock-out order whose item list was never set gets the same kind of refusal as an
            // empty list.
            Assert.Equal("出库商品不能为空", GBiz.StockOutOrderService.AddStockOutOrder(new StockOutOrderVo()).Mistake);
            Assert.True(GBiz.StockInOrderService.HangStockInOrder(empty).Flag);
        }
    }
}
