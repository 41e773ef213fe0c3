/*
 * Declares the report queries on the Gather/ExchangeReport route. All six methods take the same
 * ExchangeReportScanReqRO and send it as JSON, so one filter object can be reused for every table
 * or chart of a report. Five return lists, but TrendThirtyAvgPriceList returns a single
 * ExchangeReportTrendThirtyRespRO, so callers must not treat its payload as a collection.
 */
using System.Collections.Generic;
using SeldaTro.Model.Remote;
using SeldaTro.Model.Remote.RBO;
using SeldaTro.Model.Remote.RDTO;
using Valnetia.SDK.Inject.Annotation;
using Valnetia.SDK.Remote;
using Valnetia.SDK.Remote.Annotation;

namespace SeldaTro.Service
{
    /// <summary>
    /// The interface-level attributes are shared by all methods; the only per-call settings are the
    /// PostMapping path and its content type, and every method here sets the same application/json
    /// content type.
    /// </summary>
    [HttpMapping("Gather/ExchangeReport")]
    [InjectRemote]
    public interface ExchangeReportHttpService
    {
        /// <summary>
        /// 销售报表数据列表
        /// </summary>
        /// <param name="exchangeReportScanReqRo"></param>
        /// <returns></returns>
        [PostMapping("volumeList", ContentType = "application/json")]
        RemoteResponse<HttpRemote<List<ExchangeReportVolumeRespRO>>> VolumeList(ExchangeReportScanReqRO exchangeReportScanReqRo);

        /// <summary>
        /// 快速销售数据列表
        /// </summary>
        /// <param name="exchangeReportScanReqRo"></param>
        /// <returns></returns>
        [PostMapping("featureVolumeList", ContentType = "application/json")]
        RemoteResponse<HttpRemote<List<ExchangeReportFeatureVolumeRespRO>>> FeatureVolumeList(ExchangeReportScanReqRO exchangeReportScanReqRo);

        /// <summary>
        /// 成交均价列表
        /// </summary>
        /// <param name="exchangeReportScanReqRo"></param>
        /// <returns></returns>
        [PostMapping("trendFeaturePriceList", ContentType = "application/json")]
        RemoteResponse<HttpRemote<List<ExchangeReportTrendFeaturePriceRespRO>>> TrendFeaturePriceList(ExchangeReportScanReqRO exchangeReportScanReqRo);

        /// <summary>
        /// 30天价格趋势（所有商品均价）
        /// </summary>
        /// <param name="exchangeReportScanReqRo"></param>
        /// <returns></returns>
        [PostMapping("trendThirtyAvgPriceList", ContentType = "application/json")]
        RemoteResponse<HttpRemote<ExchangeReportTrendThirtyRespRO>> TrendThirtyAvgPriceList(ExchangeReportScanReqRO exchangeReportScanReqRo);

        /// <summary>
        /// 商品质量对比
        /// </summary>
        /// <param name="exchangeReportScanReqRo"></param>
        /// <returns></returns>
        [PostMapping("qualityComparisonList", ContentType = "application/json")]
        RemoteResponse<HttpRemote<List<ExchangeReportQualityComparisonRespRO>>> QualityComparisonList(ExchangeReportScanReqRO exchangeReportScanReqRo);

        /// <summary>
        /// 户排名
        /// </summary>
        /// <param name="exchangeReportScanReqRo"></param>
        /// <returns></returns>
        [PostMapping("rankingShipperList", ContentType = "application/json")]
        RemoteResponse<HttpRemote<List<ExchangeReportRankingShipperRespRO>>> RankingShipperList(ExchangeReportScanReqRO exchangeReportScanReqRo);

    }
}
