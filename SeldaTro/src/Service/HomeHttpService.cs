/*
 * Declares the home-screen summary calls on the Main/Home route. Three of the four methods take no
 * arguments and return day, year and recent-trend figures. SummaryProductFeature alone takes a
 * productId and returns a single proportion object.
 */
using System.Collections.Generic;
using SeldaTro.Model.Remote;
using SeldaTro.Model.Remote.RBO;
using SeldaTro.Model.Vo;
using Valnetia.SDK.Inject.Annotation;
using Valnetia.SDK.Remote;
using Valnetia.SDK.Remote.Annotation;

namespace SeldaTro.Service
{
    /// <summary>
    /// None of these methods sets a content type, and none takes a request object.
    /// </summary>
    [HttpMapping("Main/Home")]
    [InjectRemote]
    public interface HomeHttpService
    {

        /// <summary>
        /// 今日统计
        /// </summary>
        /// <returns></returns>
        [PostMapping("summaryCollectDay")]
        RemoteResponse<HttpRemote<HomeDayCollectRespRO>> SummaryCollectDay();


        /// <summary>
        /// 年度统计
        /// </summary>
        /// <returns></returns>
        [PostMapping("summaryCollectYear")]
        RemoteResponse<HttpRemote<HomeYearCollectRespRO>> SummaryCollectYear();


        /// <summary>
        /// 近期趋势均价
        /// </summary>
        /// <returns></returns>
        [PostMapping("summaryTrendAvgPrice")]
        RemoteResponse<HttpRemote<List<HomeLatelyTrendCollectRespRO>>> SummaryTrendAvgPrice();

        /// <summary>
        /// 商品分布
        /// </summary>
        /// <returns></returns>
        [PostMapping("summaryProductFeature")]
        RemoteResponse<HttpRemote<HomeProportionRespRO>> SummaryProductFeature(string productId);
    }
}
