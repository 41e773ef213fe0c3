/*
 * Wraps the order-trace HTTP service. Each public method sends an order type plus an order number
 * or keyword, checks the reply in a fixed order, and copies the returned records into view objects
 * wrapped in BizVo. The checks run from transport to payload: a null reply, a non-200 status, a
 * null body, then a body Code other than 1000. Each failed check returns BizVo.Failure at once,
 * and later checks don't run. Only after all four pass is the Data list mapped field by field,
 * including nested orders and their item lists, and a null or empty Data list yields a success
 * holding an empty list.
 */
using SeldaTro.Model;
using SeldaTro.Model.Remote;
using SeldaTro.Model.Remote.RBO;
using SeldaTro.Model.Vo;
using Valnetia.SDK.Inject.Annotation;
using System.Collections.Generic;
using SeldaTro.Model.Remote.Applet;

namespace SeldaTro.Service
{
    /// <summary>
    /// The class holds no state besides the injected HTTP service, so its methods carry nothing
    /// from one call to the next and can be called in any order.
    /// </summary>
    [InjectService]
    public class OrderTraceService
    {
        /// <summary>
        /// Every method dereferences this property without a null check, so it must be assigned
        /// before any call. If it is left null, the first call throws NullReferenceException
        /// instead of returning a BizVo failure.
        /// </summary>
        [InjectProperty]
        public OrderTraceHttpService OrderTraceHttpService { get; set; }

        /// <summary>
        /// 读取交易跟踪列表数据
        /// </summary>
        ///
        /// <date>2023/04/12</date>
        ///
        /// <param name="orderType">订单类型</param>
        /// <param name="orderSn">订单编号</param>
        ///
        /// <returns></returns>
        public BizVo<List<ExchangeOrderTrackerVo>> GetAllByPage(int orderType, string orderSn)
        {
            // Unlike the other methods, this one passes the order type and order number to List as
            // two separate arguments, not through an OrderTraceSearchReqRO.
            var respRemote = OrderTraceHttpService.List(orderType, orderSn);
            // The null check comes first because every later step reads from respRemote. It is the
            // only failure in this method given the explicit code 1500.
            if (respRemote == null)
            {
                return BizVo.Failure<List<ExchangeOrderTrackerVo>>(1500, "您的网络状态异常，请检查后重试！");
            }

            // Any status other than exactly 200 fails, including other 2xx codes such as 201 or
            // 204. In that case the body is never read.
            if (respRemote.StatusCode != 200)
            {
                return BizVo.Failure<List<ExchangeOrderTrackerVo>>("服务器发生错了");
            }

            // The body is the server's envelope: Code and Mistake describe the outcome, and Data
            // holds the records.
            var respServerHttpRemote = respRemote.Body;
            // A 200 reply whose body is null counts as invalid data, not as an empty result.
            if (respServerHttpRemote == null)
            {
                return BizVo.Failure<List<ExchangeOrderTrackerVo>>("服务器发生错了,原因：无效数据");
            }

            // The server's Code and Mistake are passed straight into the failure. For example, a
            // body with Code 2001 gives a failure carrying 2001 and the server's own message.
            if (respServerHttpRemote.Code != 1000)
            {
                return BizVo.Failure<List<ExchangeOrderTrackerVo>>(respServerHttpRemote.Code, respServerHttpRemote.Mistake);
            }

            // The list is created before Data is inspected, so a null or empty Data still returns
            // a non-null, empty list inside a success.
            List<ExchangeOrderTrackerVo> returnVoList = new List<ExchangeOrderTrackerVo>();

            List<OrderTraceExchangeDataRespRO> trackList = respServerHttpRemote.Data;
            // The Count > 0 test only skips the loop. An empty list would give the same empty
            // result without it.
            if (trackList != null && trackList.Count > 0)
            {
                foreach (OrderTraceExchangeDataRespRO track in trackList)
                {
                    // Only Sn, AddTime and Description are copied. Title, ContentType and
                    // ExchangeOrder, which ExchangeList reads from this same record type, are not
                    // carried into this view object.
                    ExchangeOrderTrackerVo returnObject = new ExchangeOrderTrackerVo();
                    returnObject.Sn = track.Sn;
                    returnObject.AddTime = track.AddTime;
                    returnObject.Description = track.Description;

                    returnVoList.Add(returnObject);
                }
            }

            // Records keep the server's order, because each one is appended in the order Data
            // yields them.
            return BizVo.Success<List<ExchangeOrderTrackerVo>>(returnVoList);
        }

