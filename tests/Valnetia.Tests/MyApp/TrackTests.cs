/*
 * Tests the traceability printing services: templates, print runs, scan records with their
 * reports, and the summary data. Template builds a template with a fixed origin, enterprise and
 * two route steps and is used by both tests. A print run made from a template returns the ids of
 * the codes it created; scans are then recorded through the fixture's server, and the scan and
 * data services count them per product, per region and in total.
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
    /// 溯源打印（TrackMain 窗口）：打印模板、开始打印、打印记录、扫码记录与报表、数据汇总
    /// </summary>
    [Collection("Server")]
    public class TrackTests
    {
        private readonly ServerFixture _fixture;

        public TrackTests(ServerFixture fixture)
        {
            _fixture = fixture;
        }

        /// <summary>
        /// Only the template name and product vary; the two route steps keep their given Sequence
        /// order, as the detail check confirms.
        /// </summary>
        private static TrackTemplateVo Template(string name, string product)
        {
            return new TrackTemplateVo
            {
                Name = name, ProductName = product, ListingDate = "2024-05-01", QualityExpiration = 6,
                ProductProvinceCode = "370000", ProductProvinceName = "山东省", ProductCityCode = "370600", ProductCityName = "烟台市",
                EnterpriseName = "烟台果业", EnterpriseAddress = "栖霞",
                TrackRouteList = new List<TrackRouteVo>
                {
                    new TrackRouteVo { DocName = "商品产自#省市县镇", TrackTime = "2024-05-01 08:00:00", Sequence = 1 },
                    new TrackRouteVo { DocName = "#公司名称 采收入库", TrackTime = "2024-05-11 09:23:00", Sequence = 2 }
                }
            };
        }

        [Fact]
        public void TemplatesAreAddedListedEditedViewedAndDeleted()
        {
            _fixture.SignIn();
            var templates = GBiz.TrackTemplateService;
            // A template name of only a space is rejected.
            Assert.Equal("打印模板不能为空", templates.Add(Template(" ", "苹果")).Mistake);
            Assert.True(templates.Add(Template("红富士", "苹果")).Flag);
            Assert.True(templates.Add(Template("莱阳梨", "梨")).Flag);
            var list = templates.GetAllByPage(null).Data;
            Assert.Equal(new[] { "莱阳梨", "红富士" }, list.Select(x => x.Name));

            var apple = templates.GetDetail(list[1].Id.Value).Data;
            Assert.Equal(new[] { "商品产自#省市县镇", "#公司名称 采收入库" }, apple.TrackRouteList.Select(x => x.DocName));
            apple.Name = "红富士一级";
            // Dropping a route step and editing replaces the stored route list, so the reload has
            // one step.
            apple.TrackRouteList.RemoveAt(1);
            Assert.True(templates.Edit(apple).Flag);
            var edited = templates.GetDetail(apple.Id.Value).Data;
            Assert.Equal("红富士一级", edited.Name);
            Assert.Single(edited.TrackRouteList);

            // list[0] is the second template; the name search then finds only the renamed one.
            Assert.True(templates.Remove(list[0].Id.Value).Flag);
            Assert.Equal("红富士一级", templates.GetAllByPage("富士").Data.Single().Name);
        }

        [Fact]
        public void APrintRunIsRecordedScannedAndSummed()
        {
            _fixture.SignIn();
            var prints = GBiz.TrackPrintService;
            // StartPrint returns the ids of the codes it creates, one per copy requested.
            var ids = prints.StartPrint(Template("红富士", "苹果"), 3).Data;
            Assert.Equal(3, ids.Count);
            Assert.Equal(2, prints.StartPrint(Template("莱阳梨", "梨"), 2).Data.Count);
            var records = prints.GetAllByPage(null, null, null).Data;
            // The later run is listed first, so records[1] is the first run, whose codes match the
            // returned ids in order.
            Assert.Equal(new[] { "梨", "苹果" }, records.Select(x => x.ProductName));
            var codes = prints.GetItems(records[1].Id.Value).Data;
            Assert.Equal(ids, codes.Select(x => x.Id.Value));
            // The product address joins the template's province and city names.
            Assert.Equal("山东省烟台市", codes[0].ProductAddress);

            // Three scans: the first code once from the template's own region, the second code
            // twice from another region.
            _fixture.Server.ScanTrackCode(codes[0].PrintCode, "370000", "山东省", "烟台市", "芝罘区");
            _fixture.Server.ScanTrackCode(codes[1].PrintCode, "110000", "北京市", "北京市", "朝阳区");
            _fixture.Server.ScanTrackCode(codes[1].PrintCode, "110000", "北京市", "北京市", "朝阳区");
            var scans = GBiz.TrackScanService;
            Assert.Equal(3, scans.GetAllByPage(null, null, "苹果").Data.Count);
            var product = scans.GetProductReport(null, null).Data.Single();
            // All three scans are of the first run's codes, so its product row has count 3 and a
            // proportion of 100.
            Assert.Equal(("苹果", 3L, 100L), (product.ProductName, product.ScanCount.Value, product.Proportion.Value));
            // Ordered by region name, one region has 2 scans and the other 1.
            Assert.Equal(new[] { 2L, 1L }, scans.GetRegionReport(null, null).Data.OrderBy(x => x.RegionName).Select(x => x.ScanCount.Value));
            var header = GBiz.TrackDataService.GetSumHeader(null, null).Data;
            // The print count 5 is the 3 plus 2 codes of both runs, and the 3 scans fall in 2
            // regions.
            Assert.Equal((3L, 2L, 2L, 5L), (header.TotalScanCount.Value, header.TotalScanPersonCount.Value, header.TotalScanRegionCount.Value, header.TotalPrintCount.Value));
            Assert.Equal(2, GBiz.TrackDataService.GetSumProvince(null, null).Data.Count);
            // The trend has one entry holding all 3 scans.
            Assert.Equal(3L, GBiz.TrackDataService.GetSumTrend(null, null).Data.Single().ScanCount);
        }
    }
}
