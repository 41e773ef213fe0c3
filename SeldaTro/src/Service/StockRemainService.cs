/*
 * Wraps three calls on StockRemainHttpService and turns each HTTP reply into a BizVo result. Every
 * method follows the same path: it sends the query, then checks the reply in a fixed order
 * (missing response, non-OK status, missing body, body code other than 1000). Only after all four
 * checks pass does it map the remote data into view objects. The injected HTTP service is the only
 * state the methods share.
 */
using SeldaTro.Model.Entity;
using SeldaTro.Model.Remote.RDTO;
using SeldaTro.Model.Vo;
using Valnetia.SDK.Inject.Annotation;

using System.Collections.Generic;


namespace SeldaTro.Service
{
    /// <summary>
    /// The class is registered for injection, and callers get it with StockRemainHttpService
    /// already filled in.
    /// </summary>
    [InjectService]
    public class StockRemainService
    {
        /// <summary>
        /// Every method uses this property without a null check, so it must be injected before any
        /// call.
        /// </summary>
        [InjectProperty]
        public StockRemainHttpService StockRemainHttpService { get; set; }

        


        /// <summary>
        /// Returns one page of remain rows. The filter lists, the time strings and the paging
        /// values are passed to the remote query unchanged; called with no paging values, it asks
        /// for page 1 of 30 rows.
        /// </summary>
        public BizVo<List<StockProductVo>> GetAllByPage(string sTime, string eTime, List<string> stockIdList, List<string> customerIdList,
            List<string> productIdList, List<string> featureIdList,
            int pageIndex = 1, int pageSize = 30)
        {
            var requestR = new StockRemainScanReqRO
            {
                StartTime = sTime,
                EndTime = eTime,
                StockIdList = stockIdList,
                CustomIdList = customerIdList,
                ProductIdList = productIdList,
                FeatureIdList = featureIdList,
                PageIndex = pageIndex,
                PageSize = pageSize
            };

            // The checks run in order. A null response gives failure code 1500. A status other
            // than OK gives a failure with only a message. The body is read only after the status
            // is OK.
            var response = StockRemainHttpService.List(requestR);
            if (response == null)
            {
                return BizVo.Failure<List<StockProductVo>>(1500, "您的网络状态异常，请检查后重试！");
            }
            if(response.StatusCode != System.Net.HttpStatusCode.OK)
            {
                return BizVo.Failure<List<StockProductVo>>("服务器发生错了");
            }

            var httpRemote = response.Body;
            if (httpRemote == null)
            {
                return BizVo.Failure<List<StockProductVo>>("服务器发生错了,原因：无效数据");
            }
            // Any remote code other than 1000 is passed through with the remote Mistake text. For
            // example, a body code of 1200 yields a failure that carries 1200.
            if (httpRemote.Code != 1000)
            {
                return BizVo.Failure<List<StockProductVo>>(httpRemote.Code, httpRemote.Mistake);
            }

            var remainResp = httpRemote.Data;

            var result = new List<StockProductVo>();
            // Each remote row becomes one StockProductVo, and the rows keep their remote order.
            foreach(var rr in remainResp)
            {
                // The nullable quantity fields are turned to 0 by GetValueOrDefault. A remote
                // Amount of null therefore shows up as 0, the same as a real zero.
                var sp = new StockProductVo
                {
                    StockId = rr.StockId,
                    StockName = rr.StockName,
                    StockCustomerId = rr.StockCustomerId,
                    StockCustomerName = rr.StockCustomerName,
                    ProductId = rr.ProductId,
                    ProductName = rr.ProductName,
                    ProductFeatureId = rr.ProductFeatureId,
                    ProductFeatureName = rr.ProductFeatureName,

                    Amount = rr.Amount.GetValueOrDefault(),
                    SingleVolume = rr.SingleVolume.GetValueOrDefault(),
                    Volume = rr.Volume.GetValueOrDefault(),
                    Tonnage = rr.Tonnage.GetValueOrDefault()
                };
                result.Add(sp);
            }

            return BizVo.Success(result);
        }

