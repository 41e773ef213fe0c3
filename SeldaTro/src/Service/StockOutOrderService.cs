/*
 * Wraps the stock-out order endpoints of StockOutOrderHttpService, turns their replies into view
 * objects wrapped in BizVo, and prints an order on a configured printer. Every remote method
 * follows the same path. It builds a request object from its arguments and makes one call. It
 * rejects the reply in four stages: no response, a non-200 HTTP status, an empty body, or an
 * envelope Code other than 1000. Only then does it map Data field by field, and nullable numbers
 * from the server reach callers as their type's default when absent. AddStockOutOrder also records
 * the account in GBiz.DataConfigService, and PrintStockOutOrder reads GBiz.PurchaserConfigService
 * and LocalSession.AuthUser to lay out the receipt.
 */
using SeldaTro.Utils;
using SeldaTro.Model.Lite;
using SeldaTro.Model.Vo;
using Valnetia.SDK.Inject.Annotation;
using Valnetia.SDK.Remote;
using System;
using System.Collections.Generic;
using SeldaTro.Model.Remote;
using SeldaTro.Model.Remote.RDTO;
using SeldaTro.Model.Remote.RBO;
using SeldaTro.Model.Remote.Stock;
using SeldaTro.Support;
using Valnetia.Framework.Stamp;
using SeldaTro.Model.Entity;

namespace SeldaTro.Service
{
    /// <summary>
    /// Carries the Valnetia injection attribute. Its only dependency, StockOutOrderHttpService, has
    /// no initializer and nothing in this class assigns it, so it must be set through its public
    /// setter before any remote method runs.
    /// </summary>
    [InjectService]
    public class StockOutOrderService
    {
        /// <summary>
        /// Remote client used by every method except PrintStockOutOrder. Each of those methods
        /// makes at most one call on it, and no reply is cached between calls.
        /// </summary>
        [InjectProperty]
        public StockOutOrderHttpService StockOutOrderHttpService
        {
            set;
            get;
        }

        /// <summary>
        /// Queries stock-out orders matching the filters and flattens them into one row per order
        /// item. The list arguments go into the request unchanged, including null, and pageIndex
        /// and pageSize default to 1 and 30. The result is a flat list rather than a list of
        /// orders, so a caller that needs order boundaries has to group the rows by Id.
        /// </summary>
        public BizVo<List<StockOutOrderDescVo>> GetAllByPage(string sTime, string eTime, string keyword, int status, List<string> stockIdList, List<string> customerIdList, List<string> productIdList, List<string> featureIdList, int pageIndex = 1, int pageSize = 30) 
        {
            // Filter arguments are copied one to one; this method does not validate the time
            // strings, the keyword or the id lists before sending them.
            StockOutOrderScanReqRO reqRO = new StockOutOrderScanReqRO();
            reqRO.StartTime = sTime;
            reqRO.EndTime = eTime;
            reqRO.Keyword = keyword;
            reqRO.Status = status;
            reqRO.StockIdList = stockIdList;
            // The customer filter goes into the request property spelled CustomIdList, unlike the
            // StockCustomerId naming used elsewhere in this class.
            reqRO.CustomIdList = customerIdList;
            reqRO.ProductIdList = productIdList;
            reqRO.FeatureIdList = featureIdList;
            reqRO.PageIndex = pageIndex;
            reqRO.PageSize = pageSize;

            // Synchronous call: the client returns the response object itself rather than a task,
            // so this thread waits for the reply before the checks below run.
            RemoteResponse<HttpRemote<List<StockOutOrderRespRO>>> remoteResponse = StockOutOrderHttpService.List(reqRO);

            // First of the four rejection stages shared by every remote method here. A null
            // response is reported with code 1500 and the network message, before any status is
            // read.
            if (remoteResponse == null)
            {
                return BizVo.Failure<List<StockOutOrderDescVo>>(1500, "您的网络状态异常，请检查后重试！");
            }

            // Any HTTP status other than 200, including other 2xx codes, becomes a generic
            // server-error failure with no code argument, and the body is never looked at.
            if (remoteResponse.StatusCode != 200)
            {
                return BizVo.Failure<List<StockOutOrderDescVo>>("服务器发生错了");
            }

            HttpRemote<List<StockOutOrderRespRO>> httpRemote = remoteResponse.Body;
            // A 200 reply whose body did not yield an envelope is reported as invalid data rather
            // than as a network fault.
            if (httpRemote == null)
            {
                return BizVo.Failure<List<StockOutOrderDescVo>>("服务器发生错了,原因：无效数据");
            }

            // 1000 is the only envelope Code accepted as success. Any other value is passed back
            // with the server's own Code and Mistake text, so the caller sees the server's reason
            // unchanged.
            if (httpRemote.Code != 1000)
            {
                return BizVo.Failure<List<StockOutOrderDescVo>>(httpRemote.Code, httpRemote.Mistake);
            }

            // Past this point the envelope is accepted. The output list is created fresh here and
            // is returned even if it stays empty.
            List<StockOutOrderRespRO> stockOutOrderListResp = httpRemote.Data;
            List<StockOutOrderDescVo> stockOutOrderVoList = new List<StockOutOrderDescVo>();

            // Flattening example: order A with two items and order B with one item give three
            // rows, and the first two repeat A's Id, Sn, stock and customer fields. The number of
            // rows therefore need not equal the number of orders in the reply.
            foreach (StockOutOrderRespRO stockOutOrderLResp in stockOutOrderListResp)
            {
                List<StockOutOrderItemRespRO> stockOutOrderItemRespROs = stockOutOrderLResp.StockOrderItemList;
                // An order whose item list is null or empty produces no row at all, so it does not
                // appear in this list even though the server returned it for the filters.
                if (stockOutOrderItemRespROs != null && stockOutOrderItemRespROs.Count > 0)
                {
                    foreach(StockOutOrderItemRespRO stockOutOrderItemResp in stockOutOrderItemRespROs)
                    {
                        StockOutOrderDescVo stockOutOrderDescVo = new StockOutOrderDescVo();
                        stockOutOrderDescVo.Id = stockOutOrderLResp.Id;
                        stockOutOrderDescVo.StockId = stockOutOrderLResp.StockId;
                        stockOutOrderDescVo.StockName = stockOutOrderLResp.StockName;
                        stockOutOrderDescVo.StockCustomerId = stockOutOrderLResp.StockCustomerId;
                        stockOutOrderDescVo.StockCustomerName = stockOutOrderLResp.StockCustomerName;
                        // Status and Source are nullable in the reply. An absent value becomes the
                        // type's default, which callers cannot tell apart from a real default
                        // value.
                        stockOutOrderDescVo.Status = stockOutOrderLResp.Status.GetValueOrDefault();
                        stockOutOrderDescVo.OrderTime = stockOutOrderLResp.OrderTime;
                        stockOutOrderDescVo.Sn = stockOutOrderLResp.Sn;
                        stockOutOrderDescVo.Source = stockOutOrderLResp.Source.GetValueOrDefault();
                        stockOutOrderDescVo.ProductId = stockOutOrderItemResp.ProductId;
                        stockOutOrderDescVo.ProductName = stockOutOrderItemResp.ProductName;
                        stockOutOrderDescVo.ProductFeatureId = stockOutOrderItemResp.ProductFeatureId;
                        stockOutOrderDescVo.ProductFeatureName = stockOutOrderItemResp.ProductFeatureName;
                        // Amount, SingleVolume, Volume and Tonnage are taken per item as the
                        // server sent them. Tonnage here is not recomputed from Volume, unlike in
                        // the printout.
                        stockOutOrderDescVo.Amount = stockOutOrderItemResp.Amount.GetValueOrDefault();
                        stockOutOrderDescVo.SingleVolume = stockOutOrderItemResp.SingleVolume.GetValueOrDefault();
                        stockOutOrderDescVo.Volume = stockOutOrderItemResp.Volume.GetValueOrDefault();
                        stockOutOrderDescVo.Tonnage =
                                stockOutOrderItemResp.Tonnage
                                        .GetValueOrDefault();
                        stockOutOrderVoList.Add(stockOutOrderDescVo);
                    }
                }
            }

            // A reply with no rows is still a success, so "nothing matched" is not reported as a
            // failure.
            return BizVo.Success(stockOutOrderVoList);
        }

