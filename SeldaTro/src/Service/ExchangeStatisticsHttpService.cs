/*
 * Declares the statistics calls on the Gather/ExchangeStatistics route. All three methods take the
 * same ExchangeStatisticsScanReqRO. Collect and Sale also return the same feature-level element
 * type, so one display path can render either, while All returns a single aggregate object.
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
    /// Every method here sends its request as JSON, and none takes plain string parameters.
    /// </summary>
    [HttpMapping("Gather/ExchangeStatistics")]
    [InjectRemote]
    public interface ExchangeStatisticsHttpService
    {
        /// <summary>
        /// 收货快速统计
        /// </summary>
        /// <param name="exchangeStatisticsScanReqRo"></param>
        /// <returns></returns>
        [PostMapping("collect", ContentType = "application/json")]
        RemoteResponse<HttpRemote<List<ExchangeStatisticsFeatureRespRO>>> Collect(ExchangeStatisticsScanReqRO exchangeStatisticsScanReqRo);

        /// <summary>
        /// 销售快速统计
        /// </summary>
        /// <param name="exchangeStatisticsScanReqRo"></param>
        /// <returns></returns>
        [PostMapping("sale", ContentType = "application/json")]
        RemoteResponse<HttpRemote<List<ExchangeStatisticsFeatureRespRO>>> Sale(ExchangeStatisticsScanReqRO exchangeStatisticsScanReqRo);

        /// <summary>
        /// 赚赔统计
        /// </summary>
        /// <param name="exchangeStatisticsScanReqRo"></param>
        /// <returns></returns>
        [PostMapping("all", ContentType = "application/json")]
        RemoteResponse<HttpRemote<ExchangeStatisticsRespRO>> All(ExchangeStatisticsScanReqRO exchangeStatisticsScanReqRo);
    }
}
