/*
 * Declares the stock-remain queries under Main/StockRemain: a filtered row list, a summary for the
 * same filter type, and a per-feature amount lookup.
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
    [HttpMapping("Main/StockRemain")]
    public interface StockRemainHttpService
    {
        [PostMapping("list", ContentType = "application/json")]
        RemoteResponse<HttpRemote<List<StockRemainRespRO>>> List(StockRemainScanReqRO reqRo);

        [PostMapping("listSummary", ContentType = "application/json")]
        RemoteResponse<HttpRemote<StockRemainSummaryRespRO>> ListSummary(StockRemainScanReqRO reqRo);

        /// <summary>
        /// Unlike the other two calls, this one takes three separate string ids and declares no
        /// JSON content type, rather than taking one request object.
        /// </summary>
        [PostMapping("listFeatureAmount")]
        RemoteResponse<HttpRemote<List<StockFeatureAmountRespRO>>> ListFeatureAmount(string productId, string stockId, string stockCustomerId);
    }
}