        /// <summary>
        /// Asks ListSummary for totals over the same filter fields as GetAllByPage. PageIndex and
        /// PageSize are never set here, which leaves them at whatever the request type holds by
        /// default.
        /// </summary>
        public BizVo<StockOutOrderDescSummaryVo> GetAllSummary(string sTime, string eTime, string keyword, int status, List<string> stockIdList, List<string> customerIdList, List<string> productIdList, List<string> featureIdList) 
        {
            StockOutOrderScanReqRO reqRO = new StockOutOrderScanReqRO();
            reqRO.StartTime = sTime;
            reqRO.EndTime = eTime;
            reqRO.Keyword = keyword;
            reqRO.Status = status;
            reqRO.StockIdList = stockIdList;
            reqRO.CustomIdList = customerIdList;
            reqRO.ProductIdList = productIdList;
            reqRO.FeatureIdList = featureIdList;

            // The same four-stage rejection as in GetAllByPage follows; only the payload type
            // differs.
            RemoteResponse<HttpRemote<StockOutOrderListSummaryRespRO>> remoteResponse = StockOutOrderHttpService.ListSummary(reqRO);

            if (remoteResponse == null)
            {
                return BizVo.Failure<StockOutOrderDescSummaryVo>(1500, "您的网络状态异常，请检查后重试！");
            }

            if (remoteResponse.StatusCode != 200)
            {
                return BizVo.Failure<StockOutOrderDescSummaryVo>("服务器发生错了");
            }

            HttpRemote<StockOutOrderListSummaryRespRO> httpRemote = remoteResponse.Body;
            if (httpRemote == null)
            {
                return BizVo.Failure<StockOutOrderDescSummaryVo>("服务器发生错了,原因：无效数据");
            }

            if (httpRemote.Code != 1000)
            {
                return BizVo.Failure<StockOutOrderDescSummaryVo>(httpRemote.Code, httpRemote.Mistake);
            }

            // Each total is nullable in the reply and becomes its type's default when absent. For
            // example, a reply with TotalOrderNumber missing yields a summary holding the default
            // for that field, while the other totals are copied as sent.
            StockOutOrderListSummaryRespRO stockOutOrderListSummaryRespRO = httpRemote.Data;
            return BizVo.Success(new StockOutOrderDescSummaryVo(){
                TotalOrderNumber = stockOutOrderListSummaryRespRO.TotalOrderNumber.GetValueOrDefault(),
                TotalProductNumber = stockOutOrderListSummaryRespRO.TotalProductNumber.GetValueOrDefault(),
                TotalCustomerNumber =  stockOutOrderListSummaryRespRO.TotalCustomerNumber.GetValueOrDefault(),
                TotalFeatureNumber = stockOutOrderListSummaryRespRO.TotalFeatureNumber.GetValueOrDefault(),
                TotalOutAmount = stockOutOrderListSummaryRespRO.TotalOutAmount.GetValueOrDefault(),
                TotalStockNumber = stockOutOrderListSummaryRespRO.TotalStockNumber.GetValueOrDefault(),
                TotalOutVolume = stockOutOrderListSummaryRespRO.TotalOutVolume.GetValueOrDefault(),
                TotalOutTonnage = stockOutOrderListSummaryRespRO.TotalOutTonnage.GetValueOrDefault()
            });
        }

        /// <summary>
        /// Lists products from the ListOutProduct endpoint, filtered by stock, customer and
        /// keyword. It gives one StockProductVo per reply entry, with no flattening or grouping.
        /// searchKeyword becomes the request's Keyword, and the paging defaults match GetAllByPage,
        /// 1 and 30.
        /// </summary>
        public BizVo<List<StockProductVo>> GetStockOutProductList(string stockId, string customerId, string searchKeyword, int pageIndex = 1, int pageSize = 30)
        {
            StockOutProductScanReqRO reqRO = new StockOutProductScanReqRO();
            reqRO.Keyword = searchKeyword;
            reqRO.StockId = stockId;
            reqRO.StockCustomerId = customerId;
            reqRO.PageIndex = pageIndex;
            reqRO.PageSize = pageSize;

            RemoteResponse<HttpRemote<List<StockProductRespRO>>> remoteResponse = StockOutOrderHttpService.ListOutProduct(reqRO);

            if (remoteResponse == null)
            {
                return BizVo.Failure<List<StockProductVo>>(1500, "您的网络状态异常，请检查后重试！");
            }

            if (remoteResponse.StatusCode != 200)
            {
                return BizVo.Failure<List<StockProductVo>>("服务器发生错了");
            }

            HttpRemote<List<StockProductRespRO>> httpRemote = remoteResponse.Body;
            if (httpRemote == null)
            {
                return BizVo.Failure<List<StockProductVo>>("服务器发生错了,原因：无效数据");
            }

            if (httpRemote.Code != 1000)
            {
                return BizVo.Failure<List<StockProductVo>>(httpRemote.Code, httpRemote.Mistake);
            }

            List<StockProductRespRO> stockProductRespROs = httpRemote.Data;
            List<StockProductVo> stockProductVos = new List<StockProductVo>();
            
            // One output entry per reply entry, in reply order. The eight copied fields are the
            // same ones GetStockOutProductRemainList copies, so a change to the StockProductVo
            // mapping has to be mirrored there.
            foreach (StockProductRespRO stockProductRespRO in stockProductRespROs)
            {
                StockProductVo stockProductVo = new StockProductVo();
                stockProductVo.ProductId = stockProductRespRO.ProductId;
                stockProductVo.ProductName = stockProductRespRO.ProductName;
                stockProductVo.ProductFeatureId = stockProductRespRO.ProductFeatureId;
                stockProductVo.ProductFeatureName = stockProductRespRO.ProductFeatureName;
                stockProductVo.Amount = stockProductRespRO.Amount.GetValueOrDefault();
                stockProductVo.SingleVolume = stockProductRespRO.SingleVolume.GetValueOrDefault();
                stockProductVo.Volume = stockProductRespRO.Volume.GetValueOrDefault();
                stockProductVo.Tonnage = stockProductRespRO.Tonnage.GetValueOrDefault();
                stockProductVos.Add(stockProductVo);                            
            }

            return BizVo.Success(stockProductVos);
        }

