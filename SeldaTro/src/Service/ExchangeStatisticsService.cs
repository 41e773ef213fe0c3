/*
 * Fetches purchase and sale statistics grouped by feature from a remote HTTP service and converts
 * the reply rows into view objects. Each public method builds the same filter request from the
 * time range, product, shipper list, feature list and single-volume list. It then calls one
 * endpoint of the injected ExchangeStatisticsHttpService (Collect, Sale or All). The reply is
 * checked in a fixed order: null response, HTTP status other than 200, null body, then a body code
 * other than 1000. Each failed check ends in a failure result, and rows are copied only after all
 * four pass.
 */
using SeldaTro.Model.Vo;
using SeldaTro.Model.Remote.RDTO;
using System.Collections.Generic;
using System.Linq;
using Valnetia.SDK.Inject.Annotation;
using SeldaTro.Model.Remote.RBO;
using SeldaTro.Model.Remote;

namespace SeldaTro.Service
{
    [InjectService]
    public class ExchangeStatisticsService
    {
        /// <summary>
        /// Filled by property injection. It must be set before any method runs, because every
        /// method calls it without a null check.
        /// </summary>
        [InjectProperty]
        public ExchangeStatisticsHttpService ExchangeStatisticsHttpService { get; set; }

        /// <summary>
        /// 根据查询条件获取统计-收购订单
        /// </summary>
        /// <param name="sTime"></param>
        /// <param name="eTime"></param>
        /// <param name="productId"></param>
        /// <param name="shipperIdList"></param>
        /// <param name="featureIdList"></param>
        /// <param name="singleVolumeList"></param>
        /// <returns></returns>
        public BizVo<List<StatisticsCollectOrderVo>> GetCollectAllByPage(string sTime, string eTime, string productId, List<string> shipperIdList, List<string> featureIdList, List<double> singleVolumeList)
        {
            // Request fields are copied from the parameters as given, including null lists and the
            // time strings, with no validation or reformatting here.
            ExchangeStatisticsScanReqRO exchangeStatisticsScanReqRO = new ExchangeStatisticsScanReqRO();
            exchangeStatisticsScanReqRO.ShipperIdList = shipperIdList;
            exchangeStatisticsScanReqRO.ProductId = productId;
            exchangeStatisticsScanReqRO.FeatureIdList = featureIdList;
            exchangeStatisticsScanReqRO.SingleVolumeList = singleVolumeList;
            exchangeStatisticsScanReqRO.EndTime = eTime;
            exchangeStatisticsScanReqRO.StartTime = sTime;
            // A null response is the only case reported with the explicit code 1500 and the
            // network-state message.
            var collectRemoteResponse = ExchangeStatisticsHttpService.Collect(exchangeStatisticsScanReqRO);
            if (collectRemoteResponse == null)
            {
                return BizVo.Failure<List<StatisticsCollectOrderVo>>(1500, "您的网络状态异常，请检查后重试！");
            }
            if (collectRemoteResponse.StatusCode != 200)
            {
                // A non-200 HTTP status uses the message-only failure overload, so no status code
                // is passed on to the caller.
                return BizVo.Failure<List<StatisticsCollectOrderVo>>("服务器发生错了");
            }
            var collectRemoteHttpBody = collectRemoteResponse.Body;
            if(collectRemoteHttpBody == null)
            {
                return BizVo.Failure<List<StatisticsCollectOrderVo>>("服务器发生错了,原因：无效数据");
            }
            if(collectRemoteHttpBody.Code != 1000)
            {
                // The remote code and Mistake text are passed back unchanged, so callers see the
                // server's own error.
                return BizVo.Failure<List<StatisticsCollectOrderVo>>(collectRemoteHttpBody.Code, collectRemoteHttpBody.Mistake);
            }
            var collectFeatureList = collectRemoteHttpBody.Data;
            List<StatisticsCollectOrderVo> collectOrderVoList = new List<StatisticsCollectOrderVo>();

            // Rows keep the order the server sent them in; an empty Data list yields an empty
            // success list.
            foreach(var collectFeature in collectFeatureList)
            {
                // Every nullable numeric field falls back to 0 through ??. Example: a row with
                // Volume null and Price 12.5 maps to Volume 0 and Price 12.5, so a missing figure
                // shows as zero rather than blank.
                StatisticsCollectOrderVo collectOrderVo = new StatisticsCollectOrderVo();
                //规格变量组合key
                collectOrderVo.FeatureId = collectFeature.FeatureId;
                //规格名称
                collectOrderVo.FeatureName = collectFeature.FeatureName;
                //笔数
                collectOrderVo.Amount = collectFeature.Amount ?? 0;
                //积数
                collectOrderVo.RemnantVolume = collectFeature.RemnantVolume ?? 0;
                //数量
                collectOrderVo.Volume = collectFeature.Volume ?? 0;
                //单价
                collectOrderVo.Price = collectFeature.Price ?? 0;
                //均价
                collectOrderVo.AvgPrice = collectFeature.AvgPrice ?? 0;
                //总金额
                collectOrderVo.Tonnage = collectFeature.Tonnage ?? 0;
                collectOrderVoList.Add(collectOrderVo);
            }
            // The list is wrapped in a success result, the same shape that the failure branches
            // above return for errors.
            return BizVo.Success(collectOrderVoList);
        }

