/*
 * Turns the remote home-page summaries fetched through HomeHttpService into view objects wrapped
 * in BizVo for the caller. Each public method calls one endpoint and then checks in the same
 * order: a null response, a non-OK HTTP status, a null body, and a body code other than 1000. Each
 * failed check returns BizVo.Failure at once. On success the Data fields are copied into a new
 * view object, and most nullable numbers are replaced with 0. No state is kept between calls
 * beyond the injected HttpService.
 */
using System;
using System.Net;
using SeldaTro.Model.Remote.RBO;
using SeldaTro.Model.Vo;
using Valnetia.SDK.Inject.Annotation;
using System.Collections.Generic;

namespace SeldaTro.Service
{
    [InjectService]
    public class HomeService
    {
        /// <summary>
        /// Filled by property injection; every method dereferences it without a null check, so it
        /// must be set before any call.
        /// </summary>
        [InjectProperty]
        public HomeHttpService HomeHttpService { get; set; }

        /// <summary>
        /// 今日、昨日收购概况
        /// </summary>
        /// <returns></returns>
        public BizVo<HomeDayCollectVo> GetDayCollectSummary()
        {
            var vo = new HomeDayCollectVo();
            var response = HomeHttpService.SummaryCollectDay();
            // A null response is treated as a network failure and is the only case given the
            // explicit code 1500; the later checks use the message-only overload.
            if (response == null)
            {
                return BizVo.Failure<HomeDayCollectVo>(1500, "您的网络状态异常，请检查后重试！");
            }
            // Only 200 OK passes; any other status, including other 2xx codes, becomes a generic
            // server error without reading the body.
            if (response.StatusCode != HttpStatusCode.OK)
            {
                return BizVo.Failure<HomeDayCollectVo>("服务器发生错了");
            }
            var result = response.Body;
            if (result == null)
            {
                return BizVo.Failure<HomeDayCollectVo>("服务器发生错了,原因：无效数据");
            }
            // 1000 is the only business code accepted as success; any other code is passed through
            // together with the server's Mistake text.
            if (result.Code != 1000)
            {
                return BizVo.Failure<HomeDayCollectVo>(result.Code, result.Mistake);
            }

            var obj = result.Data;
            // Today and yesterday figures are copied as they arrive, with no defaulting, unlike
            // the yearly summary below.
            vo.TodayCollectVolume = obj.TodayCollectVolume;
            vo.TodayCollectPrice = obj.TodayCollectPrice;
            vo.TodayCollectAvgPrice = obj.TodayCollectAvgPrice;
            vo.TodayCollectTonnage = obj.TodayCollectTonnage;
            vo.TodayCollectOrderCount = obj.TodayCollectOrderCount;

            vo.YesterdayCollectVolume = obj.YesterdayCollectVolume;
            vo.YesterdayCollectPrice = obj.YesterdayCollectPrice;
            vo.YesterdayCollectAvgPrice = obj.YesterdayCollectAvgPrice;
            vo.YesterdayCollectTonnage = obj.YesterdayCollectTonnage;
            vo.YesterdayCollectOrderCount = obj.YesterdayCollectOrderCount;

            return BizVo.Success(vo);
        }

        /// <summary>
        /// 本年度收购概况
        /// </summary>
        /// <returns></returns>
        public BizVo<HomeYearCollectVo> GetYearCollectSummary()
        {
            var vo = new HomeYearCollectVo();
            var response = HomeHttpService.SummaryCollectYear();
            if (response == null)
            {
                return BizVo.Failure<HomeYearCollectVo>(1500, "您的网络状态异常，请检查后重试！");
            }
            if (response.StatusCode != HttpStatusCode.OK)
            {
                return BizVo.Failure<HomeYearCollectVo>("服务器发生错了");
            }
            var result = response.Body;
            if (result == null)
            {
                return BizVo.Failure<HomeYearCollectVo>("服务器发生错了,原因：无效数据");
            }
            if (result.Code != 1000)
            {
                return BizVo.Failure<HomeYearCollectVo>(result.Code, result.Mistake);
            }

            var obj = result.Data;
            // Missing totals become 0; for example, a null TotalOrderNumber yields 0.
            // LastUpdateTime and Proportion keep whatever value the server sent.
            vo.TotalOrderNumber = obj.TotalOrderNumber ?? 0;
            vo.TotalCollectAvgPrice = obj.TotalCollectAvgPrice ?? 0;
            vo.TotalCollectPrice = obj.TotalCollectPrice ?? 0;
            vo.TotalCollectVolume = obj.TotalCollectVolume ?? 0;
            vo.TotalCollectTonnage = obj.TotalCollectTonnage ?? 0;
            vo.TotalCollectAmount = obj.TotalCollectAmount ?? 0;
            vo.LastUpdateTime = obj.LastUpdateTime;
            vo.TotalLastYearCollectVolume = obj.TotalLastYearCollectVolume ?? 0;
            vo.Proportion = obj.Proportion;

            return BizVo.Success(vo);
        }