        /// <summary>
        /// Sends a stock id, a customer id and a list of product ids to ListProductRemain, with no
        /// keyword or paging. It maps the reply with the same StockProductVo mapping as
        /// GetStockOutProductList.
        /// </summary>
        public BizVo<List<StockProductVo>> GetStockOutProductRemainList(string stockId, string customerId, List<string> productIdList)
        {
            StockProductRemainReqRO reqRO = new StockProductRemainReqRO();
            reqRO.StockId = stockId;
            reqRO.StockCustomerId = customerId;
            reqRO.ProductIdList = productIdList;

            RemoteResponse<HttpRemote<List<StockProductRespRO>>> remoteResponse = StockOutOrderHttpService.ListProductRemain(reqRO);

            if (remoteResponse == null)
            {
                return BizVo.Failure<List<StockProductVo>>(1500, "您的网络状态异常，请检查后重试！");
            }

            if (remoteResponse.StatusCode != 200)
            {
                return BizVo.Failure<List<StockProductVo>>("服务器发生错了");
            }

            HttpRemote<List<StockProductRespRO>> httpRemote = remoteResponse.Body;
            if (httpRemote == null)
            {
                return BizVo.Failure<List<StockProductVo>>("服务器发生错了,原因：无效数据");
            }

            if (httpRemote.Code != 1000)
            {
                return BizVo.Failure<List<StockProductVo>>(httpRemote.Code, httpRemote.Mistake);
            }

            List<StockProductRespRO> stockProductRespROs = httpRemote.Data;
            List<StockProductVo> stockProductVos = new List<StockProductVo>();

            // Numeric fields fall back to their type's default when the server leaves them out. A
            // product with no amount in the reply therefore looks the same as one whose amount was
            // sent as the default.
            foreach (StockProductRespRO stockProductRespRO in stockProductRespROs)
            {
                StockProductVo stockProductVo = new StockProductVo();
                stockProductVo.ProductId = stockProductRespRO.ProductId;
                stockProductVo.ProductName = stockProductRespRO.ProductName;
                stockProductVo.ProductFeatureId = stockProductRespRO.ProductFeatureId;
                stockProductVo.ProductFeatureName = stockProductRespRO.ProductFeatureName;
                stockProductVo.Amount = stockProductRespRO.Amount.GetValueOrDefault();
                stockProductVo.SingleVolume = stockProductRespRO.SingleVolume.GetValueOrDefault();
                stockProductVo.Volume = stockProductRespRO.Volume.GetValueOrDefault();
                stockProductVo.Tonnage = stockProductRespRO.Tonnage.GetValueOrDefault();
                stockProductVos.Add(stockProductVo);
            }

            return BizVo.Success(stockProductVos);
        }

        /// <summary>
        /// Lists customers for one stock from ListOutCustomer. enabled is forwarded as it is,
        /// including null, and this method gives no meaning to its values.
        /// </summary>
        public BizVo<List<StockOutCustomerVo>> GetStockOutCustomerList(string stockId, int? enabled)
        {
            StockOutCustomerReqRO reqRO = new StockOutCustomerReqRO();
            reqRO.StockId = stockId;
            reqRO.Enabled = enabled;

            RemoteResponse<HttpRemote<List<StockOutCustomerRespRO>>> remoteResponse = StockOutOrderHttpService.ListOutCustomer(reqRO);

            if (remoteResponse == null)
            {
                return BizVo.Failure<List<StockOutCustomerVo>>(1500, "您的网络状态异常，请检查后重试！");
            }

            if (remoteResponse.StatusCode != 200)
            {
                return BizVo.Failure<List<StockOutCustomerVo>>("服务器发生错了");
            }

            HttpRemote<List<StockOutCustomerRespRO>> httpRemote = remoteResponse.Body;
            if (httpRemote == null)
            {
                return BizVo.Failure<List<StockOutCustomerVo>>("服务器发生错了,原因：无效数据");
            }

            if (httpRemote.Code != 1000)
            {
                return BizVo.Failure<List<StockOutCustomerVo>>(httpRemote.Code, httpRemote.Mistake);
            }
            List<StockOutCustomerRespRO> stockOutCustomerRespROs = httpRemote.Data;
            List<StockOutCustomerVo> stockOutCustomerVos = new List<StockOutCustomerVo>();

            // Only the customer id, name and phone are copied; any other field on the reply entry
            // is dropped.
            foreach(StockOutCustomerRespRO stockOutCustomerRespRO in stockOutCustomerRespROs){
                StockOutCustomerVo stockOutCustomerVo = new StockOutCustomerVo();
                stockOutCustomerVo.StockCustomerId = stockOutCustomerRespRO.StockCustomerId;
                stockOutCustomerVo.StockCustomerName = stockOutCustomerRespRO.StockCustomerName;
                stockOutCustomerVo.StockCustomerPhone = stockOutCustomerRespRO.StockCustomerPhone;
                stockOutCustomerVos.Add(stockOutCustomerVo);
            }

            return BizVo.Success(stockOutCustomerVos);
        }

        /// <summary>
        /// Counterpart of GetStockOutCustomerList: it filters by customerId and returns stocks,
        /// copying only their id and name. enabled again passes through unchanged, null included.
        /// </summary>
        public BizVo<List<StockOutStockVo>> GetStockOutStockList(string customerId, int? enabled)
        {
            StockOutStockReqRO reqRO = new StockOutStockReqRO();
            reqRO.CustomerId = customerId;
            reqRO.Enabled=enabled;

            RemoteResponse<HttpRemote<List<StockOutStockRespRO>>> remoteResponse = StockOutOrderHttpService.ListOutStock(reqRO);

            if (remoteResponse == null)
            {
                return BizVo.Failure<List<StockOutStockVo>>(1500, "您的网络状态异常，请检查后重试！");
            }

            if (remoteResponse.StatusCode != 200)
            {
                return BizVo.Failure<List<StockOutStockVo>>("服务器发生错了");
            }

            HttpRemote<List<StockOutStockRespRO>> httpRemote = remoteResponse.Body;
            if (httpRemote == null)
            {
                return BizVo.Failure<List<StockOutStockVo>>("服务器发生错了,原因：无效数据");
            }

            if (httpRemote.Code != 1000)
            {
                return BizVo.Failure<List<StockOutStockVo>>(httpRemote.Code, httpRemote.Mistake);
            }

            List<StockOutStockRespRO> stockOutStockRespROs = httpRemote.Data;
            List<StockOutStockVo> stockOutStockVos = new List<StockOutStockVo>();

            foreach (StockOutStockRespRO stockOutStockRespRO in stockOutStockRespROs)
            {
                StockOutStockVo stockOutStockVo = new StockOutStockVo();
                stockOutStockVo.StockId = stockOutStockRespRO.StockId;
                stockOutStockVo.StockName = stockOutStockRespRO.StockName;
                stockOutStockVos.Add(stockOutStockVo);
            }

            return BizVo.Success(stockOutStockVos);
        }