        /// <summary>
        /// 读取交易-跟踪-模糊搜索数据列表
        /// </summary>
        ///
        /// <date>2023/04/12</date>
        ///
        /// <param name="orderType">订单类型</param>
        /// <param name="keyword">关健字</param>
        ///
        /// <returns></returns>
        public BizVo<List<ExchangeOrderTrackerSearchVo>> GetSearchDropList(int orderType, string keyword)
        {
            // The order type and keyword travel together in one request object. The remaining
            // methods all build this same request shape.
            OrderTraceSearchReqRO reqRO = new OrderTraceSearchReqRO();
            reqRO.OrderType = orderType;
            reqRO.Keyword = keyword;

            // The reply goes through the same four checks as GetAllByPage, in the same order and
            // with the same messages and codes.
            var respRemote = OrderTraceHttpService.DropList(reqRO);
            if (respRemote == null)
            {
                return BizVo.Failure<List<ExchangeOrderTrackerSearchVo>>(1500, "您的网络状态异常，请检查后重试！");
            }

            if (respRemote.StatusCode != 200)
            {
                return BizVo.Failure<List<ExchangeOrderTrackerSearchVo>>("服务器发生错了");
            }

            var respServerHttpRemote = respRemote.Body;
            if (respServerHttpRemote == null)
            {
                return BizVo.Failure<List<ExchangeOrderTrackerSearchVo>>("服务器发生错了,原因：无效数据");
            }

            if (respServerHttpRemote.Code != 1000)
            {
                return BizVo.Failure<List<ExchangeOrderTrackerSearchVo>>(respServerHttpRemote.Code, respServerHttpRemote.Mistake);
            }

            // A successful reply with no matches still gives a non-null, empty list.
            List<ExchangeOrderTrackerSearchVo> returnVoList = new List<ExchangeOrderTrackerSearchVo>();

            // Each search hit contributes only Sn and OrderTime, so this result is a light list of
            // matching orders, not full records.
            List<OrderTrackerSearchRespRO> trackList = respServerHttpRemote.Data;
            if (trackList != null && trackList.Count > 0)
            {
                foreach (OrderTrackerSearchRespRO track in trackList)
                {
                    ExchangeOrderTrackerSearchVo returnObject = new ExchangeOrderTrackerSearchVo();
                    returnObject.Sn = track.Sn;
                    returnObject.OrderTime = track.OrderTime;

                    returnVoList.Add(returnObject);
                }
            }

            // Results keep the order the server returned them in.
            return BizVo.Success<List<ExchangeOrderTrackerSearchVo>>(returnVoList);
        }