        /// <summary>
        /// 获得近期均价走势
        /// </summary>
        /// <returns></returns>
        public BizVo<List<HomeLatelyTrendSummaryVo>> GetLatelyAvgPriceSummary()
        {
            // Filled in the server's order; an empty Data list still yields a successful, empty
            // result.
            var rs = new List<HomeLatelyTrendSummaryVo>();
            var response = HomeHttpService.SummaryTrendAvgPrice();
            if (response == null)
            {
                return BizVo.Failure<List<HomeLatelyTrendSummaryVo>>(1500, "您的网络状态异常，请检查后重试！");
            }
            if (response.StatusCode != HttpStatusCode.OK)
            {
                return BizVo.Failure<List<HomeLatelyTrendSummaryVo>>("服务器发生错了");
            }
            var result = response.Body;
            if (result == null)
            {
                return BizVo.Failure<List<HomeLatelyTrendSummaryVo>>("服务器发生错了,原因：无效数据");
            }
            if (result.Code != 1000)
            {
                return BizVo.Failure<List<HomeLatelyTrendSummaryVo>>(result.Code, result.Mistake);
            }

            foreach (var o in result.Data)
            {
                var vo = new HomeLatelyTrendSummaryVo();
                // DateTime.Parse follows the current culture; a MonthDay it cannot parse throws
                // FormatException out of this method instead of returning a Failure.
                vo.MonthDay = DateTime.Parse(o.MonthDay);
                vo.Volume = o.Volume ?? 0;
                vo.Price = o.Price ?? 0;
                vo.AvgPrice = o.AvgPrice ?? 0;
                rs.Add(vo);
            }

            return BizVo.Success(rs);
        }

        /// <summary>
        /// 获得烟叶各等级的比重
        /// </summary>
        /// <param name="productId"></param>
        /// <returns></returns>
        public BizVo<HomeProportionVo> GetSummaryFeatureVolume(string productId)
        {
            var vo = new HomeProportionVo();
            // Set from the argument before the request, so the result echoes the id that was asked
            // for.
            vo.ProductId = productId;
            var response = HomeHttpService.SummaryProductFeature(productId);
            if (response == null)
            {
                return BizVo.Failure<HomeProportionVo>(1500, "您的网络状态异常，请检查后重试！");
            }
            if (response.StatusCode != HttpStatusCode.OK)
            {
                return BizVo.Failure<HomeProportionVo>("服务器发生错了");
            }
            var result = response.Body;
            if (result == null)
            {
                return BizVo.Failure<HomeProportionVo>("服务器发生错了,原因：无效数据");
            }
            if (result.Code != 1000)
            {
                return BizVo.Failure<HomeProportionVo>(result.Code, result.Mistake);
            }
            var obj = result.Data;
            vo.ProductName = obj.ProductName;
            var rs = obj.HomeFeatureVolumeList;
            var tempList = new List<HomeFeatureVolumeVo>();
            // A null feature list leaves tempList empty, so HomeFeatureVolumes is never null on
            // success.
            if (rs != null)
            {
                foreach (var o in rs)
                {
                    var item = new HomeFeatureVolumeVo();
                    item.FeatureId = o.FeatureId;
                    item.FeatureName = o.FeatureName;
                    // Missing sequence, volume or price values become 0, so items without a
                    // sequence share the value 0.
                    item.FeatureSequence = o.FeatureSequence ?? 0;
                    item.Volume = o.Volume ?? 0;
                    item.Price = o.Price ?? 0;
                    tempList.Add(item);
                }
            }

            vo.HomeFeatureVolumes = tempList;
            return BizVo.Success(vo);
        }
    }
}