        /// <summary>
        /// Builds the add request from the view object, refuses it locally if it has no items,
        /// sends it, and on success records the account id. The return value is the Data string
        /// from the server's envelope.
        /// </summary>
        public BizVo<string> AddStockOutOrder(StockOutOrderVo stockOutOrderVo)
        {
            StockOutOrderAddReqRO stockOutOrderAddReqRO = new StockOutOrderAddReqRO();
            // The view's Id is sent as HangId; this method sets no other id on the request, and
            // HangStockOutOrder fills HangId the same way.
            stockOutOrderAddReqRO.HangId = stockOutOrderVo.Id;
            stockOutOrderAddReqRO.StockId = stockOutOrderVo.StockId;
            stockOutOrderAddReqRO.StockCustomerId = stockOutOrderVo.StockCustomerId;
            stockOutOrderAddReqRO.AccountId = stockOutOrderVo.AccountId;
            stockOutOrderAddReqRO.OrderTime = stockOutOrderVo.OrderTime;
            stockOutOrderAddReqRO.Remark = stockOutOrderVo.Remark;
            // The header fields are copied as they are, with no defaulting or checking; only the
            // item list is validated.
            stockOutOrderAddReqRO.OtherPrice = stockOutOrderVo.OtherPrice;

            List<StockOutOrderItemVo> stockOutOrderItemVoList = stockOutOrderVo.StockOutOrderItemList;

            List<StockOutOrderItemAddReqRO> stockOutOrderItemAddReqROList = new List<StockOutOrderItemAddReqRO>();

            // The empty-items check runs before any network call, so a null or empty list fails
            // locally with a message and no request is sent. The header fields already filled
            // above are simply discarded in that case.
            if (stockOutOrderItemVoList == null || stockOutOrderItemVoList.Count == 0)
            {
                return BizVo.Failure<string>("出库商品不能为空");
            }

            // Each item contributes only ProductId, ProductFeatureId, Amount and SingleVolume.
            // Volume, the names and Sequence held on the view are not sent by this method.
            foreach(StockOutOrderItemVo stockOutOrderItemVo in stockOutOrderItemVoList)
            {
                StockOutOrderItemAddReqRO stockOutOrderItemAddReqRO = new StockOutOrderItemAddReqRO();
                stockOutOrderItemAddReqRO.ProductId = stockOutOrderItemVo.ProductId;
                stockOutOrderItemAddReqRO.ProductFeatureId = stockOutOrderItemVo.ProductFeatureId;
                stockOutOrderItemAddReqRO.Amount = stockOutOrderItemVo.Amount;
                stockOutOrderItemAddReqRO.SingleVolume = stockOutOrderItemVo.SingleVolume;
                stockOutOrderItemAddReqROList.Add(stockOutOrderItemAddReqRO);
            }

            stockOutOrderAddReqRO.StockOrderItemList = stockOutOrderItemAddReqROList;

            // The call is made only after the item list is attached. The rejection stages that
            // follow are the same four as in the query methods.
            RemoteResponse<HttpRemote<string>> remoteResponse = StockOutOrderHttpService.Add(stockOutOrderAddReqRO);

            if (remoteResponse == null)
            {
                return BizVo.Failure<string>(1500, "您的网络状态异常，请检查后重试！");
            }

            if (remoteResponse.StatusCode != 200)
            {
                return BizVo.Failure<string>("服务器发生错了");
            }

            HttpRemote<string> httpRemote = remoteResponse.Body;
            if (httpRemote == null)
            {
                return BizVo.Failure<string>("服务器发生错了,原因：无效数据");
            }

            if (httpRemote.Code != 1000)
            {
                return BizVo.Failure<string>(httpRemote.Code, httpRemote.Mistake);
            }

            // Runs only after the envelope is accepted, so a failed or rejected add leaves the
            // stored last-used account id unchanged. The id recorded is the caller's AccountId,
            // not a value read from the reply.
            GBiz.DataConfigService.SetStockOutLastAccountId(stockOutOrderVo.AccountId);

            // Data is returned as the server sent it; this method neither inspects nor parses the
            // string.
            return BizVo.Success(httpRemote.Data);
        }

        /// <summary>
        /// Loads one order by id through View and rebuilds a StockOutOrderVo with its item list. Of
        /// this method, CopyStockOutOrder and FetchStockOutOrder, this is the only one that copies
        /// StockCustomerPhone. It is also the only one whose items leave StockAmount and
        /// StockVolume unset.
        /// </summary>
        public BizVo<StockOutOrderVo> GetStockOutOrder(string id)
        {
            // View takes the id directly, with no request object, so the id is sent exactly as
            // given.
            RemoteResponse<HttpRemote<StockOutOrderRespRO>> remoteResponse = StockOutOrderHttpService.View(id);

            if (remoteResponse == null)
            {
                return BizVo.Failure<StockOutOrderVo>(1500, "您的网络状态异常，请检查后重试！");
            }

            if (remoteResponse.StatusCode != 200)
            {
                return BizVo.Failure<StockOutOrderVo>("服务器发生错了");
            }

            HttpRemote<StockOutOrderRespRO> httpRemote = remoteResponse.Body;
            if (httpRemote == null)
            {
                return BizVo.Failure<StockOutOrderVo>("服务器发生错了,原因：无效数据");
            }

            if (httpRemote.Code != 1000)
            {
                return BizVo.Failure<StockOutOrderVo>(httpRemote.Code, httpRemote.Mistake);
            }


            StockOutOrderRespRO stockOutOrderRespRO = httpRemote.Data;

            // Source and Status default when absent, while OtherPrice, AddTime and LastUpdateTime
            // are copied as they come.
            StockOutOrderVo stockOutOrderVo = new StockOutOrderVo(){
                Id = stockOutOrderRespRO.Id,
                Sn = stockOutOrderRespRO.Sn,
                StockId = stockOutOrderRespRO.StockId,
                StockName = stockOutOrderRespRO.StockName,
                StockCustomerId = stockOutOrderRespRO.StockCustomerId,
                StockCustomerName =  stockOutOrderRespRO.StockCustomerName,
                StockCustomerPhone = stockOutOrderRespRO.StockCustomerPhone,
                OrderTime = stockOutOrderRespRO.OrderTime,
                AccountId = stockOutOrderRespRO.AccountId,
                AccountName = stockOutOrderRespRO.AccountName,
                Source = stockOutOrderRespRO.Source.GetValueOrDefault(),
                Status = stockOutOrderRespRO.Status.GetValueOrDefault(),
                Remark = stockOutOrderRespRO.Remark,
                OtherPrice = stockOutOrderRespRO.OtherPrice,
                WorkerId = stockOutOrderRespRO.WorkerId,
                WorkerName = stockOutOrderRespRO.WorkerName,
                AddTime = stockOutOrderRespRO.AddTime,
                LastUpdateTime = stockOutOrderRespRO.LastUpdateTime
            };

            // Items are rebuilt in reply order. Sequence is copied, not recalculated, so the
            // server's numbering reaches the view as it is. Tonnage from the item reply is not
            // carried into StockOutOrderItemVo here.
            List<StockOutOrderItemRespRO> stockInOrderItemRespROList = stockOutOrderRespRO.StockOrderItemList;
            List<StockOutOrderItemVo> stockOutOrderItemVoList = new List<StockOutOrderItemVo>();

            foreach(StockOutOrderItemRespRO stockInOrderItemRespRO in stockInOrderItemRespROList){
                StockOutOrderItemVo stockOutOrderItemVo = new StockOutOrderItemVo(){
                    Id = stockInOrderItemRespRO.Id,
                    Sequence = stockInOrderItemRespRO.Sequence.GetValueOrDefault(),
                    ProductId = stockInOrderItemRespRO.ProductId,
                    ProductName = stockInOrderItemRespRO.ProductName,
                    ProductFeatureId = stockInOrderItemRespRO.ProductFeatureId,
                    ProductFeatureName = stockInOrderItemRespRO.ProductFeatureName,
                    OrderId = stockInOrderItemRespRO.OrderId,
                    OrderSn = stockInOrderItemRespRO.OrderSn,
                    Amount = stockInOrderItemRespRO.Amount.GetValueOrDefault(),
                    SingleVolume = stockInOrderItemRespRO.SingleVolume.GetValueOrDefault(),
                    Volume = stockInOrderItemRespRO.Volume.GetValueOrDefault(),
                    AddTime = stockInOrderItemRespRO.AddTime,
                    LastUpdateTime = stockInOrderItemRespRO.LastUpdateTime
                };
                stockOutOrderItemVoList.Add(stockOutOrderItemVo);
            }

            // The item list is attached last, after the header object exists, so the returned
            // order carries a list instance even when the reply had no items.
            stockOutOrderVo.StockOutOrderItemList = stockOutOrderItemVoList;

            return BizVo.Success(stockOutOrderVo);
        }

