/*
 * Drives the calls the home page makes for a freshly signed-in account against the shared test
 * server. It adds two reminders, then checks that the day and year summaries are empty and that
 * the reminder top list returns both. It then checks that the feature-proportion query follows the
 * product saved under the HomeProduct data config. The state lives on the server and in the
 * LocalSession set by SignIn, so SignIn has to run first.
 */
using System.Collections.Generic;
using System.Linq;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using Valnetia.Tests.Server;
using Xunit;

namespace Valnetia.Tests.Home
{
    /// <summary>
    /// 首页（HomeMainPage 与其部件、HomeSearchProductDialog）
    /// </summary>
    [Collection("Server")]
    public class HomeJobTests
    {
        private readonly ServerFixture _fixture;

        public HomeJobTests(ServerFixture fixture)
        {
            _fixture = fixture;
        }

        [Fact]
        public void ShowsTheSignedInAccountsSummaries()
        {
            _fixture.SignIn();
            foreach (var content in new[] { "联系买货方", "盘点库存" })
            {
                Assert.True(GBiz.RemindService.AddRemind(new RemindVo { RegTime = "2030-01-01 08:00", Content = content }).Flag);
            }

            // HomeMainPage.RefreshPurchaseSaleData
            var day = GBiz.HomeService.GetDayCollectSummary();
            Assert.True(day.Flag, day.Mistake);
            // A new account has no orders yet, so today's collect count is 0.
            Assert.Equal(0, day.Data.TodayCollectOrderCount);
            Assert.True(GBiz.AttendanceRegisterService.GetHome().Flag);
            var reminds = GBiz.RemindService.GetTopList();
            // Exactly the two reminders added above come back for this new account.
            Assert.Equal(2, reminds.Data.Count);
            // YearCollectSaleParts、TrendChartParts
            var year = GBiz.HomeService.GetYearCollectSummary();
            Assert.True(year.Flag, year.Mistake);
            // The year summary is empty too, because no orders exist.
            Assert.Equal(0, year.Data.TotalOrderNumber);
            Assert.True(GBiz.HomeService.GetLatelyAvgPriceSummary().Flag);

            // ProportionParts：没选商品时不取占比；HomeSearchProductDialog 选第二个商品后取它的占比
            Assert.Null(GBiz.DataConfigService.GetDataConfigValue("HomeProduct"));
            foreach (var name in new[] { "苹果", "梨" })
            {
                var features = new List<ProductFeatureVo> { new ProductFeatureVo { Name = "一级", Sequence = 1 } };
                Assert.True(GBiz.ProductService.AddProduct(new ProductVo { Name = name, Enabled = 1, ProductFeatures = features }).Flag);
            }
            var products = GBiz.ProductService.GetSimpleList(null, -1).Data;
            Assert.Equal(2, products.Count);
            // Picking the second product, the pear, mirrors the dialog, so the proportion cannot
            // just fall back to the first product.
            var pear = products.Single(p => p.Name == "梨");
            Assert.NotNull(GBiz.DataConfigService.SetDataConfig("HomeProduct", pear.Id));
            // Reading the value back instead of reusing pear.Id checks that the config round-trips
            // before it feeds the proportion query.
            var productId = GBiz.DataConfigService.GetDataConfigValue("HomeProduct");
            var proportion = GBiz.HomeService.GetSummaryFeatureVolume(productId);
            Assert.True(proportion.Flag, proportion.Mistake);
            // The proportion result echoes the product id it was asked for.
            Assert.Equal(pear.Id, proportion.Data.ProductId);
        }
    }
}