        /// <summary>
        /// 读取交易跟踪记录列表
        /// </summary>
        ///
        /// <date>2023/04/12</date>
        ///
        /// <param name="orderType">订单类型</param>
        /// <param name="keyword">关健字</param>
        ///
        /// <returns></returns>
        public BizVo<List<OrderTraceExchangeDataRespVO>> ExchangeList(int orderType, string keyword)
        {
            // The request is built the same way as in GetSearchDropList: order type and keyword,
            // with nothing else set here.
            OrderTraceSearchReqRO reqRO = new OrderTraceSearchReqRO();
            reqRO.OrderType = orderType;
            reqRO.Keyword = keyword;

            // Failure handling below matches the other methods: a null reply, a non-200 status, a
            // null body and a Code other than 1000 each end the call with a failure.
            var respRemote = OrderTraceHttpService.ExchangeList(reqRO);
            if (respRemote == null)
            {
                return BizVo.Failure<List<OrderTraceExchangeDataRespVO>>(1500, "您的网络状态异常，请检查后重试！");
            }

            if (respRemote.StatusCode != 200)
            {
                return BizVo.Failure<List<OrderTraceExchangeDataRespVO>>("服务器发生错了");
            }

            var respServerHttpRemote = respRemote.Body;
            if (respServerHttpRemote == null)
            {
                return BizVo.Failure<List<OrderTraceExchangeDataRespVO>>("服务器发生错了,原因：无效数据");
            }

            if (respServerHttpRemote.Code != 1000)
            {
                return BizVo.Failure<List<OrderTraceExchangeDataRespVO>>(respServerHttpRemote.Code, respServerHttpRemote.Mistake);
            }

            List<OrderTraceExchangeDataRespVO> returnVoList = new List<OrderTraceExchangeDataRespVO>();

            // Data holds OrderTraceExchangeDataRespRO records, the same type GetAllByPage maps.
            // Here each record also keeps its Title and ContentType, plus a full copy of its
            // nested ExchangeOrder.
            var trackList = respServerHttpRemote.Data;
            if (trackList != null && trackList.Count > 0)
            {
                foreach (OrderTraceExchangeDataRespRO track in trackList)
                {
                    OrderTraceExchangeDataRespVO returnVo = new OrderTraceExchangeDataRespVO();

                    returnVo.Sn = track.Sn;
                    returnVo.Title = track.Title;
                    returnVo.ContentType = track.ContentType;
                    returnVo.Description = track.Description;
                    returnVo.AddTime = track.AddTime;

                    // When a record has no ExchangeOrder, returnVo.ExchangeOrder is left
                    // unassigned. Callers must be ready for some records in the list to have no
                    // order.
                    var exchangeOrderRo = track.ExchangeOrder;
                    if (exchangeOrderRo != null)
                    {
                        // Header fields and their Changed counterparts are copied one to one, with
                        // no conversion or checks. The Changed values reach the caller exactly as
                        // the server sent them.
                        OrderTraceExchangeOrderRespVO exchangeOrderVo = new OrderTraceExchangeOrderRespVO();

                        // This copy takes neither ActionMode nor OrderWorkerName, which
                        // ExchangeQueryList does copy for the same view type.
                        exchangeOrderVo.Id = exchangeOrderRo.Id;
                        exchangeOrderVo.TraderId = exchangeOrderRo.TraderId;
                        exchangeOrderVo.TraderName = exchangeOrderRo.TraderName;
                        exchangeOrderVo.TraderPhone = exchangeOrderRo.TraderPhone;
                        exchangeOrderVo.ProductId = exchangeOrderRo.ProductId;
                        exchangeOrderVo.ProductName = exchangeOrderRo.ProductName;
                        exchangeOrderVo.AccountId = exchangeOrderRo.AccountId;
                        exchangeOrderVo.AccountName = exchangeOrderRo.AccountName;
                        exchangeOrderVo.OrderTime = exchangeOrderRo.OrderTime;
                        exchangeOrderVo.Sn = exchangeOrderRo.Sn;
                        exchangeOrderVo.Source = exchangeOrderRo.Source;
                        exchangeOrderVo.ClearingMode = exchangeOrderRo.ClearingMode;
                        exchangeOrderVo.ShipperId = exchangeOrderRo.ShipperId;
                        exchangeOrderVo.ShipperName = exchangeOrderRo.ShipperName;
                        exchangeOrderVo.Remark = exchangeOrderRo.Remark;
                        exchangeOrderVo.AddTime = exchangeOrderRo.AddTime;
                        exchangeOrderVo.WorkerId = exchangeOrderRo.WorkerId;
                        exchangeOrderVo.WorkerName = exchangeOrderRo.WorkerName;
                        exchangeOrderVo.TotalVolume = exchangeOrderRo.TotalVolume;
                        exchangeOrderVo.TotalPrice = exchangeOrderRo.TotalPrice;
                        exchangeOrderVo.TraderNameChanged = exchangeOrderRo.TraderNameChanged;
                        exchangeOrderVo.TraderPhoneChanged = exchangeOrderRo.TraderPhoneChanged;
                        exchangeOrderVo.ProductNameChanged = exchangeOrderRo.ProductNameChanged;
                        exchangeOrderVo.RemarkChanged = exchangeOrderRo.RemarkChanged;
                        exchangeOrderVo.AccountNameChanged = exchangeOrderRo.AccountNameChanged;
                        exchangeOrderVo.TotalVolumeChanged = exchangeOrderRo.TotalVolumeChanged;
                        exchangeOrderVo.TotalPriceChanged = exchangeOrderRo.TotalPriceChanged;
                        exchangeOrderVo.ShipperNameChanged = exchangeOrderRo.ShipperNameChanged;

                        // The item list is created even when the server sends none. So every order
                        // that is present ends up with a non-null, possibly empty,
                        // ExchangeOrderItemList.
                        var itemRos = exchangeOrderRo.ExchangeOrderItemList;
                        List<OrderTraceExchangeOrderItemRespVO> itemVos = new List<OrderTraceExchangeOrderItemRespVO>();
                        if (itemRos != null)
                        {
                            // Items keep the server's order, and each one becomes a new view
                            // object, so later changes to the view list don't touch the remote
                            // objects' list.
                            foreach (var itemRo in itemRos)
                            {
                                OrderTraceExchangeOrderItemRespVO itemVo = new OrderTraceExchangeOrderItemRespVO();
                                itemVo.Id = itemRo.Id;
                                itemVo.FeatureId = itemRo.FeatureId;
                                itemVo.FeatureName = itemRo.FeatureName;
                                itemVo.FeatureSequence = itemRo.FeatureSequence;
                                itemVo.UnitPrice = itemRo.UnitPrice;
                                itemVo.SingleVolume = itemRo.SingleVolume;
                                itemVo.Amount = itemRo.Amount;
                                itemVo.RemnantVolume = itemRo.RemnantVolume;
                                // Volume is the only item field with a fallback: a null from the
                                // server becomes 0. For example, an item with Amount 3 and a null
                                // Volume reaches the caller with Volume 0.
                                itemVo.Volume = itemRo.Volume ?? 0;
                                itemVo.Price = itemRo.Price;
                                itemVo.AddTime = itemRo.AddTime;
                                // The Changed values are copied alongside their fields without
                                // being read or compared here.
                                itemVo.FeatureNameChanged = itemRo.FeatureNameChanged;
                                itemVo.UnitPriceChanged = itemRo.UnitPriceChanged;
                                itemVo.AmountChanged = itemRo.AmountChanged;
                                itemVo.SingleVolumeChanged = itemRo.SingleVolumeChanged;
                                itemVo.VolumeChanged = itemRo.VolumeChanged;
                                itemVo.RemnantVolumeChanged = itemRo.RemnantVolumeChanged;
                                itemVo.PriceChanged = itemRo.PriceChanged;

                                itemVos.Add(itemVo);
                            }
                        }

                        // It is assigned unconditionally, so the nested order never carries a null
                        // item list out of this method.
                        exchangeOrderVo.ExchangeOrderItemList = itemVos;

                        returnVo.ExchangeOrder = exchangeOrderVo;
                    }

                    // A record is added whether or not it had a nested order, so the result has
                    // one entry for every element in Data.
                    returnVoList.Add(returnVo);
                }
            }

            // The caller gets the trace records in server order, each possibly carrying a fully
            // copied order with its items.
            return BizVo.Success<List<OrderTraceExchangeDataRespVO>>(returnVoList);
        }

