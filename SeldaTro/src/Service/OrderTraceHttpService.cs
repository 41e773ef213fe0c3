/*
 * Declares an injectable remote client for order tracing, where each method maps to a POST
 * endpoint and returns its data wrapped in RemoteResponse and HttpRemote. List takes an order type
 * and an order number as separate values. The other five methods share the same
 * OrderTraceSearchReqRO request type. Exchange orders and stock orders each have a summary list
 * and a detail list, and List and ExchangeList return the same exchange summary row type.
 */
using System.Collections.Generic;
using SeldaTro.Model.Remote;
using SeldaTro.Model.Remote.Applet;
using SeldaTro.Model.Remote.RBO;
using Valnetia.SDK.Inject.Annotation;
using Valnetia.SDK.Remote;
using Valnetia.SDK.Remote.Annotation;

namespace SeldaTro.Service
{
    /// <summary>
    /// HttpMapping gives the shared route prefix for every PostMapping path below. Every mapping
    /// except List sets ContentType to application/json for its request object, while List sets no
    /// content type for its two scalar parameters.
    /// </summary>
    [HttpMapping("Main/OrderTrace")]
    [InjectRemote]
    public interface OrderTraceHttpService
    {

        /// <summary>
        /// 订单追踪列表
        /// </summary>
        /// <param name="orderType"></param>
        /// <param name="orderSn"></param>
        /// <returns></returns>
        [PostMapping("list")]
        RemoteResponse<HttpRemote<List<OrderTraceExchangeDataRespRO>>> List(int orderType, string orderSn);

        /// <summary>
        /// 单号查询列表
        /// </summary>
        /// <param name="reqRo"></param>
        /// <returns></returns>
        [PostMapping("dropList", ContentType = "application/json")]
        RemoteResponse<HttpRemote<List<OrderTrackerSearchRespRO>>> DropList(OrderTraceSearchReqRO reqRo);

        /// <summary>
        /// 交易订单列表
        /// </summary>
        /// <param name="reqRo"></param>
        /// <returns></returns>
        [PostMapping("exchangeList", ContentType = "application/json")]
        RemoteResponse<HttpRemote<List<OrderTraceExchangeDataRespRO>>> ExchangeList(OrderTraceSearchReqRO reqRo);

        /// <summary>
        ///交易订单-详情
        /// </summary>
        /// <param name="reqRo"></param>
        /// <returns></returns>
        [PostMapping("exchangeQueryList", ContentType = "application/json")]
        RemoteResponse<HttpRemote<List<OrderTraceExchangeOrderRespRO>>> ExchangeQueryList(OrderTraceSearchReqRO reqRo);

        /// <summary>
        /// 库存订单列表
        /// </summary>
        /// <param name="reqRo"></param>
        /// <returns></returns>
        [PostMapping("stockList", ContentType = "application/json")]
        RemoteResponse<HttpRemote<List<OrderTraceStockDataRespRO>>> StockList(OrderTraceSearchReqRO reqRo);

        /// <summary>
        ///库存订单-详情
        /// </summary>
        /// <param name="reqRo"></param>
        /// <returns></returns>
        [PostMapping("stockQueryList", ContentType = "application/json")]
        RemoteResponse<HttpRemote<List<OrderTraceStockOrderRespRO>>> StockQueryList(OrderTraceSearchReqRO reqRo);
    }
}
