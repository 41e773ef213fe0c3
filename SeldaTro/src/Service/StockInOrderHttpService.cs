/*
 * Declares the remote contract for stock-in orders under Main/StockInOrder, where each method maps
 * to a POST path relative to that prefix. Calls that send a request object declare a JSON content
 * type, while View, Fetch and Copy pass one string id. Results come back wrapped in RemoteResponse
 * around HttpRemote, and the non-generic HttpRemote carries no typed result.
 */
using SeldaTro.Model.Remote;
using SeldaTro.Model.Remote.RBO;
using Valnetia.SDK.Inject.Annotation;
using Valnetia.SDK.Remote;
using Valnetia.SDK.Remote.Annotation;
using System.Collections.Generic;
using SeldaTro.Model.Remote.RDTO;

namespace SeldaTro.Service
{

    [InjectRemote]
    [HttpMapping("Main/StockInOrder")]
    public interface StockInOrderHttpService
    {
        [PostMapping("list", ContentType = "application/json")]
        RemoteResponse<HttpRemote<List<StockInOrderRespRO>>> List(StockInOrderScanReqRO reqRo);

        /// <summary>
        /// Takes the same StockInOrderScanReqRO as List, so a single filter object can feed both
        /// the row list and its summary.
        /// </summary>
        [PostMapping("listSummary", ContentType = "application/json")]
        RemoteResponse<HttpRemote<StockInOrderListSummaryRespRO>> ListSummary(StockInOrderScanReqRO reqRo);

        [PostMapping("view")]
        RemoteResponse<HttpRemote<StockInOrderRespRO>> View(string id);

        [PostMapping("fetch")]
        RemoteResponse<HttpRemote<StockInOrderRespRO>> Fetch(string id);

        [PostMapping("copy")]
        RemoteResponse<HttpRemote<StockInOrderRespRO>> Copy(string id);

        [PostMapping("add", ContentType = "application/json")]
        RemoteResponse<HttpRemote<string>> Add(StockInOrderAddReqRO stockInOrderAddReqRo);

        /// <summary>
        /// Takes the same StockInOrderAddReqRO as Add and also yields a string, so only the mapped
        /// path tells the two apart.
        /// </summary>
        [PostMapping("hang", ContentType = "application/json")]
        RemoteResponse<HttpRemote<string>> Hang(StockInOrderAddReqRO stockInOrderAddReqRo);

        [PostMapping("del", ContentType = "application/json")]
        RemoteResponse<HttpRemote> Del(StockInOrderDelReqRO stockInOrderDelReqRo);

        [PostMapping("back", ContentType = "application/json")]
        RemoteResponse<HttpRemote> Back(StockInOrderBackReqRO stockInOrderBackReqRo);
    }
}