        /// <summary>
        /// 根据查询条件获取统计-销售订单
        /// </summary>
        /// <param name="sTime"></param>
        /// <param name="eTime"></param>
        /// <param name="productId"></param>
        /// <param name="shipperIdList"></param>
        /// <param name="featureIdList"></param>
        /// <param name="singleVolumeList"></param>
        /// <returns></returns>
        public BizVo<List<StatisticsSaleOrderVo>> GetSaleAllByPage(string sTime, string eTime, string productId, List<string> shipperIdList, List<string> featureIdList, List<double> singleVolumeList)
        {
            ExchangeStatisticsScanReqRO exchangeStatisticsScanReqRO = new ExchangeStatisticsScanReqRO();
            exchangeStatisticsScanReqRO.ShipperIdList = shipperIdList;
            exchangeStatisticsScanReqRO.ProductId = productId;
            exchangeStatisticsScanReqRO.FeatureIdList = featureIdList;
            exchangeStatisticsScanReqRO.SingleVolumeList = singleVolumeList;
            exchangeStatisticsScanReqRO.EndTime = eTime;
            exchangeStatisticsScanReqRO.StartTime = sTime;
            // Sale endpoint; the checks and row mapping are otherwise identical to the purchase
            // query, using the sale view type.
            var saleRemoteResponse = ExchangeStatisticsHttpService.Sale(exchangeStatisticsScanReqRO);
            if (saleRemoteResponse == null)
            {
                return BizVo.Failure<List<StatisticsSaleOrderVo>>(1500, "您的网络状态异常，请检查后重试！");
            }
            if (saleRemoteResponse.StatusCode != 200)
            {
                return BizVo.Failure<List<StatisticsSaleOrderVo>>("服务器发生错了");
            }
            var saleRemoteHttpBody = saleRemoteResponse.Body;
            if (saleRemoteHttpBody == null)
            {
                return BizVo.Failure<List<StatisticsSaleOrderVo>>("服务器发生错了,原因：无效数据");
            }
            if (saleRemoteHttpBody.Code != 1000)
            {
                // As with purchase, the body's own code and Mistake text are returned untouched.
                return BizVo.Failure<List<StatisticsSaleOrderVo>>(saleRemoteHttpBody.Code, saleRemoteHttpBody.Mistake);
            }
            var saleFeatureList = saleRemoteHttpBody.Data;
            List<StatisticsSaleOrderVo> saleOrderVoList = new List<StatisticsSaleOrderVo>();

            foreach (var saleFeature in saleFeatureList)
            {
                // Each sale row is copied field by field, with nullable numbers again defaulting
                // to 0.
                StatisticsSaleOrderVo saleOrderVo = new StatisticsSaleOrderVo();
                //规格变量组合key
                saleOrderVo.FeatureId = saleFeature.FeatureId;
                //规格名称
                saleOrderVo.FeatureName = saleFeature.FeatureName;
                //笔数
                saleOrderVo.Amount = saleFeature.Amount ?? 0;
                //积数
                saleOrderVo.RemnantVolume = saleFeature.RemnantVolume ?? 0;
                //数量
                saleOrderVo.Volume = saleFeature.Volume ?? 0;
                //单价
                saleOrderVo.Price = saleFeature.Price ?? 0;
                //均价
                saleOrderVo.AvgPrice = saleFeature.AvgPrice ?? 0;
                //总金额
                saleOrderVo.Tonnage = saleFeature.Tonnage ?? 0;
                saleOrderVoList.Add(saleOrderVo);
            }
            return BizVo.Success(saleOrderVoList);
        }