        /// <summary>
        /// 读取交易订单查询列表
        /// </summary>
        ///
        /// <date>2023/04/12</date>
        ///
        /// <param name="orderType">订单类型</param>
        /// <param name="keyword">关健字</param>
        ///
        /// <returns></returns>
        public BizVo<List<OrderTraceExchangeOrderRespVO>> ExchangeQueryList(int orderType, string keyword)
        {
            // Same request shape as the other keyword-based methods.
            OrderTraceSearchReqRO reqRO = new OrderTraceSearchReqRO();
            reqRO.OrderType = orderType;
            reqRO.Keyword = keyword;

            // Replies are checked in the same four steps as every other method here.
            var respRemote = OrderTraceHttpService.ExchangeQueryList(reqRO);
            if (respRemote == null)
            {
                return BizVo.Failure<List<OrderTraceExchangeOrderRespVO>>(1500, "您的网络状态异常，请检查后重试！");
            }

            if (respRemote.StatusCode != 200)
            {
                return BizVo.Failure<List<OrderTraceExchangeOrderRespVO>>("服务器发生错了");
            }

            var respServerHttpRemote = respRemote.Body;
            if (respServerHttpRemote == null)
            {
                return BizVo.Failure<List<OrderTraceExchangeOrderRespVO>>("服务器发生错了,原因：无效数据");
            }

            if (respServerHttpRemote.Code != 1000)
            {
                return BizVo.Failure<List<OrderTraceExchangeOrderRespVO>>(respServerHttpRemote.Code, respServerHttpRemote.Mistake);
            }

            List<OrderTraceExchangeOrderRespVO> returnVoList = new List<OrderTraceExchangeOrderRespVO>();

            // Here Data is a list of orders themselves, not trace records that wrap them. So each
            // element maps directly to one OrderTraceExchangeOrderRespVO, with no record-level
            // Title or Description.
            var trackList = respServerHttpRemote.Data;
            if (trackList != null && trackList.Count > 0)
            {
                foreach (OrderTraceExchangeOrderRespRO track in trackList)
                {
                    // The same header and Changed fields are copied as for the nested order in
                    // ExchangeList, plus ActionMode and OrderWorkerName.
                    OrderTraceExchangeOrderRespVO exchangeOrderVo = new OrderTraceExchangeOrderRespVO();
                    
                    exchangeOrderVo.Id = track.Id;
                    exchangeOrderVo.TraderId = track.TraderId;
                    exchangeOrderVo.TraderName = track.TraderName;
                    exchangeOrderVo.TraderPhone = track.TraderPhone;
                    exchangeOrderVo.ProductId = track.ProductId;
                    exchangeOrderVo.ProductName = track.ProductName;
                    exchangeOrderVo.AccountId = track.AccountId;
                    exchangeOrderVo.AccountName = track.AccountName;
                    exchangeOrderVo.OrderTime = track.OrderTime;
                    exchangeOrderVo.Sn = track.Sn;
                    exchangeOrderVo.ActionMode = track.ActionMode;
                    exchangeOrderVo.Source = track.Source;
                    exchangeOrderVo.ClearingMode = track.ClearingMode;
                    exchangeOrderVo.ShipperId = track.ShipperId;
                    exchangeOrderVo.ShipperName = track.ShipperName;
                    exchangeOrderVo.Remark = track.Remark;
                    exchangeOrderVo.AddTime = track.AddTime;
                    exchangeOrderVo.WorkerId = track.WorkerId;
                    exchangeOrderVo.WorkerName = track.WorkerName;
                    exchangeOrderVo.TotalVolume = track.TotalVolume;
                    exchangeOrderVo.TotalPrice = track.TotalPrice;
                    exchangeOrderVo.OrderWorkerName = track.OrderWorkerName;
                    exchangeOrderVo.AddTime = track.AddTime;
                    exchangeOrderVo.TraderNameChanged = track.TraderNameChanged;
                    exchangeOrderVo.TraderPhoneChanged = track.TraderPhoneChanged;
                    exchangeOrderVo.ProductNameChanged = track.ProductNameChanged;
                    exchangeOrderVo.RemarkChanged = track.RemarkChanged;
                    exchangeOrderVo.AccountNameChanged = track.AccountNameChanged;
                    exchangeOrderVo.TotalVolumeChanged = track.TotalVolumeChanged;
                    exchangeOrderVo.TotalPriceChanged = track.TotalPriceChanged;
                    exchangeOrderVo.ShipperNameChanged = track.ShipperNameChanged;

                    // Item handling matches ExchangeList: a null list from the server becomes an
                    // empty one, and every returned order holds a non-null ExchangeOrderItemList.
                    var itemRos = track.ExchangeOrderItemList;
                    List<OrderTraceExchangeOrderItemRespVO> itemVos = new List<OrderTraceExchangeOrderItemRespVO>();
                    if (itemRos != null)
                    {
                        foreach (var itemRo in itemRos)
                        {
                            OrderTraceExchangeOrderItemRespVO itemVo = new OrderTraceExchangeOrderItemRespVO();
                            itemVo.Id = itemRo.Id;
                            itemVo.FeatureId = itemRo.FeatureId;
                            itemVo.FeatureName = itemRo.FeatureName;
                            itemVo.FeatureSequence = itemRo.FeatureSequence;
                            itemVo.UnitPrice = itemRo.UnitPrice;
                            itemVo.SingleVolume = itemRo.SingleVolume;
                            itemVo.Amount = itemRo.Amount;
                            itemVo.RemnantVolume = itemRo.RemnantVolume;
                            // A null Volume from the server becomes 0, as in ExchangeList.
                            itemVo.Volume = itemRo.Volume ?? 0;
                            itemVo.Price = itemRo.Price;
                            itemVo.AddTime = itemRo.AddTime;
                            itemVo.FeatureNameChanged = itemRo.FeatureNameChanged;
                            itemVo.UnitPriceChanged = itemRo.UnitPriceChanged;
                            itemVo.AmountChanged = itemRo.AmountChanged;
                            itemVo.SingleVolumeChanged = itemRo.SingleVolumeChanged;
                            itemVo.VolumeChanged = itemRo.VolumeChanged;
                            itemVo.RemnantVolumeChanged = itemRo.RemnantVolumeChanged;
                            itemVo.PriceChanged = itemRo.PriceChanged;

                            itemVos.Add(itemVo);
                        }
                    }

                    exchangeOrderVo.ExchangeOrderItemList = itemVos;
                    
                    // Orders are appended in server order, one view object for each element of
                    // Data.
                    returnVoList.Add(exchangeOrderVo);
                }
            }

            // An empty or null Data still gives a success holding an empty list.
            return BizVo.Success<List<OrderTraceExchangeOrderRespVO>>(returnVoList);
        }