        /// <summary>
        /// Asks the server for a copy of order id through Copy and maps the result like
        /// GetStockOutOrder, with two differences. StockCustomerPhone is not copied, and each item
        /// also receives StockAmount and StockVolume. This method only shapes what the server
        /// returns and creates nothing locally.
        /// </summary>
        public BizVo<StockOutOrderVo> CopyStockOutOrder(string id)
        {
            RemoteResponse<HttpRemote<StockOutOrderRespRO>> remoteResponse = StockOutOrderHttpService.Copy(id);

            if (remoteResponse == null)
            {
                return BizVo.Failure<StockOutOrderVo>(1500, "您的网络状态异常，请检查后重试！");
            }

            if (remoteResponse.StatusCode != 200)
            {
                return BizVo.Failure<StockOutOrderVo>("服务器发生错了");
            }

            HttpRemote<StockOutOrderRespRO> httpRemote = remoteResponse.Body;
            if (httpRemote == null)
            {
                return BizVo.Failure<StockOutOrderVo>("服务器发生错了,原因：无效数据");
            }

            if (httpRemote.Code != 1000)
            {
                return BizVo.Failure<StockOutOrderVo>(httpRemote.Code, httpRemote.Mistake);
            }

            StockOutOrderRespRO stockOutOrderRespRO = httpRemote.Data;

            StockOutOrderVo stockOutOrderVo = new StockOutOrderVo()
            {
                Id = stockOutOrderRespRO.Id,
                Sn = stockOutOrderRespRO.Sn,
                StockId = stockOutOrderRespRO.StockId,
                StockName = stockOutOrderRespRO.StockName,
                StockCustomerId = stockOutOrderRespRO.StockCustomerId,
                StockCustomerName = stockOutOrderRespRO.StockCustomerName,
                OrderTime = stockOutOrderRespRO.OrderTime,
                AccountId = stockOutOrderRespRO.AccountId,
                AccountName = stockOutOrderRespRO.AccountName,
                Source = stockOutOrderRespRO.Source.GetValueOrDefault(),
                Status = stockOutOrderRespRO.Status.GetValueOrDefault(),
                Remark = stockOutOrderRespRO.Remark,
                OtherPrice = stockOutOrderRespRO.OtherPrice,
                WorkerId = stockOutOrderRespRO.WorkerId,
                WorkerName = stockOutOrderRespRO.WorkerName,
                AddTime = stockOutOrderRespRO.AddTime,
                LastUpdateTime = stockOutOrderRespRO.LastUpdateTime
            };

            List<StockOutOrderItemRespRO> stockInOrderItemRespROList = stockOutOrderRespRO.StockOrderItemList;
            List<StockOutOrderItemVo> stockOutOrderItemVoList = new List<StockOutOrderItemVo>();

            // Items carry StockAmount and StockVolume in addition to the fields GetStockOutOrder
            // copies; both become their type's default when the server omits them.
            foreach (StockOutOrderItemRespRO stockInOrderItemRespRO in stockInOrderItemRespROList)
            {
                StockOutOrderItemVo stockOutOrderItemVo = new StockOutOrderItemVo()
                {
                    Id = stockInOrderItemRespRO.Id,
                    Sequence = stockInOrderItemRespRO.Sequence.GetValueOrDefault(),
                    ProductId = stockInOrderItemRespRO.ProductId,
                    ProductName = stockInOrderItemRespRO.ProductName,
                    ProductFeatureId = stockInOrderItemRespRO.ProductFeatureId,
                    ProductFeatureName = stockInOrderItemRespRO.ProductFeatureName,
                    OrderId = stockInOrderItemRespRO.OrderId,
                    OrderSn = stockInOrderItemRespRO.OrderSn,
                    Amount = stockInOrderItemRespRO.Amount.GetValueOrDefault(),
                    SingleVolume = stockInOrderItemRespRO.SingleVolume.GetValueOrDefault(),
                    Volume = stockInOrderItemRespRO.Volume.GetValueOrDefault(),
                    StockAmount = stockInOrderItemRespRO.StockAmount.GetValueOrDefault(),
                    StockVolume = stockInOrderItemRespRO.StockVolume.GetValueOrDefault(),
                    AddTime = stockInOrderItemRespRO.AddTime,
                    LastUpdateTime = stockInOrderItemRespRO.LastUpdateTime
                };
                stockOutOrderItemVoList.Add(stockOutOrderItemVo);
            }

            stockOutOrderVo.StockOutOrderItemList = stockOutOrderItemVoList;

            return BizVo.Success(stockOutOrderVo);
        }

        /// <summary>
        /// Maps the reply field for field the same way as CopyStockOutOrder; the two methods differ
        /// only in which remote call they make, here Fetch.
        /// </summary>
        public BizVo<StockOutOrderVo> FetchStockOutOrder(string id)
        {
            RemoteResponse<HttpRemote<StockOutOrderRespRO>> remoteResponse = StockOutOrderHttpService.Fetch(id);

            if (remoteResponse == null)
            {
                return BizVo.Failure<StockOutOrderVo>(1500, "您的网络状态异常，请检查后重试！");
            }

            if (remoteResponse.StatusCode != 200)
            {
                return BizVo.Failure<StockOutOrderVo>("服务器发生错了");
            }

            HttpRemote<StockOutOrderRespRO> httpRemote = remoteResponse.Body;
            if (httpRemote == null)
            {
                return BizVo.Failure<StockOutOrderVo>("服务器发生错了,原因：无效数据");
            }

            if (httpRemote.Code != 1000)
            {
                return BizVo.Failure<StockOutOrderVo>(httpRemote.Code, httpRemote.Mistake);
            }

            StockOutOrderRespRO stockOutOrderRespRO = httpRemote.Data;

            StockOutOrderVo stockOutOrderVo = new StockOutOrderVo()
            {
                Id = stockOutOrderRespRO.Id,
                Sn = stockOutOrderRespRO.Sn,
                StockId = stockOutOrderRespRO.StockId,
                StockName = stockOutOrderRespRO.StockName,
                StockCustomerId = stockOutOrderRespRO.StockCustomerId,
                StockCustomerName = stockOutOrderRespRO.StockCustomerName,
                OrderTime = stockOutOrderRespRO.OrderTime,
                AccountId = stockOutOrderRespRO.AccountId,
                AccountName = stockOutOrderRespRO.AccountName,
                Source = stockOutOrderRespRO.Source.GetValueOrDefault(),
                Status = stockOutOrderRespRO.Status.GetValueOrDefault(),
                Remark = stockOutOrderRespRO.Remark,
                OtherPrice = stockOutOrderRespRO.OtherPrice,
                WorkerId = stockOutOrderRespRO.WorkerId,
                WorkerName = stockOutOrderRespRO.WorkerName,
                AddTime = stockOutOrderRespRO.AddTime,
                LastUpdateTime = stockOutOrderRespRO.LastUpdateTime
            };

            List<StockOutOrderItemRespRO> stockInOrderItemRespROList = stockOutOrderRespRO.StockOrderItemList;
            List<StockOutOrderItemVo> stockOutOrderItemVoList = new List<StockOutOrderItemVo>();

            // Items are copied in reply order with Sequence taken as sent; as in the other two
            // loaders, item Tonnage is not carried over.
            foreach (StockOutOrderItemRespRO stockInOrderItemRespRO in stockInOrderItemRespROList)
            {
                StockOutOrderItemVo stockOutOrderItemVo = new StockOutOrderItemVo()
                {
                    Id = stockInOrderItemRespRO.Id,
                    Sequence = stockInOrderItemRespRO.Sequence.GetValueOrDefault(),
                    ProductId = stockInOrderItemRespRO.ProductId,
                    ProductName = stockInOrderItemRespRO.ProductName,
                    ProductFeatureId = stockInOrderItemRespRO.ProductFeatureId,
                    ProductFeatureName = stockInOrderItemRespRO.ProductFeatureName,
                    OrderId = stockInOrderItemRespRO.OrderId,
                    OrderSn = stockInOrderItemRespRO.OrderSn,
                    Amount = stockInOrderItemRespRO.Amount.GetValueOrDefault(),
                    SingleVolume = stockInOrderItemRespRO.SingleVolume.GetValueOrDefault(),
                    Volume = stockInOrderItemRespRO.Volume.GetValueOrDefault(),
                    StockAmount = stockInOrderItemRespRO.StockAmount.GetValueOrDefault(),
                    StockVolume = stockInOrderItemRespRO.StockVolume.GetValueOrDefault(),
                    AddTime = stockInOrderItemRespRO.AddTime,
                    LastUpdateTime = stockInOrderItemRespRO.LastUpdateTime
                };
                stockOutOrderItemVoList.Add(stockOutOrderItemVo);
            }

            stockOutOrderVo.StockOutOrderItemList = stockOutOrderItemVoList;

            return BizVo.Success(stockOutOrderVo);
        }

