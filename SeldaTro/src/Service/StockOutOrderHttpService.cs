/*
 * Declares the remote contract for stock-out orders under Main/StockOutOrder. It follows the
 * stock-in shape for listing, summary, view, fetch, copy, add, hang, delete and back. It also adds
 * lookups for outgoing products, customers, stocks and remaining product quantities. Calls with a
 * request object declare a JSON content type. The id-based calls take a single string, and Del and
 * Back return an untyped HttpRemote.
 */
using Valnetia.SDK.Inject.Annotation;
using Valnetia.SDK.Remote;
using Valnetia.SDK.Remote.Annotation;
using System.Collections.Generic;
using SeldaTro.Model.Remote;
using SeldaTro.Model.Remote.RBO;
using SeldaTro.Model.Remote.RDTO;
using SeldaTro.Model.Remote.Stock;

namespace SeldaTro.Service
{
    [InjectRemote]
    [HttpMapping("Main/StockOutOrder")]
    public interface StockOutOrderHttpService
    {
        [PostMapping("list", ContentType = "application/json")]
        RemoteResponse<HttpRemote<List<StockOutOrderRespRO>>> List(StockOutOrderScanReqRO reqRo);

        /// <summary>
        /// Shares StockOutOrderScanReqRO with List, so the summary can be fetched for exactly the
        /// filter used for the rows.
        /// </summary>
        [PostMapping("listSummary", ContentType = "application/json")]
        RemoteResponse<HttpRemote<StockOutOrderListSummaryRespRO>> ListSummary(StockOutOrderScanReqRO reqRo);

        /// <summary>
        /// ListOutProduct and ListProductRemain both return StockProductRespRO lists but take
        /// different request types, so the same row type serves both lookups.
        /// </summary>
        [PostMapping("listOutProduct", ContentType = "application/json")]
        RemoteResponse<HttpRemote<List<StockProductRespRO>>> ListOutProduct(StockOutProductScanReqRO stockOutProductScanReqRo);

        [PostMapping("listOutCustomer", ContentType = "application/json")]
        RemoteResponse<HttpRemote<List<StockOutCustomerRespRO>>> ListOutCustomer(
            StockOutCustomerReqRO stockOutCustomerReqRo);

        [PostMapping("listOutStock", ContentType = "application/json")]
        RemoteResponse<HttpRemote<List<StockOutStockRespRO>>> ListOutStock(StockOutStockReqRO stockOutStockReqRO);

        [PostMapping("listProductRemain", ContentType = "application/json")]
        RemoteResponse<HttpRemote<List<StockProductRespRO>>> ListProductRemain(StockProductRemainReqRO stockProductRemainReqRo);
        
        [PostMapping("view")]
        RemoteResponse<HttpRemote<StockOutOrderRespRO>> View(string id);

        [PostMapping("fetch")]
        RemoteResponse<HttpRemote<StockOutOrderRespRO>> Fetch(string id);

        [PostMapping("copy")]
        RemoteResponse<HttpRemote<StockOutOrderRespRO>> Copy(string id);

        [PostMapping("add", ContentType = "application/json")]
        RemoteResponse<HttpRemote<string>> Add(StockOutOrderAddReqRO stockOutOrderAddReqRo);
        
        /// <summary>
        /// Uses the same StockOutOrderAddReqRO and string result as Add, so a caller can switch
        /// between the two paths without changing the payload.
        /// </summary>
        [PostMapping("hang", ContentType = "application/json")]
        RemoteResponse<HttpRemote<string>> Hang(StockOutOrderAddReqRO stockOutOrderAddReqRo);

        [PostMapping("del", ContentType = "application/json")]
        RemoteResponse<HttpRemote> Del(StockOutOrderDelReqRO stockOutOrderDelReqRo);

        [PostMapping("back", ContentType = "application/json")]
        RemoteResponse<HttpRemote> Back(StockOutOrderBackReqRO stockOutOrderBackReqRo);
    }
}