        /// <summary>
        /// 库存列表
        /// </summary>
        ///
        /// <date>2023/04/12</date>
        ///
        /// <param name="orderType">订单类型</param>
        /// <param name="keyword">关健字</param>
        ///
        /// <returns></returns>
        public BizVo<List<OrderTraceStockDataRespVO>> StockList(int orderType, string keyword)
        {
            // Same request shape as the exchange methods. Only the HTTP call and the mapped types
            // differ.
            OrderTraceSearchReqRO reqRO = new OrderTraceSearchReqRO();
            reqRO.OrderType = orderType;
            reqRO.Keyword = keyword;

            // The reply goes through the usual checks: a null reply gets code 1500, a non-200
            // status or null body gets a fixed message, and any Code other than 1000 passes the
            // server's code and message through.
            var respRemote = OrderTraceHttpService.StockList(reqRO);
            if (respRemote == null)
            {
                return BizVo.Failure<List<OrderTraceStockDataRespVO>>(1500, "您的网络状态异常，请检查后重试！");
            }

            if (respRemote.StatusCode != 200)
            {
                return BizVo.Failure<List<OrderTraceStockDataRespVO>>("服务器发生错了");
            }

            var respServerHttpRemote = respRemote.Body;
            if (respServerHttpRemote == null)
            {
                return BizVo.Failure<List<OrderTraceStockDataRespVO>>("服务器发生错了,原因：无效数据");
            }

            if (respServerHttpRemote.Code != 1000)
            {
                return BizVo.Failure<List<OrderTraceStockDataRespVO>>(respServerHttpRemote.Code, respServerHttpRemote.Mistake);
            }

            List<OrderTraceStockDataRespVO> returnVoList = new List<OrderTraceStockDataRespVO>();

            // Records mirror the exchange trace shape (Sn, Title, ContentType, Description,
            // AddTime) but carry a nested StockOrder instead of an ExchangeOrder.
            var trackList = respServerHttpRemote.Data;
            if (trackList != null && trackList.Count > 0)
            {
                foreach (var track in trackList)
                {
                    OrderTraceStockDataRespVO returnVo = new OrderTraceStockDataRespVO();
                    returnVo.Sn = track.Sn;
                    returnVo.Title = track.Title;
                    returnVo.ContentType = track.ContentType;
                    returnVo.Description = track.Description;
                    returnVo.AddTime = track.AddTime;

                    // A record with no StockOrder keeps StockOrder unassigned on its view object
                    // but is still added to the result.
                    var StockOrderRo = track.StockOrder;
                    if (StockOrderRo != null)
                    {
                        // This copy takes neither OrderWorkerName nor AddTime from the stock
                        // order, both of which StockQueryList copies.
                        OrderTraceStockOrderRespVO StockOrderVo = new OrderTraceStockOrderRespVO();

                        StockOrderVo.Id = StockOrderRo.Id;
                        StockOrderVo.StockId = StockOrderRo.StockId;
                        StockOrderVo.Sn = StockOrderRo.Sn;
                        StockOrderVo.StockId = StockOrderRo.StockId;
                        StockOrderVo.StockName = StockOrderRo.StockName;
                        StockOrderVo.StockCustomerId = StockOrderRo.StockCustomerId;
                        StockOrderVo.StockCustomerName = StockOrderRo.StockCustomerName;
                        StockOrderVo.StockCustomerPhone = StockOrderRo.StockCustomerPhone;
                        StockOrderVo.OrderTime = StockOrderRo.OrderTime;
                        StockOrderVo.AccountId = StockOrderRo.AccountId;
                        StockOrderVo.AccountName = StockOrderRo.AccountName;
                        StockOrderVo.Source = StockOrderRo.Source;
                        StockOrderVo.Remark = StockOrderRo.Remark;
                        StockOrderVo.OtherPrice = StockOrderRo.OtherPrice;
                        StockOrderVo.WorkerId = StockOrderRo.WorkerId;
                        StockOrderVo.WorkerName = StockOrderRo.WorkerName;
                        StockOrderVo.StockNameChanged = StockOrderRo.StockNameChanged;
                        StockOrderVo.OrderTimeChanged = StockOrderRo.OrderTimeChanged;
                        StockOrderVo.StockCustomerNameChanged = StockOrderRo.StockCustomerNameChanged;
                        StockOrderVo.StockCustomerPhoneChanged = StockOrderRo.StockCustomerPhoneChanged;
                        StockOrderVo.RemarkChanged = StockOrderRo.RemarkChanged;
                        StockOrderVo.AccountNameChanged = StockOrderRo.AccountNameChanged;
                        StockOrderVo.OtherPriceChanged = StockOrderRo.OtherPriceChanged;

                        // Whether the server sends null, an empty list or items, the stock order
                        // ends up with a non-null StockOrderItemList.
                        var itemRos = StockOrderRo.StockOrderItemList;
                        List<OrderTraceStockOrderItemRespVO> itemVos = new List<OrderTraceStockOrderItemRespVO>();
                        // The Count > 0 test only avoids an empty loop and doesn't change the
                        // outcome.
                        if (itemRos != null && itemRos.Count > 0)
                        {
                            foreach (var itemRo in itemRos)
                            {
                                OrderTraceStockOrderItemRespVO itemVo = new OrderTraceStockOrderItemRespVO();
                                // Stock items carry Sequence and product fields. Volume is copied
                                // as it is, without the ?? 0 fallback the exchange items use.
                                itemVo.Sequence = itemRo.Sequence;

                                itemVo.Id = itemRo.Id;
                                itemVo.ProductId = itemRo.ProductId;
                                itemVo.ProductName = itemRo.ProductName;
                                itemVo.ProductFeatureId = itemRo.ProductFeatureId;
                                itemVo.ProductFeatureName = itemRo.ProductFeatureName;
                                itemVo.Amount = itemRo.Amount;
                                itemVo.SingleVolume = itemRo.SingleVolume;
                                itemVo.Volume = itemRo.Volume;
                                itemVo.ProductNameChanged = itemRo.ProductNameChanged;
                                itemVo.ProductFeatureNameChanged = itemRo.ProductFeatureNameChanged;
                                itemVo.AmountChanged = itemRo.AmountChanged;
                                itemVo.SingleVolumeChanged = itemRo.SingleVolumeChanged;
                                itemVo.VolumeChanged = itemRo.VolumeChanged;

                                itemVos.Add(itemVo);
                            }
                        }
                        // It is assigned after the loop, so the view order never exposes a list
                        // that is still being filled.
                        StockOrderVo.StockOrderItemList = itemVos;

                        returnVo.StockOrder = StockOrderVo;
                    }

                    // One view object is added for each element of Data, in server order.
                    returnVoList.Add(returnVo);
                }
            }

            // The result holds trace records, each possibly carrying a copied stock order with its
            // items.
            return BizVo.Success<List<OrderTraceStockDataRespVO>>(returnVoList);
        }

