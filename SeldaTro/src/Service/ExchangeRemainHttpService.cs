/*
 * Declares the remaining-stock queries on the Gather/ExchangeRemain route; each method pairs a
 * POST path with typed request and response shapes and has no body. Most queries come in
 * list-and-summary pairs that take the same request type, so one filter object can drive both the
 * rows and their totals. Methods whose inputs are plain strings declare no content type, while
 * those that take a request object declare application/json. Every result arrives wrapped twice,
 * as RemoteResponse around HttpRemote around the payload.
 */
using System.Collections.Generic;
using SeldaTro.Model.Remote;
using SeldaTro.Model.Remote.RBO;
using SeldaTro.Model.Remote.RDTO;
using SeldaTro.Model.Vo;
using Valnetia.SDK.Inject.Annotation;
using Valnetia.SDK.Remote;
using Valnetia.SDK.Remote.Annotation;

namespace SeldaTro.Service
{
    /// <summary>
    /// Both attributes sit on the interface rather than on its methods, so this route string covers
    /// the interface as a whole; the per-method strings below are shorter path segments.
    /// </summary>
    [HttpMapping("Gather/ExchangeRemain")]
    [InjectRemote]
    public interface ExchangeRemainHttpService
    {
        /// <summary>
        /// Takes shipperId first and productId second, while ProductFeatureRemainList at the end
        /// returns the same element type with the two ids in the opposite order, so arguments must
        /// be matched to each signature.
        /// </summary>
        [PostMapping("listFeatureByProductShipper")]
        RemoteResponse<HttpRemote<List<ExchangeRemainProductFeatureRespRO>>> ListFeatureByProductShipper(string shipperId,string productId);

        /// <summary>
        /// DetailList and DetailListSummary take the same ExchangeRemainDetailScanReqRO; passing
        /// one instance to both keeps the rows and the totals on the same filter.
        /// </summary>
        [PostMapping("detailList",ContentType = "application/json")]
        RemoteResponse<HttpRemote<List<ExchangeRemainDetailRespRO>>> DetailList(ExchangeRemainDetailScanReqRO exchangeRemainDetailScanReqRo);

        [PostMapping("detailListSummary", ContentType = "application/json")]
        RemoteResponse<HttpRemote<ExchangeRemainDetailSummaryRespRO>> DetailListSummary(ExchangeRemainDetailScanReqRO exchangeRemainDetailScanReqRo);

        /// <summary>
        /// Shipper-level rows; ShipperListSummary takes the same request object and returns one
        /// object instead of a list.
        /// </summary>
        [PostMapping("shipperList", ContentType = "application/json")]
        RemoteResponse<HttpRemote<List<ExchangeRemainShipperRespRO>>> ShipperList(ExchangeRemainShipperNameScanReqRO exchangeRemainShipperNameScanReqRo);

        [PostMapping("shipperListSummary", ContentType = "application/json")]
        RemoteResponse<HttpRemote<ExchangeRemainShipperSummaryRespRO>> ShipperListSummary(ExchangeRemainShipperNameScanReqRO exchangeRemainShipperNameScanReqRo);

        /// <summary>
        /// Only a shipperId is sent here, and each element is a ProductRespRO rather than one of
        /// the ExchangeRemain response types.
        /// </summary>
        [PostMapping("listSimpleProductByShipper")]
        RemoteResponse<HttpRemote<List<ProductRespRO>>> ListSimpleProductByShipper(string shipperId);

        /// <summary>
        /// This pair groups products under a shipper; ListGatherShipperByProduct further down
        /// groups shippers under a product and takes its own request type.
        /// </summary>
        [PostMapping("listGatherProductByShipper", ContentType = "application/json")]
        RemoteResponse<HttpRemote<List<ExchangeRemainProductGatherRespRO>>> ListGatherProductByShipper(ExchangeRemainShipperGatherScanReqRO exchangeRemainShipperGatherScanReqRo);