        /// <summary>
        /// Builds the same StockOutOrderAddReqRO as AddStockOutOrder and sends it to Hang instead
        /// of Add. There is no empty-items check here, so an empty list is sent to the server as it
        /// is. A successful hang does not update the last-used account id.
        /// </summary>
        public BizVo<string> HangStockOutOrder(StockOutOrderVo stockOutOrderVo)
        {
            StockOutOrderAddReqRO stockOutOrderAddReqRO = new StockOutOrderAddReqRO();
            stockOutOrderAddReqRO.HangId = stockOutOrderVo.Id;
            stockOutOrderAddReqRO.StockId = stockOutOrderVo.StockId;
            stockOutOrderAddReqRO.StockCustomerId = stockOutOrderVo.StockCustomerId;
            stockOutOrderAddReqRO.AccountId = stockOutOrderVo.AccountId;
            stockOutOrderAddReqRO.OrderTime = stockOutOrderVo.OrderTime;
            stockOutOrderAddReqRO.Remark = stockOutOrderVo.Remark;
            stockOutOrderAddReqRO.OtherPrice = stockOutOrderVo.OtherPrice;

            List<StockOutOrderItemVo> stockOutOrderItemVoList = stockOutOrderVo.StockOutOrderItemList;

            List<StockOutOrderItemAddReqRO> stockOutOrderItemAddReqROList = new List<StockOutOrderItemAddReqRO>();

            // Copies the same four fields per item as AddStockOutOrder, so the two loops have to
            // stay in step when the item request changes.
            foreach (StockOutOrderItemVo stockOutOrderItemVo in stockOutOrderItemVoList)
            {
                StockOutOrderItemAddReqRO stockOutOrderItemAddReqRO = new StockOutOrderItemAddReqRO();
                stockOutOrderItemAddReqRO.ProductId = stockOutOrderItemVo.ProductId;
                stockOutOrderItemAddReqRO.ProductFeatureId = stockOutOrderItemVo.ProductFeatureId;
                stockOutOrderItemAddReqRO.Amount = stockOutOrderItemVo.Amount;
                stockOutOrderItemAddReqRO.SingleVolume = stockOutOrderItemVo.SingleVolume;
                stockOutOrderItemAddReqROList.Add(stockOutOrderItemAddReqRO);
            }

            stockOutOrderAddReqRO.StockOrderItemList = stockOutOrderItemAddReqROList;

            RemoteResponse<HttpRemote<string>> remoteResponse = StockOutOrderHttpService.Hang(stockOutOrderAddReqRO);

            if (remoteResponse == null)
            {
                return BizVo.Failure<string>(1500, "您的网络状态异常，请检查后重试！");
            }

            if (remoteResponse.StatusCode != 200)
            {
                return BizVo.Failure<string>("服务器发生错了");
            }

            HttpRemote<string> httpRemote = remoteResponse.Body;
            if (httpRemote == null)
            {
                return BizVo.Failure<string>("服务器发生错了,原因：无效数据");
            }

            if (httpRemote.Code != 1000)
            {
                return BizVo.Failure<string>(httpRemote.Code, httpRemote.Mistake);
            }
            // The server's Data string is returned unchanged, as in AddStockOutOrder.
            return BizVo.Success(httpRemote.Data);
        }

        /// <summary>
        /// Cancels through the endpoint named Back, sending only the order id. It returns a
        /// non-generic BizVo, so success carries no data. The rejection stages use the untyped
        /// HttpRemote envelope but follow the same four steps.
        /// </summary>
        public BizVo CancelStockOutOrder(string id)
        {
            StockOutOrderBackReqRO reqRO = new StockOutOrderBackReqRO();
            reqRO.Id = id;

            RemoteResponse<HttpRemote> remoteResponse = StockOutOrderHttpService.Back(reqRO);

            if (remoteResponse == null)
            {
                return BizVo.Failure(1500, "您的网络状态异常，请检查后重试！");
            }

            if (remoteResponse.StatusCode != 200)
            {
                return BizVo.Failure("服务器发生错了");
            }

            HttpRemote httpRemote = remoteResponse.Body;
            if (httpRemote == null)
            {
                return BizVo.Failure("服务器发生错了,原因：无效数据");
            }

            if (httpRemote.Code != 1000)
            {
                return BizVo.Failure(httpRemote.Code, httpRemote.Mistake);
            }

            return BizVo.Success();
        }

        /// <summary>
        /// Requests deletion of order id through Del. Deleted is set to 1, and the item list is an
        /// empty, non-null list, so the request names no individual items. What the server does
        /// with those values is decided on its side.
        /// </summary>
        public BizVo DeleteStockOutOrder(string id)
        {
            StockOutOrderDelReqRO stockOutOrderDelReqRO = new StockOutOrderDelReqRO();
            stockOutOrderDelReqRO.Id = id;
            stockOutOrderDelReqRO.Deleted = 1;
            stockOutOrderDelReqRO.StockOrderItemList = new List<StockOutOrderItemDelReqRO>();

            RemoteResponse<HttpRemote> remoteResponse = StockOutOrderHttpService.Del(stockOutOrderDelReqRO);

            if (remoteResponse == null)
            {
                return BizVo.Failure(1500, "您的网络状态异常，请检查后重试！");
            }

            if (remoteResponse.StatusCode != 200)
            {
                return BizVo.Failure("服务器发生错了");
            }

            HttpRemote httpRemote = remoteResponse.Body;
            if (httpRemote == null)
            {
                return BizVo.Failure("服务器发生错了,原因：无效数据");
            }

            if (httpRemote.Code != 1000)
            {
                return BizVo.Failure(httpRemote.Code, httpRemote.Mistake);
            }

            return BizVo.Success();
        }