        /// <summary>
        /// 获取单品的总结
        /// </summary>
        /// <returns></returns>
        public BizVo<StockProductSummaryVo> GetStockProductSummary(string sTime, string eTime, List<string> stockIdList, List<string> customerIdList,
            List<string> productIdList, List<string> featureIdList)
        {
            // Uses the same filter fields as GetAllByPage but sets no paging, so the summary
            // covers every matching row.
            var requestR = new StockRemainScanReqRO
            {
                StartTime = sTime,
                EndTime = eTime,
                StockIdList = stockIdList,
                CustomIdList = customerIdList,
                ProductIdList = productIdList,
                FeatureIdList = featureIdList
            };

            // Applies the same four checks and the same failure codes as the list call.
            var response = StockRemainHttpService.ListSummary(requestR);
            if (response == null)
            {
                return BizVo.Failure<StockProductSummaryVo>(1500, "您的网络状态异常，请检查后重试！");
            }
            if (response.StatusCode != System.Net.HttpStatusCode.OK)
            {
                return BizVo.Failure<StockProductSummaryVo>("服务器发生错了");
            }

            var httpRemote = response.Body;
            if (httpRemote == null)
            {
                return BizVo.Failure<StockProductSummaryVo>("服务器发生错了,原因：无效数据");
            }
            if (httpRemote.Code != 1000)
            {
                return BizVo.Failure<StockProductSummaryVo>(httpRemote.Code, httpRemote.Mistake);
            }

            var summary = httpRemote.Data;

            // The summary totals are copied as they are, without the null-to-zero step used for
            // list rows.
            return BizVo.Success<StockProductSummaryVo>(new StockProductSummaryVo
            {
                TotalCustomerNumber = summary.TotalCustomerNumber,
                TotalProductNumber = summary.TotalProductNumber,
                TotalFeatureNumber = summary.TotalFeatureNumber,
                TotalOrderNumber = summary.TotalOrderNumber,
                TotalStockNumber = summary.TotalStockNumber,
                TotalRemainVolume = summary.TotalRemainVolume,
                TotalRemainAmount = summary.TotalRemainAmount,
                TotalRemainTonnage = summary.TotalRemainTonnage
            });
        }
        /// <summary>
        /// 获取指定单品的库存信息
        /// </summary>
        /// <param name="productId"></param>
        /// <param name="stockId"></param>
        /// <param name="stockCustomerId"></param>
        /// <returns></returns>
        public BizVo<List<StockFeatureAmountVo>> GetRemainAmountByProductId(string productId, string stockId, string stockCustomerId)
        {
            // Unlike the other two methods, this call passes its three ids straight to the HTTP
            // service rather than building a request object.
            var response = StockRemainHttpService.ListFeatureAmount(productId, stockId, stockCustomerId);
            if (response == null)
            {
                return BizVo.Failure<List<StockFeatureAmountVo>>(1500, "您的网络状态异常，请检查后重试！");
            }
            if (response.StatusCode != System.Net.HttpStatusCode.OK)
            {
                return BizVo.Failure<List<StockFeatureAmountVo>>("服务器发生错了");
            }

            var httpRemote = response.Body;
            if (httpRemote == null)
            {
                return BizVo.Failure<List<StockFeatureAmountVo>>("服务器发生错了,原因：无效数据");
            }
            // Same pass-through rule: only remote code 1000 counts as success.
            if (httpRemote.Code != 1000)
            {
                return BizVo.Failure<List<StockFeatureAmountVo>>(httpRemote.Code, httpRemote.Mistake);
            }

            var amountResps = httpRemote.Data;

            var result = new List<StockFeatureAmountVo>();
            foreach (var ar in amountResps)
            {
                // The remote TotalAmount becomes Amount, with null turned into 0. A feature with
                // no reported total therefore appears with amount 0.
                var sf = new StockFeatureAmountVo
                {
                    FeatureId = ar.FeatureId,
                    FeatureName = ar.FeatureName,
                    Amount = ar.TotalAmount.GetValueOrDefault()
                };
                result.Add(sf);
            }

            return BizVo.Success(result);
        }

        
    }
}