        /// <summary>
        /// 读取库存订单查询列表
        /// </summary>
        ///
        /// <date>2023/04/12</date>
        ///
        /// <param name="orderType">订单类型</param>
        /// <param name="keyword">关健字</param>
        ///
        /// <returns></returns>
        public BizVo<List<OrderTraceStockOrderRespVO>> StockQueryList(int orderType, string keyword)
        {
            // Same request shape as StockList. The two differ only in the HTTP call and in what
            // Data contains.
            OrderTraceSearchReqRO reqRO = new OrderTraceSearchReqRO();
            reqRO.OrderType = orderType;
            reqRO.Keyword = keyword;

            // The four reply checks run in the same order and give the same failures as in the
            // other methods.
            var respRemote = OrderTraceHttpService.StockQueryList(reqRO);
            if (respRemote == null)
            {
                return BizVo.Failure<List<OrderTraceStockOrderRespVO>>(1500, "您的网络状态异常，请检查后重试！");
            }

            if (respRemote.StatusCode != 200)
            {
                return BizVo.Failure<List<OrderTraceStockOrderRespVO>>("服务器发生错了");
            }

            var respServerHttpRemote = respRemote.Body;
            if (respServerHttpRemote == null)
            {
                return BizVo.Failure<List<OrderTraceStockOrderRespVO>>("服务器发生错了,原因：无效数据");
            }

            if (respServerHttpRemote.Code != 1000)
            {
                return BizVo.Failure<List<OrderTraceStockOrderRespVO>>(respServerHttpRemote.Code, respServerHttpRemote.Mistake);
            }

            List<OrderTraceStockOrderRespVO> returnVoList = new List<OrderTraceStockOrderRespVO>();

            // Data here is a list of stock orders directly, not trace records wrapping them, so no
            // Title, ContentType or Description is involved.
            var trackList = respServerHttpRemote.Data;
            if (trackList != null && trackList.Count > 0)
            {
                foreach (var track in trackList)
                {
                    // Besides the fields StockList copies for a nested stock order, this also
                    // copies OrderWorkerName and AddTime.
                    OrderTraceStockOrderRespVO StockOrderVo = new OrderTraceStockOrderRespVO();

                    StockOrderVo.Id = track.Id;
                    StockOrderVo.StockId = track.StockId;
                    StockOrderVo.Sn = track.Sn;
                    StockOrderVo.StockId = track.StockId;
                    StockOrderVo.StockName = track.StockName;
                    StockOrderVo.StockCustomerId = track.StockCustomerId;
                    StockOrderVo.StockCustomerName = track.StockCustomerName;
                    StockOrderVo.StockCustomerPhone = track.StockCustomerPhone;
                    StockOrderVo.OrderTime = track.OrderTime;
                    StockOrderVo.AccountId = track.AccountId;
                    StockOrderVo.AccountName = track.AccountName;
                    StockOrderVo.Source = track.Source;
                    StockOrderVo.Remark = track.Remark;
                    StockOrderVo.OtherPrice = track.OtherPrice;
                    StockOrderVo.WorkerId = track.WorkerId;
                    StockOrderVo.WorkerName = track.WorkerName;
                    StockOrderVo.OrderWorkerName = track.OrderWorkerName;
                    StockOrderVo.AddTime = track.AddTime;
                    StockOrderVo.StockNameChanged = track.StockNameChanged;
                    StockOrderVo.OrderTimeChanged = track.OrderTimeChanged;
                    StockOrderVo.StockCustomerNameChanged = track.StockCustomerNameChanged;
                    StockOrderVo.StockCustomerPhoneChanged = track.StockCustomerPhoneChanged;
                    StockOrderVo.RemarkChanged = track.RemarkChanged;
                    StockOrderVo.AccountNameChanged = track.AccountNameChanged;
                    StockOrderVo.OtherPriceChanged = track.OtherPriceChanged;

                    // As in StockList, a null or empty item list from the server still gives a
                    // non-null, empty StockOrderItemList.
                    var itemRos = track.StockOrderItemList;
                    List<OrderTraceStockOrderItemRespVO> itemVos = new List<OrderTraceStockOrderItemRespVO>();
                    if (itemRos != null && itemRos.Count > 0)
                    {
                        foreach (var itemRo in itemRos)
                        {
                            OrderTraceStockOrderItemRespVO itemVo = new OrderTraceStockOrderItemRespVO();
                            // Sequence is copied first along with the product fields, and Volume
                            // is taken as it is, with no default.
                            itemVo.Sequence = itemRo.Sequence;
                            itemVo.Id = itemRo.Id;
                            itemVo.ProductId = itemRo.ProductId;
                            itemVo.ProductName = itemRo.ProductName;
                            itemVo.ProductFeatureId = itemRo.ProductFeatureId;
                            itemVo.ProductFeatureName = itemRo.ProductFeatureName;
                            itemVo.Amount = itemRo.Amount;
                            itemVo.SingleVolume = itemRo.SingleVolume;
                            itemVo.Volume = itemRo.Volume;
                            itemVo.ProductFeatureNameChanged = itemRo.ProductFeatureNameChanged;
                            itemVo.ProductNameChanged = itemRo.ProductNameChanged;
                            itemRo.AmountChanged = itemRo.AmountChanged;
                            itemVo.SingleVolumeChanged = itemRo.SingleVolumeChanged;
                            itemVo.AmountChanged = itemRo.AmountChanged;
                            itemVo.VolumeChanged = itemRo.VolumeChanged;

                            itemVos.Add(itemVo);
                        }
                    }

                    // It is set only after every item has been mapped, so each returned order
                    // carries its complete item list.
                    StockOrderVo.StockOrderItemList = itemVos;
                    
                    // Orders are appended in server order, one for each element of Data.
                    returnVoList.Add(StockOrderVo);
                }
            }

            // A successful reply with null or empty Data gives a success with an empty list, never
            // a failure.
            return BizVo.Success<List<OrderTraceStockOrderRespVO>>(returnVoList);
        }
    }
}