        [PostMapping("listGatherProductSummaryByShipper", ContentType = "application/json")]
        RemoteResponse<HttpRemote<ExchangeRemainProductGatherSummaryRespRO>> ListGatherProductSummaryByShipper(ExchangeRemainShipperGatherScanReqRO exchangeRemainShipperGatherScanReqRo);

        [PostMapping("productList", ContentType = "application/json")]
        RemoteResponse<HttpRemote<List<ExchangeRemainProductRespRO>>> ProductList(ExchangeRemainProductNameScanReqRO exchangeRemainProductNameScanReqRo);

        [PostMapping("productListSummary", ContentType = "application/json")]
        RemoteResponse<HttpRemote<ExchangeRemainProductSummaryRespRO>> ProductListSummary(ExchangeRemainProductNameScanReqRO exchangeRemainProductNameScanReqRo);

        /// <summary>
        /// Takes productId and featureId as plain strings and returns ShipperRespRO elements, with
        /// no summary counterpart.
        /// </summary>
        [PostMapping("listShipperByProduct")]
        RemoteResponse<HttpRemote<List<ShipperRespRO>>> ListShipperByProduct(string productId,string featureId);

        [PostMapping("listGatherShipperByProduct", ContentType = "application/json")]
        RemoteResponse<HttpRemote<List<ExchangeRemainShipperGatherRespRO>>> ListGatherShipperByProduct(ExchangeRemainProductGatherScanReqRO exchangeRemainProductGatherScanReqRo);

        [PostMapping("listGatherShipperSummaryByProduct", ContentType = "application/json")]
        RemoteResponse<HttpRemote<ExchangeRemainShipperGatherSummaryRespRO>> ListGatherShipperSummaryByProduct(ExchangeRemainProductGatherScanReqRO exchangeRemainProductGatherScanReqRo);

        /// <summary>
        /// Looks up traders for a product and shipper together; ListTraderSummaryByProductShipper
        /// takes the same request object for the totals.
        /// </summary>
        [PostMapping("listTraderByProductShipper", ContentType = "application/json")]
        RemoteResponse<HttpRemote<List<ExchangeRemainProductShipperTraderRespRO>>> ListTraderByProductShipper(ExchangeRemainTraderByProductShipperScanReqRO exchangeRemainTraderByProductShipperScanReqRo);

        [PostMapping("listTraderSummaryByProductShipper", ContentType = "application/json")]
        RemoteResponse<HttpRemote<ExchangeRemainProductShipperTraderSummaryRespRO>> ListTraderSummaryByProductShipper(ExchangeRemainTraderByProductShipperScanReqRO exchangeRemainTraderByProductShipperScanReqRo);

        /// <summary>
        /// FormList has no summary counterpart, unlike every other method here that takes a request
        /// object.
        /// </summary>
        [PostMapping("formList", ContentType = "application/json")]
        RemoteResponse<HttpRemote<List<ExchangeRemainFormRespRO>>> FormList(ExchangeRemainFormScanReqRO exchangeRemainFormScanReqRo);

        [PostMapping("traderList", ContentType = "application/json")]
        RemoteResponse<HttpRemote<List<ExchangeRemainTraderRespRO>>> TraderList(ExchangeRemainTraderScanReqRO exchangeRemainTraderScanReqRo);

        [PostMapping("traderListSummary", ContentType = "application/json")]
        RemoteResponse<HttpRemote<ExchangeRemainTraderSummaryRespRO>> TraderListSummary(ExchangeRemainTraderScanReqRO exchangeRemainTraderScanReqRo);

        /// <summary>
        /// Returns the same element type as ListFeatureByProductShipper but takes productId first,
        /// so the two are easy to confuse when one call is swapped for the other.
        /// </summary>
        [PostMapping("productFeatureRemainList")]
        RemoteResponse<HttpRemote<List<ExchangeRemainProductFeatureRespRO>>> ProductFeatureRemainList(string productId, string shipperId);
    }
}