        /// <summary>
        /// Prints the order passed in without any remote call. The order data comes from
        /// stockOutOrderPrintVo, the printer settings from PurchaserConfigService and the company
        /// details from LocalSession.AuthUser. The receipt is a fixed sequence of bordered rows,
        /// and printer.Start is called once, after all rows are laid out.
        /// </summary>
        public BizVo PrintStockOutOrder(StockOutOrderPrintVo stockOutOrderPrintVo)
        {
            BizVo<PurchaserConfigPrinterVo> purchaserConfigPrinterVoResp =
                GBiz.PurchaserConfigService.GetPrinter();
            // A failed settings lookup is returned with its own Code and Mistake, so the caller
            // sees the reason GetPrinter gave.
            if (!purchaserConfigPrinterVoResp.Flag)
            {
                return BizVo.Failure(purchaserConfigPrinterVoResp.Code,
                    purchaserConfigPrinterVoResp.Mistake);
            }

            PurchaserConfigPrinterVo purchaserConfigPrinterVo =
                purchaserConfigPrinterVoResp.Data;

            // A printer name and a driver type must both be set. The name is checked first, so
            // with both missing only the name message comes back. Values made only of whitespace
            // count as missing.
            if (string.IsNullOrWhiteSpace(purchaserConfigPrinterVo.SmallPrinterName))
            {
                return BizVo.Failure("请在“设置”-“打印设置”中选择打印机。");
            }

            if (string.IsNullOrWhiteSpace(purchaserConfigPrinterVo.PrinterDriver))
            {
                return BizVo.Failure("还未设置打印机类型，请设置打印机类型");
            }

            string printerName = purchaserConfigPrinterVo.SmallPrinterName;
            string printerDriver = purchaserConfigPrinterVo.PrinterDriver;
            // The stored integer is cast straight to the PaperWidth enum below, so the config must
            // hold that enum's numeric values.
            int pageType = purchaserConfigPrinterVo.SmallPageType;
            // A margin left unset in the config becomes its type's default before it reaches the
            // factory.
            float printLineX = purchaserConfigPrinterVo.SmallLeftMargin.GetValueOrDefault();
            float printLineY = purchaserConfigPrinterVo.SmallLeftMargin.GetValueOrDefault();
            // The receipt layout comes purely from the order of the Print and NewRow calls made on
            // this one object below.
            Valnetia.Framework.Stamp.Printer printer = Valnetia.Framework.Stamp.PrinterFactory.GetPrinter(printerName, printLineX, printLineY, (Valnetia.Framework.Stamp.PaperWidth)pageType);


            //设置默认画笔的属性   
            printer.DefaultPen.DashStyle =
                System.Drawing.Drawing2D.DashStyle.Solid;
            printer.IsAutoRefreshRowWidth = false;
            //设置打印的份数

            if (printerDriver == "SmallPrinter")
            {
                printer.PageCount = (short)purchaserConfigPrinterVo.SmallPrinterCount;
            }
            else
            {
                //标签打印机只打印一份
                printer.PageCount = (short)1;
            }

            // The signed-in user's company name, worker name, address and phone are read from this
            // object only in the footer rows near the end.
            AuthUserLite authUser = LocalSession.AuthUser;

            // Every label cell is given this same width argument, while value cells and item-table
            // cells pass "*". Changing it therefore affects every label in the header and footer
            // blocks at once.
            string titleLength = "96";
            // Shared by the header rows and the footer rows, and through pintFontSizeSmall by the
            // item table. Only the title, at 14, and the closing line, at 11, use their own sizes.
            int printFontSize = 11;

            Boundary boundary = new Boundary(0);

            // Title line, centred across the full width above the bordered header table.
            printer.PrintText("出库单", "*", boundary, 14, Align.Center);
            printer.NewRow();

            // The blank of "30" is the spacer placed between every block of the receipt.
            printer.PrintHorizontalBlank("30");
            printer.NewRow();

            // Inner margins for the header cells; the item table and footer use separate Boundary
            // instances with the same values.
            Boundary contentBoundary = new Boundary(0, 4, 0, 4);

            // Header table: six label and value rows, each opened by a horizontal rule and built
            // from vertical rules around the two cells. After the last row a final rule closes the
            // box.
            printer.PrintHorizontalLineWidthPen();
            printer.NewRow();
            printer.PrintVerticalLineWidthPen();
            printer.PrintText("客户姓名", titleLength, contentBoundary, printFontSize, Align.Center);
            printer.PrintVerticalLineWidthPen();
            // Values go through CommonUtils.DefaultIfBlank with an empty fallback, and the rules
            // are drawn regardless, so a row keeps its label and borders even when the value is
            // missing.
            printer.PrintText(CommonUtils.DefaultIfBlank(stockOutOrderPrintVo.StockCustomerName, ""), "*", contentBoundary, printFontSize, Align.Left);
            printer.PrintVerticalLineWidthPen();
            printer.NewRow();

            printer.PrintHorizontalLineWidthPen();
            printer.NewRow();
            printer.PrintVerticalLineWidthPen();
            printer.PrintText("客户电话", titleLength, contentBoundary, printFontSize, Align.Center);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText(CommonUtils.DefaultIfBlank(stockOutOrderPrintVo.StockCustomerPhone, ""), "*", contentBoundary, printFontSize, Align.Left);
            printer.PrintVerticalLineWidthPen();
            printer.NewRow();

            printer.PrintHorizontalLineWidthPen();
            printer.NewRow();
            printer.PrintVerticalLineWidthPen();
            printer.PrintText("仓库名称", titleLength, contentBoundary, printFontSize, Align.Center);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText(CommonUtils.DefaultIfBlank(stockOutOrderPrintVo.StockName, ""), "*", contentBoundary, printFontSize, Align.Left);
            printer.PrintVerticalLineWidthPen();
            printer.NewRow();

            printer.PrintHorizontalLineWidthPen();
            printer.NewRow();
            printer.PrintVerticalLineWidthPen();
            printer.PrintText("订单编号", titleLength, contentBoundary, printFontSize, Align.Center);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText(CommonUtils.DefaultIfBlank(stockOutOrderPrintVo.Sn, ""), "*", contentBoundary, printFontSize, Align.Left);
            printer.PrintVerticalLineWidthPen();
            printer.NewRow();

            printer.PrintHorizontalLineWidthPen();
            printer.NewRow();
            printer.PrintVerticalLineWidthPen();
            printer.PrintText("出库时间", titleLength, contentBoundary, printFontSize, Align.Center);
            printer.PrintVerticalLineWidthPen();
            // OrderTime is printed as the string held on the print object, with no reformatting
            // here.
            printer.PrintText(CommonUtils.DefaultIfBlank(stockOutOrderPrintVo.OrderTime, ""), "*", contentBoundary, printFontSize, Align.Left);
            printer.PrintVerticalLineWidthPen();
            printer.NewRow();

            printer.PrintHorizontalLineWidthPen();
            printer.NewRow();
            printer.PrintVerticalLineWidthPen();
            printer.PrintText("其他费用", titleLength, contentBoundary, printFontSize, Align.Center);
            printer.PrintVerticalLineWidthPen();
            // OtherPrice is not passed through DefaultIfBlank; Convert.ToString renders it,
            // turning a null into an empty string instead of throwing.
            printer.PrintText(Convert.ToString(stockOutOrderPrintVo.OtherPrice), "*", contentBoundary, printFontSize, Align.Left);
            printer.PrintVerticalLineWidthPen();
            printer.NewRow();
            printer.PrintHorizontalLineWidthPen();
            printer.NewRow();

            printer.PrintHorizontalBlank("30");
            printer.NewRow();


            // The second NewRow around this blank adds extra space between the header table and
            // the item table.
            printer.NewRow();
            printer.PrintHorizontalBlank("30");
            printer.NewRow();

            // Same margins as contentBoundary, and pintFontSizeSmall equals printFontSize, so the
            // item table uses the header font size.
            Boundary boundarySmall = new Boundary(0, 4, 0, 4);
            int pintFontSizeSmall = printFontSize;

            // Item table header: six centred columns, all with "*" as width. It ends on a
            // horizontal rule with no NewRow after it, which is why each item row below starts
            // with NewRow.
            printer.PrintHorizontalLineWidthPen();
            printer.NewRow();
            printer.PrintVerticalLineWidthPen();
            printer.PrintText("商品", "*", boundarySmall, pintFontSizeSmall, Align.Center);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText("规格", "*", boundarySmall, pintFontSizeSmall, Align.Center);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText("数量", "*", boundarySmall, pintFontSizeSmall, Align.Center);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText("每件", "*", boundarySmall, pintFontSizeSmall, Align.Center);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText("重量", "*", boundarySmall, pintFontSizeSmall, Align.Center);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText("吨数", "*", boundarySmall, pintFontSizeSmall, Align.Center);
            printer.PrintVerticalLineWidthPen();
            printer.NewRow();
            printer.PrintHorizontalLineWidthPen();

            // Each item row starts with NewRow below the previous rule and ends with its own rule,
            // so the rows stack inside one grid. Names fall back to a single space through
            // StringUtils.DefaultOfNull, which keeps each text cell non-empty.
            foreach (StockOutOrderItemPrintVo stockOutOrderItemPrintVo in stockOutOrderPrintVo.StockOutOrderItemList)
            {
                printer.NewRow();
                printer.PrintVerticalLineWidthPen();
                printer.PrintText(StringUtils.DefaultOfNull(stockOutOrderItemPrintVo.ProductName, " "), "*", boundarySmall, pintFontSizeSmall, Align.Center);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText(StringUtils.DefaultOfNull(stockOutOrderItemPrintVo.ProductFeatureName, " "), "*", boundarySmall, pintFontSizeSmall, Align.Center);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText(Convert.ToString(stockOutOrderItemPrintVo.Amount), "*", boundarySmall, pintFontSizeSmall, Align.Center);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText(Convert.ToString(stockOutOrderItemPrintVo.SingleVolume), "*", boundarySmall, pintFontSizeSmall, Align.Center);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText(Convert.ToString(stockOutOrderItemPrintVo.Volume), "*", boundarySmall, pintFontSizeSmall, Align.Center);
                printer.PrintVerticalLineWidthPen();
                // Tonnage is not read from the print object. It is derived from the printed Volume
                // with CalcUtils.Tonnage, independently of any tonnage the server stores.
                printer.PrintText(Convert.ToString(CalcUtils.Tonnage(stockOutOrderItemPrintVo.Volume)), "*", boundarySmall, pintFontSizeSmall, Align.Center);
                printer.PrintVerticalLineWidthPen();
                printer.NewRow();
                printer.PrintHorizontalLineWidthPen();
            }

            // The totals row appears only when a summary object is supplied; without one the table
            // ends after the last item row.
            StockOutOrderItemPrintSumVo stockOutOrderItemPrintSumVo = stockOutOrderPrintVo.StockOutOrderItemPrintSum;
            if (stockOutOrderItemPrintSumVo != null)
            {
                printer.NewRow();
                printer.PrintVerticalLineWidthPen();
                printer.PrintText("合计", "*", boundarySmall, pintFontSizeSmall, Align.Center);
                printer.PrintVerticalLineWidthPen();
                // The second column shows the item count with the 种 suffix; for example, a list of
                // three items prints 3种. The count comes from the item list, not from the summary
                // object.
                printer.PrintText(stockOutOrderPrintVo.StockOutOrderItemList.Count.ToString() + "种", "*", boundarySmall, pintFontSizeSmall, Align.Center);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText(Convert.ToString(stockOutOrderItemPrintSumVo.TotalAmount), "*", boundarySmall, pintFontSizeSmall, Align.Center);
                printer.PrintVerticalLineWidthPen();
                // The SingleVolume column is left as a single space in the totals row.
                printer.PrintText(" ", "*", boundarySmall, pintFontSizeSmall, Align.Center);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText(Convert.ToString(stockOutOrderItemPrintSumVo.TotalVolume), "*", boundarySmall, pintFontSizeSmall, Align.Center);
                printer.PrintVerticalLineWidthPen();
                // Total tonnage is derived from TotalVolume with the same CalcUtils.Tonnage call
                // the item rows use.
                printer.PrintText(Convert.ToString(CalcUtils.Tonnage(stockOutOrderItemPrintSumVo.TotalVolume)), "*", boundarySmall, pintFontSizeSmall, Align.Center);
                printer.PrintVerticalLineWidthPen();
                printer.NewRow();
                printer.PrintHorizontalLineWidthPen();
            }


            printer.NewRow();
            printer.PrintHorizontalBlank("30");
            printer.NewRow();

            Boundary contentBoundary2 = new Boundary(0, 4, 0, 4);

            // The company name row is printed if any of the three options is on, and each option
            // then adds its own row. The rows come out in the fixed order name, operator, address,
            // phone, whatever the order of the checks in this condition. With all three options
            // off, nothing from authUser is printed.
            if (purchaserConfigPrinterVo.SmallPrintContactChecked ||
                purchaserConfigPrinterVo.SmallPrintPhoneChecked ||
                purchaserConfigPrinterVo.SmallPrintAddressChecked)
            {
                // This block opens with a rule directly because the spacer above ended with
                // NewRow. The later blocks open with NewRow because the block before each of them
                // ended on a rule.
                printer.PrintHorizontalLineWidthPen();
                printer.NewRow();
                printer.PrintVerticalLineWidthPen();
                printer.PrintText("公司名称", titleLength, contentBoundary2, printFontSize, Align.Center);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText(authUser.CompanyName, "*", contentBoundary2, printFontSize, Align.Left);
                printer.PrintVerticalLineWidthPen();
                printer.NewRow();
                printer.PrintHorizontalLineWidthPen();
            }

            if (purchaserConfigPrinterVo.SmallPrintContactChecked)
            {
                printer.NewRow();
                printer.PrintVerticalLineWidthPen();
                // The contact option prints authUser.WorkerName under the operator label, not a
                // company contact name.
                printer.PrintText("操作人员", titleLength, contentBoundary2, printFontSize, Align.Center);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText(authUser.WorkerName, "*", contentBoundary2, printFontSize, Align.Left);
                printer.PrintVerticalLineWidthPen();
                printer.NewRow();
                printer.PrintHorizontalLineWidthPen();
            }

            if (purchaserConfigPrinterVo.SmallPrintAddressChecked)
            {
                printer.NewRow();
                printer.PrintVerticalLineWidthPen();
                printer.PrintText("公司地址", titleLength, contentBoundary2, printFontSize, Align.Center);
                printer.PrintVerticalLineWidthPen();
                // The address and phone rows are printed only under their own options, each
                // independently of the other.
                printer.PrintText(authUser.CompanyFullAddress, "*", contentBoundary2, printFontSize, Align.Left);
                printer.PrintVerticalLineWidthPen();
                printer.NewRow();
                printer.PrintHorizontalLineWidthPen();
            }

            if (purchaserConfigPrinterVo.SmallPrintPhoneChecked)
            {
                printer.NewRow();
                printer.PrintVerticalLineWidthPen();
                printer.PrintText("联系电话", titleLength, contentBoundary2, printFontSize, Align.Center);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText(authUser.CompanyContactPhone, "*", contentBoundary2, printFontSize, Align.Left);
                printer.PrintVerticalLineWidthPen();
                printer.NewRow();
                printer.PrintHorizontalLineWidthPen();
            }

			// Spacing before the closing line, which is printed centred at size 11 whatever the
			// company options are.
			printer.NewRow();
            printer.PrintHorizontalBlank("30");
            printer.NewRow();

            Boundary lastBoundary = new Boundary(0);
			printer.PrintText("示例仓储 WWW.SHOP.EXAMPLE", "*", lastBoundary, 11, Align.Center);
			printer.NewRow();

            
            // Only Start is guarded, and its exception message becomes the failure text.
            // Exceptions thrown by the drawing calls above are not caught here and propagate to
            // the caller.
            try
            {
                printer.Start();
            }
            catch (Exception e)
            {
                return BizVo.Failure(e.Message);
            }

            // Success means only that Start returned without throwing; nothing here checks the
            // outcome of the print job beyond that.
            return BizVo.Success();
        }
    }
}
