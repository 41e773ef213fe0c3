/*
 * Wraps the stock-in order endpoints of StockInOrderHttpService (list, summary, view, fetch, copy,
 * add, hang, back and delete) and turns each remote reply into a BizVo result; it also lays out a
 * printed stock-in receipt. Every remote call goes through the same four checks in order before
 * Data is read. A null response becomes failure code 1500, a non-200 HTTP status a generic server
 * error, a null body an invalid-data error, and a body Code other than 1000 a failure carrying the
 * server's Code and Mistake. Response objects are copied field by field into view objects, with
 * nullable numbers collapsed to their default. The class holds no state besides the injected HTTP
 * service; AddStockInOrder also passes the account id to GBiz.DataConfigService on success, and
 * PrintStockInOrder reads printer settings from GBiz.PurchaserConfigService and user details from
 * LocalSession.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using SeldaTro.Model.Remote.RBO;
using SeldaTro.Model.Remote.RDTO;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using SeldaTro.Utils;
using Valnetia.Framework.Stamp;
using Valnetia.SDK.Inject.Annotation;
using NLog;

namespace SeldaTro.Service
{
    /// <summary>
    /// Registered for injection; the injector must set StockInOrderHttpService before use, because
    /// every remote method reads it without a null check.
    /// </summary>
    [InjectService]
    public class StockInOrderService
    {
        /// <summary>
        /// Filled by the injection framework through this public setter; GetAllByPage through
        /// DeleteStockInOrder call it directly, so a missing injection shows up as a
        /// NullReferenceException on the first call.
        /// </summary>
        [InjectProperty]
        public StockInOrderHttpService StockInOrderHttpService { get; set; }

        /// <summary>
        /// 带分页的查询
        /// </summary>
        public BizVo<List<StockInOrderDescVo>> GetAllByPage(string sTime, string eTime, string keyword,
            int status,
            List<string> stockIdList, List<string> customerIdList, List<string> productIdList,
            List<string> featureIdList,
            int pageIndex=1,int pageSize=30)
        {
            // Filters are copied into the scan request unchanged: null lists and blank strings go
            // out as they are, so how they filter is decided by the server. customerIdList lands
            // in CustomIdList. With the default arguments the request asks for page 1 with 30
            // orders.
            var req = new StockInOrderScanReqRO()
            {
                StartTime = sTime,
                EndTime = eTime,
                Keyword = keyword,
                Status = status,
                StockIdList = stockIdList,
                CustomIdList = customerIdList,
                ProductIdList = productIdList,
                FeatureIdList = featureIdList,
                PageIndex = pageIndex,
                PageSize = pageSize
            };

            // The response object is returned directly and is checked below before anything is
            // read from it.
            var remoteResponse = StockInOrderHttpService.List(req);
            // A null response is reported as a connectivity problem with the fixed code 1500, kept
            // apart from the server-side failures below, which pass no code of their own.
            if (remoteResponse == null)
            {
                return BizVo.Failure<List<StockInOrderDescVo>>(1500, "您的网络状态异常，请检查后重试！");
            }
            // Only HTTP 200 counts as transport success; any other status, including other 2xx
            // codes, ends here before the body is inspected.
            if (remoteResponse.StatusCode != 200)
            {
                return BizVo.Failure<List<StockInOrderDescVo>>("服务器发生错了");
            }
            // Body is the decoded envelope; a null body after a 200 is reported as invalid data,
            // separately from the server's own error codes.
            var httpRemote = remoteResponse.Body;
            if (httpRemote == null)
            {
                return BizVo.Failure<List<StockInOrderDescVo>>("服务器发生错了,原因：无效数据");
            }
            // 1000 is the success code in the envelope; for any other code the server's Code and
            // Mistake are forwarded unchanged, so the caller shows the server's message.
            if (httpRemote.Code != 1000)
            {
                return BizVo.Failure<List<StockInOrderDescVo>>(httpRemote.Code, httpRemote.Mistake);
            }
            var orderRespRos = httpRemote.Data;

            // Flattens orders into one row per item, with each row repeating the order's header
            // fields next to that item's fields. For example, two orders where the first has three
            // items and the second has none yield three rows, all carrying the first order's Id
            // and Sn. An order whose item list is null or empty produces no row, so the row count
            // can differ from the page size.
            var list = new List<StockInOrderDescVo>();
            foreach (var orderRespRo in orderRespRos)
            {
                List<StockInOrderItemRespRO> stockOrderItems = orderRespRo.StockOrderItemList;
                if (stockOrderItems != null && stockOrderItems.Count > 0)
                {
                    foreach (StockInOrderItemRespRO itemRespRO in stockOrderItems)
                    {
                        var loOrderVo = new StockInOrderDescVo();
                        loOrderVo.Id = orderRespRo.Id;
                        loOrderVo.StockId = orderRespRo.StockId;
                        loOrderVo.StockName = orderRespRo.StockName;
                        loOrderVo.StockCustomerId = orderRespRo.StockCustomerId;
                        loOrderVo.StockCustomerName = orderRespRo.StockCustomerName;
                        // A null Status or Source becomes its type default (zero for numeric
                        // types), so in the row a missing value looks the same as a real zero.
                        loOrderVo.Status = orderRespRo.Status.GetValueOrDefault();
                        loOrderVo.OrderTime = orderRespRo.OrderTime;
                        loOrderVo.Sn = orderRespRo.Sn;
                        // ItemId is what tells rows of the same order apart, since Id holds the
                        // order id and repeats across them.
                        loOrderVo.ItemId = itemRespRO.Id;
                        loOrderVo.Source = orderRespRo.Source.GetValueOrDefault();
                        loOrderVo.ProductId = itemRespRO.ProductId;
                        loOrderVo.ProductName = itemRespRO.ProductName;
                        loOrderVo.ProductFeatureId = itemRespRO.ProductFeatureId;
                        loOrderVo.ProductFeatureName = itemRespRO.ProductFeatureName;
                        // Item quantities go from nullable to plain values. Tonnage here is the
                        // server's value, whereas PrintStockInOrder computes tonnage from Volume.
                        loOrderVo.Amount = itemRespRO.Amount.GetValueOrDefault();
                        loOrderVo.SingleVolume = itemRespRO.SingleVolume.GetValueOrDefault();
                        loOrderVo.Volume = itemRespRO.Volume.GetValueOrDefault();
                        loOrderVo.Tonnage = itemRespRO.Tonnage.GetValueOrDefault();
                        list.Add(loOrderVo);
                    }
                }
            }
            // An empty list is still returned as success, so a page with no matching items is not
            // an error.
            return BizVo.Success(list);
        }

        /// <summary>
        /// 入库单查询统计
        /// </summary>
        public BizVo<StockInOrderDescSummaryVo> GetAllSummary(string sTime, string eTime, string keyword,int status, 
            List<string> stockIdList, List<string> customerIdList, List<string> productIdList,
            List<string> featureIdList)
        {
            // Same filters as GetAllByPage, but PageIndex and PageSize are left unset, so the
            // summary request carries no paging values of its own.
            var req = new StockInOrderScanReqRO()
            {
                StartTime = sTime,
                EndTime = eTime,
                Keyword = keyword,
                Status = status,
                StockIdList = stockIdList,
                CustomIdList = customerIdList,
                ProductIdList = productIdList,
                FeatureIdList = featureIdList,
            };

            // The four-step check matches GetAllByPage; only the endpoint and the payload type
            // differ.
            var remoteResponse = StockInOrderHttpService.ListSummary(req);
            if (remoteResponse == null)
            {
                return BizVo.Failure<StockInOrderDescSummaryVo>(1500, "您的网络状态异常，请检查后重试！");
            }
            if (remoteResponse.StatusCode != 200)
            {
                return BizVo.Failure<StockInOrderDescSummaryVo>("服务器发生错了");
            }
            var httpRemote = remoteResponse.Body;
            if (httpRemote == null)
            {
                return BizVo.Failure<StockInOrderDescSummaryVo>("服务器发生错了,原因：无效数据");
            }
            if (httpRemote.Code != 1000)
            {
                return BizVo.Failure<StockInOrderDescSummaryVo>(httpRemote.Code, httpRemote.Mistake);
            }
            var summaryRespRo = httpRemote.Data;

            // Any total the server omits becomes zero. The response's TotalInTonnage is stored in
            // the property named TotalInTunnage.
            return BizVo.Success(new StockInOrderDescSummaryVo()
            {
                TotalOrderNumber = summaryRespRo.TotalOrderNumber.GetValueOrDefault(),
                TotalProductNumber = summaryRespRo.TotalProductNumber.GetValueOrDefault(),
                TotalCustomerNumber = summaryRespRo.TotalCustomerNumber.GetValueOrDefault(),
                TotalFeatureNumber = summaryRespRo.TotalFeatureNumber.GetValueOrDefault(),
                TotalInAmount = summaryRespRo.TotalInAmount.GetValueOrDefault(),
                TotalStockNumber = summaryRespRo.TotalStockNumber.GetValueOrDefault(),
                TotalInVolume = summaryRespRo.TotalInVolume.GetValueOrDefault(),
                TotalInTunnage = summaryRespRo.TotalInTonnage.GetValueOrDefault(),
            });
        }
        /// <summary>
        /// 查询入库单
        /// </summary>
        public BizVo<StockInOrderVo> GetStockInOrder(string id)
        {
            // Reads one order by id; the id is passed to View without local validation.
            var remoteResponse = StockInOrderHttpService.View(id);
            if (remoteResponse==null)
            {
                return BizVo.Failure<StockInOrderVo>(1500, "您的网络状态异常，请检查后重试！");
            }
            if (remoteResponse.StatusCode != 200)
            {
                return BizVo.Failure<StockInOrderVo>("服务器发生错了");
            }
            var httpRemote = remoteResponse.Body;
            if (httpRemote == null)
            {
                return BizVo.Failure<StockInOrderVo>("服务器发生错了,原因：无效数据");
            }
            if (httpRemote.Code!=1000)
            {
                return BizVo.Failure<StockInOrderVo>(httpRemote.Code, httpRemote.Mistake);
            }
            var stockOrder = httpRemote.Data;
            // Header fields are copied one by one, including StockCustomerPhone, which
            // FetchStockInOrder and CopyStockInOrder do not copy.
            StockInOrderVo stockInOrderVo = new StockInOrderVo();
            stockInOrderVo.Id = stockOrder.Id;
            stockInOrderVo.Sn = stockOrder.Sn;
            stockInOrderVo.StockId = stockOrder.StockId;
            stockInOrderVo.StockName = stockOrder.StockName;
            stockInOrderVo.StockCustomerId = stockOrder.StockCustomerId;
            stockInOrderVo.StockCustomerName = stockOrder.StockCustomerName;
            stockInOrderVo.StockCustomerPhone = stockOrder.StockCustomerPhone;
            stockInOrderVo.OrderTime = stockOrder.OrderTime;
            stockInOrderVo.AccountId = stockOrder.AccountId;
            stockInOrderVo.AccountName = stockOrder.AccountName;
            stockInOrderVo.Source = stockOrder.Source.GetValueOrDefault();
            stockInOrderVo.Status = stockOrder.Status.GetValueOrDefault();
            stockInOrderVo.Remark = stockOrder.Remark;
            stockInOrderVo.OtherPrice = stockOrder.OtherPrice;
            stockInOrderVo.WorkerId = stockOrder.WorkerId;
            stockInOrderVo.WorkerName = stockOrder.WorkerName;
            stockInOrderVo.AddTime = stockOrder.AddTime;
            stockInOrderVo.LastUpdateTime = stockOrder.LastUpdateTime;

            //设置详情
            List<StockInOrderItemRespRO> stockOrderItemList = stockOrder.StockOrderItemList;
            // Items are converted in the order the server sent them. Sequence is taken from the
            // server rather than renumbered, with null becoming zero.
            List<StockInOrderItemVo> stockOrderItemVos = new List<StockInOrderItemVo>();
            foreach (var item in stockOrderItemList)
            {
                StockInOrderItemVo stockOrderItemVo = new StockInOrderItemVo();
                stockOrderItemVo.Id = item.Id;
                stockOrderItemVo.Sequence = item.Sequence.GetValueOrDefault();
                stockOrderItemVo.ProductId = item.ProductId;
                stockOrderItemVo.ProductName = item.ProductName;
                stockOrderItemVo.ProductFeatureId = item.ProductFeatureId;
                stockOrderItemVo.ProductFeatureName = item.ProductFeatureName;
                // OrderId and OrderSn come from each item as sent, not from the parent order's Id
                // and Sn.
                stockOrderItemVo.OrderId = item.OrderId;
                stockOrderItemVo.OrderSn = item.OrderSn;
                stockOrderItemVo.Amount = item.Amount.GetValueOrDefault();
                stockOrderItemVo.SingleVolume = item.SingleVolume.GetValueOrDefault();
                stockOrderItemVo.Volume = item.Volume.GetValueOrDefault();
                stockOrderItemVo.AddTime = item.AddTime;
                stockOrderItemVo.LastUpdateTime = item.LastUpdateTime;
                stockOrderItemVos.Add(stockOrderItemVo);
            }
            stockInOrderVo.StockInOrderItemList = stockOrderItemVos;
           
            // The returned object holds freshly built item view objects, not the response items
            // themselves.
            return BizVo.Success(stockInOrderVo);
        }
        /// <summary>
        /// 弹框订单数据
        /// </summary>
        public BizVo<StockInOrderVo> FetchStockInOrder(string id)
        {
            // Same steps as GetStockInOrder but calls the Fetch endpoint; the result has the same
            // shape except that StockCustomerPhone is not copied.
            var remoteResponse = StockInOrderHttpService.Fetch(id);
            if (remoteResponse==null)
            {
                return BizVo.Failure<StockInOrderVo>(1500, "您的网络状态异常，请检查后重试！");
            }
            if (remoteResponse.StatusCode != 200)
            {
                return BizVo.Failure<StockInOrderVo>("服务器发生错了");
            }
            var httpRemote = remoteResponse.Body;
            if (httpRemote == null)
            {
                return BizVo.Failure<StockInOrderVo>("服务器发生错了,原因：无效数据");
            }
            if (httpRemote.Code!=1000)
            {
                return BizVo.Failure<StockInOrderVo>(httpRemote.Code, httpRemote.Mistake);
            }
            var stockOrder = httpRemote.Data;
            StockInOrderVo stockInOrderVo = new StockInOrderVo();
            stockInOrderVo.Id = stockOrder.Id;
            stockInOrderVo.Sn = stockOrder.Sn;
            stockInOrderVo.StockId = stockOrder.StockId;
            stockInOrderVo.StockName = stockOrder.StockName;
            stockInOrderVo.StockCustomerId = stockOrder.StockCustomerId;
            stockInOrderVo.StockCustomerName = stockOrder.StockCustomerName;
            stockInOrderVo.OrderTime = stockOrder.OrderTime;
            stockInOrderVo.AccountId = stockOrder.AccountId;
            stockInOrderVo.AccountName = stockOrder.AccountName;
            stockInOrderVo.Source = stockOrder.Source.GetValueOrDefault();
            stockInOrderVo.Status = stockOrder.Status.GetValueOrDefault();
            stockInOrderVo.Remark = stockOrder.Remark;
            stockInOrderVo.OtherPrice = stockOrder.OtherPrice;
            stockInOrderVo.WorkerId = stockOrder.WorkerId;
            stockInOrderVo.WorkerName = stockOrder.WorkerName;
            stockInOrderVo.AddTime = stockOrder.AddTime;
            stockInOrderVo.LastUpdateTime = stockOrder.LastUpdateTime;

            //设置详情
            List<StockInOrderItemRespRO> stockOrderItemList = stockOrder.StockOrderItemList;
            // This item mapping block also appears in GetStockInOrder and CopyStockInOrder, so a
            // change to an item field has to be made in all three places.
            List<StockInOrderItemVo> stockOrderItemVos=new List<StockInOrderItemVo>();
            foreach (var item in stockOrderItemList)
            {
                StockInOrderItemVo stockOrderItemVo=new StockInOrderItemVo();
                stockOrderItemVo.Id = item.Id;
                stockOrderItemVo.Sequence = item.Sequence.GetValueOrDefault();
                stockOrderItemVo.ProductId = item.ProductId;
                stockOrderItemVo.ProductName = item.ProductName;
                stockOrderItemVo.ProductFeatureId = item.ProductFeatureId;
                stockOrderItemVo.ProductFeatureName = item.ProductFeatureName;
                stockOrderItemVo.OrderId = item.OrderId;
                stockOrderItemVo.OrderSn = item.OrderSn;
                stockOrderItemVo.Amount = item.Amount.GetValueOrDefault();
                stockOrderItemVo.SingleVolume = item.SingleVolume.GetValueOrDefault();
                stockOrderItemVo.Volume = item.Volume.GetValueOrDefault();
                stockOrderItemVo.AddTime = item.AddTime;
                stockOrderItemVo.LastUpdateTime = item.LastUpdateTime;
                stockOrderItemVos.Add(stockOrderItemVo);
            }
            stockInOrderVo.StockInOrderItemList = stockOrderItemVos;

            return BizVo.Success(stockInOrderVo);
        }

        /// <summary>
        /// Sends id to the Copy endpoint and maps the reply just as FetchStockInOrder does. The Id
        /// and Sn in the result are whatever the server returned, not necessarily the id passed in.
        /// </summary>
        public BizVo<StockInOrderVo> CopyStockInOrder(string id)
        {
            var remoteResponse = StockInOrderHttpService.Copy(id);
            if (remoteResponse == null)
            {
                return BizVo.Failure<StockInOrderVo>(1500, "您的网络状态异常，请检查后重试！");
            }
            if (remoteResponse.StatusCode != 200)
            {
                return BizVo.Failure<StockInOrderVo>("服务器发生错了");
            }
            var httpRemote = remoteResponse.Body;
            if (httpRemote == null)
            {
                return BizVo.Failure<StockInOrderVo>("服务器发生错了,原因：无效数据");
            }
            if (httpRemote.Code != 1000)
            {
                return BizVo.Failure<StockInOrderVo>(httpRemote.Code, httpRemote.Mistake);
            }
            // Header mapping matches FetchStockInOrder, StockCustomerPhone excluded.
            var stockOrder = httpRemote.Data;
            StockInOrderVo stockInOrderVo = new StockInOrderVo();
            stockInOrderVo.Id = stockOrder.Id;
            stockInOrderVo.Sn = stockOrder.Sn;
            stockInOrderVo.StockId = stockOrder.StockId;
            stockInOrderVo.StockName = stockOrder.StockName;
            stockInOrderVo.StockCustomerId = stockOrder.StockCustomerId;
            stockInOrderVo.StockCustomerName = stockOrder.StockCustomerName;
            stockInOrderVo.OrderTime = stockOrder.OrderTime;
            stockInOrderVo.AccountId = stockOrder.AccountId;
            stockInOrderVo.AccountName = stockOrder.AccountName;
            stockInOrderVo.Source = stockOrder.Source.GetValueOrDefault();
            stockInOrderVo.Status = stockOrder.Status.GetValueOrDefault();
            stockInOrderVo.Remark = stockOrder.Remark;
            stockInOrderVo.OtherPrice = stockOrder.OtherPrice;
            stockInOrderVo.WorkerId = stockOrder.WorkerId;
            stockInOrderVo.WorkerName = stockOrder.WorkerName;
            stockInOrderVo.AddTime = stockOrder.AddTime;
            stockInOrderVo.LastUpdateTime = stockOrder.LastUpdateTime;

            //设置详情
            List<StockInOrderItemRespRO> stockOrderItemList = stockOrder.StockOrderItemList;
            List<StockInOrderItemVo> stockOrderItemVos = new List<StockInOrderItemVo>();
            foreach (var item in stockOrderItemList)
            {
                StockInOrderItemVo stockOrderItemVo = new StockInOrderItemVo();
                stockOrderItemVo.Id = item.Id;
                stockOrderItemVo.Sequence = item.Sequence.GetValueOrDefault();
                stockOrderItemVo.ProductId = item.ProductId;
                stockOrderItemVo.ProductName = item.ProductName;
                stockOrderItemVo.ProductFeatureId = item.ProductFeatureId;
                stockOrderItemVo.ProductFeatureName = item.ProductFeatureName;
                stockOrderItemVo.OrderId = item.OrderId;
                stockOrderItemVo.OrderSn = item.OrderSn;
                stockOrderItemVo.Amount = item.Amount.GetValueOrDefault();
                stockOrderItemVo.SingleVolume = item.SingleVolume.GetValueOrDefault();
                stockOrderItemVo.Volume = item.Volume.GetValueOrDefault();
                stockOrderItemVo.AddTime = item.AddTime;
                stockOrderItemVo.LastUpdateTime = item.LastUpdateTime;
                stockOrderItemVos.Add(stockOrderItemVo);
            }
            stockInOrderVo.StockInOrderItemList = stockOrderItemVos;

            return BizVo.Success(stockInOrderVo);
        }

        /// <summary>
        /// Submits a new order. Header fields and items are copied into StockInOrderAddReqRO, the
        /// server call is made, and on success the account id is recorded and the server's Data
        /// string is returned. The view object's Id is sent as HangId, so an order rebuilt from an
        /// earlier hang carries that id along; a null Id is sent unchanged.
        /// </summary>
        public BizVo<string> AddStockInOrder(StockInOrderVo stockInOrderVo)
        {
            var reqRo = new StockInOrderAddReqRO();
            reqRo.HangId = stockInOrderVo.Id;
            reqRo.StockId = stockInOrderVo.StockId;
            reqRo.StockCustomerId = stockInOrderVo.StockCustomerId;
            reqRo.AccountId = stockInOrderVo.AccountId;
            reqRo.OrderTime = stockInOrderVo.OrderTime;
            reqRo.Remark = stockInOrderVo.Remark;
            reqRo.OtherPrice = stockInOrderVo.OtherPrice;

            List<StockInOrderItemVo> stockOrderItems = stockInOrderVo.StockInOrderItemList;

            List<StockInOrderItemAddReqRO> stockInOrderItemList=new List<StockInOrderItemAddReqRO>();

            // This check runs before any network call, so a null or empty item list fails locally
            // and no request is sent.
            if (stockOrderItems == null || stockOrderItems.Count == 0)
            {
                return BizVo.Failure<string>("入库商品不能为空");
            }

            foreach (var stockInOrderItemVo in stockOrderItems)
            {
                // Only ProductId, ProductFeatureId, Amount and SingleVolume are sent for each
                // item; Volume, names and Sequence in the view object are not sent.
                var stockInOrderItemAddReqRo = new StockInOrderItemAddReqRO();
                stockInOrderItemAddReqRo.ProductId = stockInOrderItemVo.ProductId;
                stockInOrderItemAddReqRo.ProductFeatureId = stockInOrderItemVo.ProductFeatureId;
                stockInOrderItemAddReqRo.Amount = stockInOrderItemVo.Amount;
                stockInOrderItemAddReqRo.SingleVolume = stockInOrderItemVo.SingleVolume;
                stockInOrderItemList.Add(stockInOrderItemAddReqRo);
            }
            reqRo.StockOrderItemList = stockInOrderItemList;
            var remoteResponse = StockInOrderHttpService.Add(reqRo);

            // Any early return in this chain skips the GBiz.DataConfigService update below, so the
            // recorded account changes only for orders the server accepted with code 1000. The
            // AccountId is passed there even if it is null.
            if (remoteResponse == null)
            {
                return BizVo.Failure<string>(1500, "您的网络状态异常，请检查后重试！");
            }
            if (remoteResponse.StatusCode != 200)
            {
                return BizVo.Failure<string>("服务器发生错了");
            }
            var httpRemote = remoteResponse.Body;
            if (httpRemote == null)
            {
                return BizVo.Failure<string>("服务器发生错了,原因：无效数据");
            } if (httpRemote.Code != 1000)
            {
                return BizVo.Failure<string>(httpRemote.Code, httpRemote.Mistake);
            }

            //记录流水账最后账户
            GBiz.DataConfigService.SetStockInLastAccountId(stockInOrderVo.AccountId);
            return BizVo.Success(httpRemote.Data);
        }

        /// <summary>
        /// 挂单 新增挂单
        /// </summary>
        public BizVo<string> HangStockInOrder(StockInOrderVo stockInOrderVo)
        {
            // Builds the same request shape as AddStockInOrder, HangId included, but sends it to
            // the Hang endpoint and records no account afterwards.
            var reqRo = new StockInOrderAddReqRO();
            reqRo.HangId = stockInOrderVo.Id;
            reqRo.StockId = stockInOrderVo.StockId;
            reqRo.StockCustomerId = stockInOrderVo.StockCustomerId;
            reqRo.AccountId = stockInOrderVo.AccountId;
            reqRo.OrderTime = stockInOrderVo.OrderTime;
            reqRo.Remark = stockInOrderVo.Remark;
            reqRo.OtherPrice = stockInOrderVo.OtherPrice;

            List<StockInOrderItemVo> stockOrderItems = stockInOrderVo.StockInOrderItemList;

            List<StockInOrderItemAddReqRO> stockInOrderItemList = new List<StockInOrderItemAddReqRO>();

            // Item fields are reduced to the same four values that AddStockInOrder sends.
            foreach (var stockInOrderItemVo in stockOrderItems)
            {
                var stockInOrderItemAddReqRo = new StockInOrderItemAddReqRO();
                stockInOrderItemAddReqRo.ProductId = stockInOrderItemVo.ProductId;
                stockInOrderItemAddReqRo.ProductFeatureId = stockInOrderItemVo.ProductFeatureId;
                stockInOrderItemAddReqRo.Amount = stockInOrderItemVo.Amount;
                stockInOrderItemAddReqRo.SingleVolume = stockInOrderItemVo.SingleVolume;
                stockInOrderItemList.Add(stockInOrderItemAddReqRo);
            }
            reqRo.StockOrderItemList = stockInOrderItemList;
            // On success the server's Data string is returned as the result.
            var remoteResponse = StockInOrderHttpService.Hang(reqRo);

            if (remoteResponse == null)
            {
                return BizVo.Failure<string>(1500, "您的网络状态异常，请检查后重试！");
            }
            if (remoteResponse.StatusCode != 200)
            {
                return BizVo.Failure<string>("服务器发生错了");
            }
            var httpRemote = remoteResponse.Body;
            if (httpRemote == null)
            {
                return BizVo.Failure<string>("服务器发生错了,原因：无效数据");
            } if (httpRemote.Code != 1000)
            {
                return BizVo.Failure<string>(httpRemote.Code, httpRemote.Mistake);
            }
            return BizVo.Success(httpRemote.Data);
        }

        public BizVo CancelStockInOrder(string id)
        {
            // Only the order id is set on the Back request; the result carries no data, just
            // success or a failure from the usual four-step check.
            var req = new StockInOrderBackReqRO();
            
            req.Id = id;
            
            var remoteResponse = StockInOrderHttpService.Back(req);
            if (remoteResponse == null)
            {
                return BizVo.Failure(1500, "您的网络状态异常，请检查后重试！");
            }
            if (remoteResponse.StatusCode != 200)
            {
                return BizVo.Failure("服务器发生错了");
            }
            var httpRemote = remoteResponse.Body;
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

        public BizVo DeleteStockInOrder(string id)
        {
            // The request goes out with Deleted set to 1 and an empty, non-null item list, so the
            // delete carries no item-level instructions.
            var req = new StockInOrderDelReqRO();
            req.Id = id;
            req.Deleted = 1;
            req.StockOrderItemList = new List<StockInOrderItemDelReqRO>();
            // Failure handling matches CancelStockInOrder.
            var remoteResponse = StockInOrderHttpService.Del(req);
            if (remoteResponse == null)
            {
                return BizVo.Failure(1500, "您的网络状态异常，请检查后重试！");
            }
            if (remoteResponse.StatusCode != 200)
            {
                return BizVo.Failure("服务器发生错了");
            }
            var httpRemote = remoteResponse.Body;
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
        //打印
        public BizVo PrintStockInOrder(StockInOrderPrintVo stockInOrderPrintVo)
        {
            // Drives a row-by-row printer. The printer settings are read and checked first. Then
            // the title, an order-info table, an item table with an optional total row, an
            // optional company block and a footer are queued. Only printer.Start at the end sends
            // the job. If reading the settings fails, the GBiz result's own Code and Mistake are
            // returned.
            var printerConfig = GBiz.PurchaserConfigService.GetPrinter();
            if (!printerConfig.Flag)
            {
                return BizVo.Failure(printerConfig.Code, printerConfig.Mistake);
            }
            var purchaserConfigPrinterVo = printerConfig.Data;
            // Both the printer name and the driver type must be non-blank; if either is missing, a
            // message is returned before any printer object is created.
            if (string.IsNullOrWhiteSpace(purchaserConfigPrinterVo.SmallPrinterName))
            {
                return BizVo.Failure("请在“设置”-“打印设置”中选择打印机。");
            }
            if (string.IsNullOrWhiteSpace(purchaserConfigPrinterVo.PrinterDriver))
            {
                return BizVo.Failure("还未设置打印机类型，请设置打印机类型");
            }
            var printerName = purchaserConfigPrinterVo.SmallPrinterName;
            var printDriver = purchaserConfigPrinterVo.PrinterDriver;
            var pageType = purchaserConfigPrinterVo.SmallPageType;
            var leftMargin = purchaserConfigPrinterVo.SmallLeftMargin.GetValueOrDefault();
            var topMargin = purchaserConfigPrinterVo.SmallLeftMargin.GetValueOrDefault();
            // SmallPageType is cast straight to PaperWidth with no range check. Null margins
            // become zero through GetValueOrDefault.
            var printer = PrinterFactory.GetPrinter(printerName, leftMargin, topMargin, (PaperWidth)pageType);
            // Solid pen for all borders; automatic row-width refresh is switched off before any
            // content is added.
            printer.DefaultPen.DashStyle = DashStyle.Solid;
            printer.IsAutoRefreshRowWidth = false;
            // Only the driver value "SmallPrinter" uses the configured copy count; any other
            // driver prints one copy. For example, with SmallPrinterCount 3 the SmallPrinter
            // driver gets PageCount 3, and the value is narrowed to short.
            if (printDriver == "SmallPrinter")
            {
                printer.PageCount = (short)purchaserConfigPrinterVo.SmallPrinterCount;
            }
            else
            {
                printer.PageCount = 1;
            }
            // Session user details are read once here and used only by the company block near the
            // end.
            var authUserLite = LocalSession.AuthUser;
            // Label cells pass fontS as their second argument, while value cells pass "*".
            // fontSize 11 applies to both columns of the info and company tables.
            const string fontS = "96";
            const int fontSize = 11; //字体大小
            var textBoundary = new Boundary(0.0f);
            // The title uses size 14, larger than the body text.
            printer.PrintText("入库单", "*", textBoundary, 14, Align.Center);
            printer.NewRow();
            printer.PrintHorizontalBlank("30");
            printer.NewRow();
            //订单信息
            var boundaryInfo = new Boundary(0f, 4f, 0f, 4f);
            // Every info row follows one pattern: horizontal rule and NewRow, then vertical line,
            // label, vertical line, value, vertical line and NewRow. Leaving out a NewRow or a
            // vertical line shifts every cell after it, so a new row should copy the full
            // sequence.
            printer.PrintHorizontalLineWidthPen();
            printer.NewRow();
            printer.PrintVerticalLineWidthPen();
            printer.PrintText("客户姓名", fontS, boundaryInfo, fontSize, Align.Center);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText(CommonUtils.DefaultIfBlank(stockInOrderPrintVo.StockCustomerName, ""), "*", boundaryInfo, fontSize, Align.Left);
            printer.PrintVerticalLineWidthPen();
            printer.NewRow();
            printer.PrintHorizontalLineWidthPen();
            printer.NewRow();
            printer.PrintVerticalLineWidthPen();
            printer.PrintText("客户电话", fontS, boundaryInfo, fontSize, Align.Center);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText(CommonUtils.DefaultIfBlank(stockInOrderPrintVo.StockCustomerPhone, ""), "*", boundaryInfo, fontSize, Align.Left);
            printer.PrintVerticalLineWidthPen();
            printer.NewRow();
            printer.PrintHorizontalLineWidthPen();
            printer.NewRow();
            printer.PrintVerticalLineWidthPen();
            printer.PrintText("仓库名称", fontS, boundaryInfo, fontSize, Align.Center);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText(CommonUtils.DefaultIfBlank(stockInOrderPrintVo.StockName, ""), "*", boundaryInfo, fontSize, Align.Left);
            printer.PrintVerticalLineWidthPen();
            printer.NewRow();
            printer.PrintHorizontalLineWidthPen();
            printer.NewRow();
            printer.PrintVerticalLineWidthPen();
            printer.PrintText("订单编号", fontS, boundaryInfo, fontSize, Align.Center);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText(CommonUtils.DefaultIfBlank(stockInOrderPrintVo.Sn, ""), "*", boundaryInfo, fontSize, Align.Left);
            printer.PrintVerticalLineWidthPen();
            printer.NewRow();
            printer.PrintHorizontalLineWidthPen();
            printer.NewRow();
            printer.PrintVerticalLineWidthPen();
            printer.PrintText("入库时间", fontS, boundaryInfo, fontSize, Align.Center);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText(CommonUtils.DefaultIfBlank(stockInOrderPrintVo.OrderTime, ""), "*", boundaryInfo, fontSize, Align.Left);
            printer.PrintVerticalLineWidthPen();
            printer.NewRow();
            printer.PrintHorizontalLineWidthPen();
            printer.NewRow();
            printer.PrintVerticalLineWidthPen();
            printer.PrintText("其他费用", fontS, boundaryInfo, fontSize, Align.Center);
            printer.PrintVerticalLineWidthPen();
            // Convert.ToString renders a null value as an empty string, so a missing price prints
            // as a blank cell rather than failing.
            printer.PrintText(Convert.ToString(stockInOrderPrintVo.OtherPrice), "*", boundaryInfo, fontSize, Align.Left);
            printer.PrintVerticalLineWidthPen();
            printer.NewRow();
            printer.PrintHorizontalLineWidthPen();
            printer.NewRow();

            printer.PrintHorizontalBlank("30");
            printer.NewRow();

            // Six-column item table. The header and every data row use the same boundary and font
            // size, and each row opens and closes with a vertical line.
            var boundaryProduct = new Boundary(0f, 4f, 0f, 4f);
            int fontSizeProduct = fontSize;
            printer.PrintHorizontalLineWidthPen();
            printer.NewRow();
            printer.PrintVerticalLineWidthPen();
            printer.PrintText("商品", "*", boundaryProduct, fontSizeProduct, Align.Center);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText("规格", "*", boundaryProduct, fontSizeProduct, Align.Center);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText("数量", "*", boundaryProduct, fontSizeProduct, Align.Center);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText("每件", "*", boundaryProduct, fontSizeProduct, Align.Center);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText("重量", "*", boundaryProduct, fontSizeProduct, Align.Center);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText("吨数", "*", boundaryProduct, fontSizeProduct, Align.Center);
            printer.PrintVerticalLineWidthPen();
            printer.NewRow();
            // No NewRow follows the header's closing rule; each item row starts with its own
            // NewRow, which keeps exactly one row break between consecutive rules.
            printer.PrintHorizontalLineWidthPen();
            //循环入库单详情
            foreach (StockInOrderItemPrintVo stockInOrderItemVo in stockInOrderPrintVo.StockInOrderItemList)
            {
                printer.NewRow();
                printer.PrintVerticalLineWidthPen();
                // DefaultOfNull falls back to a single space, so an item with no name or feature
                // still produces a cell.
                printer.PrintText(StringUtils.DefaultOfNull(stockInOrderItemVo.ProductName, " "), "*", boundaryProduct, fontSizeProduct, Align.Center);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText(StringUtils.DefaultOfNull(stockInOrderItemVo.ProductFeatureName, " "), "*", boundaryProduct, fontSizeProduct, Align.Center);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText(Convert.ToString(stockInOrderItemVo.Amount), "*", boundaryProduct, fontSizeProduct, Align.Center);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText(Convert.ToString(stockInOrderItemVo.SingleVolume), "*", boundaryProduct, fontSizeProduct, Align.Center);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText(Convert.ToString(stockInOrderItemVo.Volume), "*", boundaryProduct, fontSizeProduct, Align.Center);
                printer.PrintVerticalLineWidthPen();
                // The tonnage column is computed by CalcUtils.Tonnage from the same Volume printed
                // in the previous column.
                printer.PrintText(Convert.ToString(CalcUtils.Tonnage(stockInOrderItemVo.Volume)), "*", boundaryProduct, fontSizeProduct, Align.Center);
                printer.PrintVerticalLineWidthPen();
                printer.NewRow();
                printer.PrintHorizontalLineWidthPen();
            }
            // The total row is printed only when the caller supplies a sum object. Its item count
            // comes from the item list itself, while the amount and volume come from the sum
            // object.
            StockInOrderItemPrintSumVo stockInOrderItemPrintSumVo = stockInOrderPrintVo.StockInOrderItemPrintSum;
            //合计
            if (stockInOrderItemPrintSumVo != null)
            {
                printer.NewRow();
                printer.PrintVerticalLineWidthPen();
                printer.PrintText("合计", "*", boundaryProduct, fontSizeProduct, Align.Center);
                printer.PrintVerticalLineWidthPen();
                // The second column shows the number of item rows followed by 种; three items print
                // as 3种. The per-piece column is printed blank.
                printer.PrintText(stockInOrderPrintVo.StockInOrderItemList.Count.ToString()+"种", "*", boundaryProduct, fontSizeProduct, Align.Center);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText(Convert.ToString(stockInOrderItemPrintSumVo.TotalAmount), "*", boundaryProduct, fontSizeProduct, Align.Center);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText(" ", "*", boundaryProduct, fontSizeProduct, Align.Center);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText(Convert.ToString(stockInOrderItemPrintSumVo.TotalVolume), "*", boundaryProduct, fontSizeProduct, Align.Center);
                printer.PrintVerticalLineWidthPen();
                // Total tonnage is computed from TotalVolume, not added up from the per-item
                // tonnage cells.
                printer.PrintText(Convert.ToString(CalcUtils.Tonnage(stockInOrderItemPrintSumVo.TotalVolume)), "*", boundaryProduct, fontSizeProduct, Align.Center);
                printer.PrintVerticalLineWidthPen();
                printer.NewRow();
                printer.PrintHorizontalLineWidthPen();
            }
            printer.NewRow();
            printer.PrintHorizontalBlank("30");
            printer.NewRow();
            var boundaryAddress = new Boundary(0f, 4f, 0f, 4f);
            // The company name row appears when at least one of the contact, phone or address
            // flags is set. The optional rows then follow in the fixed order operator, address,
            // phone, whatever the order of the flags. For example, with only the phone flag set
            // the block is the company name row followed by the phone row.
            if (purchaserConfigPrinterVo.SmallPrintContactChecked || purchaserConfigPrinterVo.SmallPrintPhoneChecked
                || purchaserConfigPrinterVo.SmallPrintAddressChecked)
            {
                printer.PrintHorizontalLineWidthPen();
                printer.NewRow();
                printer.PrintVerticalLineWidthPen();
                printer.PrintText("公司名称", fontS, boundaryAddress, fontSize, Align.Center);
                printer.PrintVerticalLineWidthPen();
                // Company and operator values are printed as read from the session, without the
                // blank fallback used in the order table.
                printer.PrintText(authUserLite.CompanyName, "*", boundaryAddress, fontSize, Align.Left);
                printer.PrintVerticalLineWidthPen();
                printer.NewRow();
                printer.PrintHorizontalLineWidthPen();
            }
            if (purchaserConfigPrinterVo.SmallPrintContactChecked)
            {
                printer.NewRow();
                printer.PrintVerticalLineWidthPen();
                printer.PrintText("操作人员", fontS, boundaryAddress, fontSize, Align.Center);
                printer.PrintVerticalLineWidthPen();
                // The contact flag prints the session's WorkerName, not a value taken from the
                // order.
                printer.PrintText(authUserLite.WorkerName, "*", boundaryAddress, fontSize, Align.Left);
                printer.PrintVerticalLineWidthPen();
                printer.NewRow();
                printer.PrintHorizontalLineWidthPen();
            }
            if (purchaserConfigPrinterVo.SmallPrintAddressChecked)
            {
                printer.NewRow();
                printer.PrintVerticalLineWidthPen();
                printer.PrintText("公司地址", fontS, boundaryAddress, fontSize, Align.Center);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText(authUserLite.CompanyFullAddress, "*", boundaryAddress, fontSize, Align.Left);
                printer.PrintVerticalLineWidthPen();
                printer.NewRow();
                printer.PrintHorizontalLineWidthPen();
            }
            // Phone is checked last, so its row is always at the bottom of the company block.
            if (purchaserConfigPrinterVo.SmallPrintPhoneChecked)
            {
                printer.NewRow();
                printer.PrintVerticalLineWidthPen();
                printer.PrintText("联系电话", fontS, boundaryAddress, fontSize, Align.Center);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText(authUserLite.CompanyContactPhone, "*", boundaryAddress, fontSize, Align.Left);
                printer.PrintVerticalLineWidthPen();
                printer.NewRow();
                printer.PrintHorizontalLineWidthPen();
            }

            // Spacer followed by one fixed, centred footer line in font size 11.
            printer.NewRow();
            printer.PrintHorizontalBlank("30");
            printer.NewRow();
            var boundaryFoot = new Boundary(0.0f);
            printer.PrintText("示例软件 WWW.VENDOR.EXAMPLE", "*", boundaryFoot, 11, Align.Center);
            printer.NewRow();
            // Only Start is guarded. An exception thrown while sending the job becomes a failure
            // carrying its message, while exceptions from the layout calls above reach the caller.
            try
            {
                printer.Start();
            }
            catch (Exception e)
            {
                return BizVo.Failure(e.Message);
            }
            // Success here only means that Start returned without throwing.
            return BizVo.Success();
        }
    }
}