        /// <summary>
        /// 根据查询条件获取所有统计
        /// </summary>
        /// <param name="sTime"></param>
        /// <param name="eTime"></param>
        /// <param name="productId"></param>
        /// <param name="shipperIdList"></param>
        /// <param name="featureIdList"></param>
        /// <param name="singleVolumeList"></param>
        /// <returns></returns>
        public BizVo<StatisticsOrderVo> GetAllBy(string sTime, string eTime, string productId, List<string> shipperIdList, List<string> featureIdList, List<double> singleVolumeList)
        {
            ExchangeStatisticsScanReqRO exchangeStatisticsScanReqRO = new ExchangeStatisticsScanReqRO();
            exchangeStatisticsScanReqRO.ShipperIdList = shipperIdList;
            exchangeStatisticsScanReqRO.ProductId = productId;
            exchangeStatisticsScanReqRO.FeatureIdList = featureIdList;
            exchangeStatisticsScanReqRO.SingleVolumeList = singleVolumeList;
            exchangeStatisticsScanReqRO.EndTime = eTime;
            exchangeStatisticsScanReqRO.StartTime = sTime;
            // The All endpoint returns the purchase list and the sale list together in one body,
            // so a single request fills both halves of the result.
            var allRemoteResponse = ExchangeStatisticsHttpService.All(exchangeStatisticsScanReqRO);
            if (allRemoteResponse == null)
            {
                return BizVo.Failure<StatisticsOrderVo>(1500, "您的网络状态异常，请检查后重试！");
            }
            if (allRemoteResponse.StatusCode != 200)
            {
                return BizVo.Failure<StatisticsOrderVo>("服务器发生错了");
            }
            var allRemoteHttpBody = allRemoteResponse.Body;
            if (allRemoteHttpBody == null)
            {
                return BizVo.Failure<StatisticsOrderVo>("服务器发生错了,原因：无效数据");
            }
            if (allRemoteHttpBody.Code != 1000)
            {
                return BizVo.Failure<StatisticsOrderVo>(allRemoteHttpBody.Code, allRemoteHttpBody.Mistake);
            }
            // The combined result is built only after all four response checks have passed.
            StatisticsOrderVo statisticsOrderVo = new StatisticsOrderVo();
            var allRespRO = allRemoteHttpBody.Data;
            List<StatisticsCollectOrderVo> collectFeatureList = new List<StatisticsCollectOrderVo>();
            // Either list in the combined reply may be null. A null list becomes an empty list
            // rather than null, so callers can iterate both halves without checks.
            if (allRespRO.CollectFeatureList!=null)
            {
                foreach (var collectFeature in allRespRO.CollectFeatureList)
                {
                    // Same mapping as GetCollectAllByPage, including the 0 fallback for every
                    // nullable numeric field.
                    StatisticsCollectOrderVo collectOrderVo = new StatisticsCollectOrderVo();
                    //规格变量组合key
                    collectOrderVo.FeatureId = collectFeature.FeatureId;
                    //规格名称
                    collectOrderVo.FeatureName = collectFeature.FeatureName;
                    //笔数
                    collectOrderVo.Amount = collectFeature.Amount??0;
                    //积数
                    collectOrderVo.RemnantVolume = collectFeature.RemnantVolume ?? 0;
                    //数量
                    collectOrderVo.Volume = collectFeature.Volume ?? 0;
                    //单价
                    collectOrderVo.Price = collectFeature.Price ?? 0;
                    //均价
                    collectOrderVo.AvgPrice = collectFeature.AvgPrice ?? 0;
                    //总金额
                    collectOrderVo.Tonnage = collectFeature.Tonnage ?? 0;
                    collectFeatureList.Add(collectOrderVo);
                }
            }
            statisticsOrderVo.CollectFeatureList = collectFeatureList;
            List<StatisticsSaleOrderVo> saleFeatureList = new List<StatisticsSaleOrderVo>();
            // The sale half is checked separately, so a missing sale list does not affect the
            // purchase rows already built.
            if (allRespRO.SaleFeatureList!=null)
            {
                foreach (var saleFeature in allRespRO.SaleFeatureList)
                {
                    StatisticsSaleOrderVo saleOrderVo = new StatisticsSaleOrderVo();
                    //规格变量组合key
                    saleOrderVo.FeatureId = saleFeature.FeatureId;
                    //规格名称
                    saleOrderVo.FeatureName = saleFeature.FeatureName;
                    //笔数
                    saleOrderVo.Amount = saleFeature.Amount ?? 0;
                    //积数
                    saleOrderVo.RemnantVolume = saleFeature.RemnantVolume ?? 0;
                    //数量
                    saleOrderVo.Volume = saleFeature.Volume ?? 0;
                    //单价
                    saleOrderVo.Price = saleFeature.Price ?? 0;
                    //均价
                    saleOrderVo.AvgPrice = saleFeature.AvgPrice ?? 0;
                    //总金额
                    saleOrderVo.Tonnage = saleFeature.Tonnage ?? 0;
                    saleFeatureList.Add(saleOrderVo);
                }
            }
            statisticsOrderVo.SaleFeatureList = saleFeatureList;
            // Both lists are always set on the result, at worst as empty lists.
            return BizVo.Success(statisticsOrderVo);
        }
    }
}
