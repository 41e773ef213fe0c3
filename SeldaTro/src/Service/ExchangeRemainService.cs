/*
 * Runs remote queries for collected, sold and remaining volumes, prices and tonnage, grouped by
 * shipper, product and product feature, and prints two table reports from view data the caller has
 * already built. Each query method copies its arguments into a request object and calls one method
 * of the injected ExchangeRemainHttpService. It then checks the response in four fixed steps and
 * copies the payload into view objects wrapped in BizVo.Success. Most list queries have a summary
 * partner that sends the same filters, usually without paging, to a sibling endpoint. PrintForm
 * and PrintInfo instead read the printer configuration, build a Framework.Stamp.Printer, lay out
 * heading, rows and totals, then call Start.
 */
using SeldaTro.Model.Remote;
using SeldaTro.Model.Remote.RBO;
using SeldaTro.Model.Remote.RDTO;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using Valnetia.SDK.Inject.Annotation;
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Linq;
using SDK = Valnetia.SDK;
using Framework = Valnetia.Framework;

namespace SeldaTro.Service
{
    /// <summary>
    /// The class keeps no state of its own apart from the injected HTTP service property. Every
    /// method builds fresh request, view and printer objects on each call, so no result from one
    /// call leaks into the next through fields of this class.
    /// </summary>
    [InjectService]
    public class ExchangeRemainService
    {
        /// <summary>
        /// Every query method below calls this property without checking it for null, so it must be
        /// assigned before any query runs. The print methods do not use it: they get their
        /// configuration through GBiz services instead.
        /// </summary>
        [InjectProperty]
        public ExchangeRemainHttpService ExchangeRemainHttpService { set; get; }

        /// <summary>
        /// Returns one page of detail rows for a time range, filtered by shipper, product and
        /// feature id lists. pageIndex defaults to 1 and pageSize to 30, and both are sent
        /// unchanged in the request. Each row keeps all three identities (shipper, product,
        /// feature) together with collect, sale and remain figures. GetDetailSummaryBy sends the
        /// same filters without paging and returns the totals for the whole filtered set.
        /// </summary>
        public BizVo<List<ShipperProductVo>> GetDetailByPage(string sTime, string eTime, List<string> shipperIdList, List<string> productIdList, List<string> featureIdList, int pageIndex = 1, int pageSize = 30)
        {
            // The list is created before the remote call but is returned only on the success path.
            // Every failure branch below returns a fresh BizVo.Failure instead.
            List<ShipperProductVo> shipperProductVoList = new List<ShipperProductVo>();

            // The string and list arguments are assigned as they are, with no trimming or null
            // replacement. Whatever the caller passes, including null lists, reaches DetailList
            // unchanged.
            ExchangeRemainDetailScanReqRO exchangeRemainDetailScanReqRO = new ExchangeRemainDetailScanReqRO();
            exchangeRemainDetailScanReqRO.StartTime = sTime;
            exchangeRemainDetailScanReqRO.EndTime = eTime;
            exchangeRemainDetailScanReqRO.ShipperIdList = shipperIdList;
            exchangeRemainDetailScanReqRO.ProductIdList = productIdList;
            exchangeRemainDetailScanReqRO.FeatureIdList = featureIdList;
            exchangeRemainDetailScanReqRO.PageIndex = pageIndex;
            exchangeRemainDetailScanReqRO.PageSize = pageSize;

            // This is the only remote call in the method. Everything after it works only on the
            // returned RemoteResponse, and the method never retries.
            SDK.Remote.RemoteResponse<HttpRemote<List<ExchangeRemainDetailRespRO>>> remoteResponse = ExchangeRemainHttpService.DetailList(exchangeRemainDetailScanReqRO);
            // The first of four checks repeated in every query method. A null response object is
            // the only case reported with the fixed code 1500 and the network-problem message, so
            // callers can tell this case apart from server errors by that code.
            if (remoteResponse == null)
            {
                return BizVo.Failure<List<ShipperProductVo>>(1500, "您的网络状态异常，请检查后重试！");
            }
            // A non-200 HTTP status fails with a message but no explicit code. The body is never
            // read on this branch, so any error text the server put into its payload is dropped
            // here.
            if (remoteResponse.StatusCode != SDK.Remote.HttpStatus.HTTP_OK)
            {
                return BizVo.Failure<List<ShipperProductVo>>("服务器发生错了");
            }
            HttpRemote<List<ExchangeRemainDetailRespRO>> httpRemote = remoteResponse.Body;
            // A 200 response whose body did not come back as an HttpRemote object is reported as
            // invalid data. Checking it here keeps the Code read below from running on null.
            if (httpRemote == null)
            {
                return BizVo.Failure<List<ShipperProductVo>>("服务器发生错了,原因：无效数据");
            }
            // 1000 is the only business code accepted as success. Any other value is passed
            // through with the server's own Mistake text. For example, Code 2003 with Mistake "x"
            // becomes BizVo.Failure(2003, "x") unchanged.
            if (httpRemote.Code != 1000)
            {
                return BizVo.Failure<List<ShipperProductVo>>(httpRemote.Code, httpRemote.Mistake);
            }
            List<ExchangeRemainDetailRespRO> exchangeRemainDetailRespROList = httpRemote.Data;
            // Rows are mapped one for one in the order the server returned them. No sorting,
            // filtering or merging of duplicate ids happens here.
            foreach (ExchangeRemainDetailRespRO exchangeRemainDetailRespRO in exchangeRemainDetailRespROList)
            {
                ShipperProductVo shipperProductVo = new ShipperProductVo();
                // The id and name pairs for shipper, product and feature are copied as given.
                // ProductFeatureId and ProductFeatureName on the view take the response's
                // FeatureId and FeatureName.
                shipperProductVo.ShipperId = exchangeRemainDetailRespRO.ShipperId;
                shipperProductVo.ShipperName = exchangeRemainDetailRespRO.ShipperName;

                shipperProductVo.ProductId = exchangeRemainDetailRespRO.ProductId;
                shipperProductVo.ProductName = exchangeRemainDetailRespRO.ProductName;

                shipperProductVo.ProductFeatureId = exchangeRemainDetailRespRO.FeatureId;
                shipperProductVo.ProductFeatureName = exchangeRemainDetailRespRO.FeatureName;

                // GetValueOrDefault turns a missing number into its type's default, zero for
                // numeric types. A missing collect volume and a real zero therefore look the same
                // to the caller. The same rule applies to every nullable numeric field in this
                // file.
                shipperProductVo.CollectVolume = exchangeRemainDetailRespRO.CollectVolume.GetValueOrDefault();
                shipperProductVo.CollectPrice = exchangeRemainDetailRespRO.CollectPrice.GetValueOrDefault();
                shipperProductVo.CollectAvgPrice = exchangeRemainDetailRespRO.CollectAvgPrice.GetValueOrDefault();

                shipperProductVo.SaleVolume = exchangeRemainDetailRespRO.SaleVolume.GetValueOrDefault();
                shipperProductVo.SalePrice = exchangeRemainDetailRespRO.SalePrice.GetValueOrDefault();
                shipperProductVo.SaleAvgPrice = exchangeRemainDetailRespRO.SaleAvgPrice.GetValueOrDefault();

                // The remain group carries four values (volume, price, tonnage, average price),
                // one more than the collect and sale groups, which have no tonnage here.
                shipperProductVo.RemainVolume = exchangeRemainDetailRespRO.RemainVolume.GetValueOrDefault();
                shipperProductVo.RemainPrice = exchangeRemainDetailRespRO.RemainPrice.GetValueOrDefault();
                shipperProductVo.RemainTonnage = exchangeRemainDetailRespRO.RemainTonnage.GetValueOrDefault();
                shipperProductVo.RemainAvgPrice = exchangeRemainDetailRespRO.RemainAvgPrice.GetValueOrDefault();

                shipperProductVoList.Add(shipperProductVo);
            }

            return BizVo.Success<List<ShipperProductVo>>(shipperProductVoList);
        }

        /// <summary>
        /// Returns the totals that match GetDetailByPage's filters. Only the time range and the
        /// three id lists are sent; PageIndex and PageSize stay unset on the request, so the totals
        /// are not limited to one page.
        /// </summary>
        public BizVo<RemainDetailSummaryVo> GetDetailSummaryBy(string sTime, string eTime, List<string> shipperIdList, List<string> productIdList, List<string> featureIdList)
        {
            // A single summary object is filled from the response and returned. Average prices are
            // not part of this summary; only the volume, price, tonnage and count fields are
            // copied.
            RemainDetailSummaryVo remainDetailSummaryVo = new RemainDetailSummaryVo();

            ExchangeRemainDetailScanReqRO exchangeRemainDetailScanReqRO = new ExchangeRemainDetailScanReqRO();
            exchangeRemainDetailScanReqRO.StartTime = sTime;
            exchangeRemainDetailScanReqRO.EndTime = eTime;
            exchangeRemainDetailScanReqRO.ShipperIdList = shipperIdList;
            exchangeRemainDetailScanReqRO.ProductIdList = productIdList;
            exchangeRemainDetailScanReqRO.FeatureIdList = featureIdList;

            SDK.Remote.RemoteResponse<HttpRemote<ExchangeRemainDetailSummaryRespRO>> remoteResponse = ExchangeRemainHttpService.DetailListSummary(exchangeRemainDetailScanReqRO);
            if (remoteResponse == null)
            {
                return BizVo.Failure<RemainDetailSummaryVo>(1500, "您的网络状态异常，请检查后重试！");
            }
            if (remoteResponse.StatusCode != SDK.Remote.HttpStatus.HTTP_OK)
            {
                return BizVo.Failure<RemainDetailSummaryVo>("服务器发生错了");
            }
            HttpRemote<ExchangeRemainDetailSummaryRespRO> httpRemote = remoteResponse.Body;
            if (httpRemote == null)
            {
                return BizVo.Failure<RemainDetailSummaryVo>("服务器发生错了,原因：无效数据");
            }
            if (httpRemote.Code != 1000)
            {
                return BizVo.Failure<RemainDetailSummaryVo>(httpRemote.Code, httpRemote.Mistake);
            }
            ExchangeRemainDetailSummaryRespRO exchangeRemainDetailSummaryRespRO = httpRemote.Data;

            // The response's CollectVolume and CollectPrice go into the Total-prefixed view
            // fields. The sale and remain groups below follow the same renaming, and remain has
            // volume and tonnage but no price.
            remainDetailSummaryVo.TotalCollectVolume = exchangeRemainDetailSummaryRespRO.CollectVolume.GetValueOrDefault();
            remainDetailSummaryVo.TotalCollectPrice = exchangeRemainDetailSummaryRespRO.CollectPrice.GetValueOrDefault();
          
            remainDetailSummaryVo.TotalSaleVolume = exchangeRemainDetailSummaryRespRO.SaleVolume.GetValueOrDefault();
            remainDetailSummaryVo.TotalSalePrice = exchangeRemainDetailSummaryRespRO.SalePrice.GetValueOrDefault();

            remainDetailSummaryVo.TotalRemainVolume = exchangeRemainDetailSummaryRespRO.RemainVolume.GetValueOrDefault();
            remainDetailSummaryVo.TotalRemainTonnage = exchangeRemainDetailSummaryRespRO.RemainTonnage.GetValueOrDefault();

            // These four counts come straight from the server. Nothing here derives them from the
            // detail list, so they can differ from what a single page of GetDetailByPage shows.
            remainDetailSummaryVo.TotalShipperNumber = exchangeRemainDetailSummaryRespRO.ShipperCount.GetValueOrDefault();
            remainDetailSummaryVo.TotalOrderNumber = exchangeRemainDetailSummaryRespRO.OrderCount.GetValueOrDefault();
            remainDetailSummaryVo.TotalProductNumber = exchangeRemainDetailSummaryRespRO.ProductCount.GetValueOrDefault();
            remainDetailSummaryVo.TotalProductFeatureNumber = exchangeRemainDetailSummaryRespRO.FeatureCount.GetValueOrDefault();

            return BizVo.Success<RemainDetailSummaryVo>(remainDetailSummaryVo);
        }

        /// <summary>
        /// Pages through shippers whose name matches keyword. The keyword is sent in the request's
        /// ShipperName field with the page index and size, which default to 1 and 30. Each shipper
        /// row carries contact fields, product and feature counts and remain volume and tonnage.
        /// </summary>
        public BizVo<List<RemainShipperInfoVo>> GetRemainInfoByShipperPage(string keyword, int pageIndex = 1, int pageSize = 30)
        {
            List<RemainShipperInfoVo> remainShipperInfoVoList = new List<RemainShipperInfoVo>();

            ExchangeRemainShipperNameScanReqRO exchangeRemainShipperNameScanReqRO = new ExchangeRemainShipperNameScanReqRO();
            // keyword is sent unchanged. Matching rules, such as partial or case-insensitive
            // matching, are decided by the ShipperList endpoint and not here.
            exchangeRemainShipperNameScanReqRO.ShipperName = keyword;
            exchangeRemainShipperNameScanReqRO.PageIndex = pageIndex;
            exchangeRemainShipperNameScanReqRO.PageSize = pageSize;
            SDK.Remote.RemoteResponse<HttpRemote<List<ExchangeRemainShipperRespRO>>> remoteResponse = ExchangeRemainHttpService.ShipperList(exchangeRemainShipperNameScanReqRO);
            if (remoteResponse == null)
            {
                return BizVo.Failure<List<RemainShipperInfoVo>>(1500, "您的网络状态异常，请检查后重试！");
            }
            if (remoteResponse.StatusCode != SDK.Remote.HttpStatus.HTTP_OK)
            {
                return BizVo.Failure<List<RemainShipperInfoVo>>("服务器发生错了");
            }
            HttpRemote<List<ExchangeRemainShipperRespRO>> httpRemote = remoteResponse.Body;
            if (httpRemote == null)
            {
                return BizVo.Failure<List<RemainShipperInfoVo>>("服务器发生错了,原因：无效数据");
            }
            if (httpRemote.Code != 1000)
            {
                return BizVo.Failure<List<RemainShipperInfoVo>>(httpRemote.Code, httpRemote.Mistake);
            }
            List<ExchangeRemainShipperRespRO> exchangeRemainShipperRespROList = httpRemote.Data;

            // One RemainShipperInfoVo is produced for each response row, in server order. The
            // phone and image URL strings are copied as returned.
            foreach (ExchangeRemainShipperRespRO exchangeRemainShipperRespRO in exchangeRemainShipperRespROList)
            {
                RemainShipperInfoVo remainShipperInfoVo = new RemainShipperInfoVo();
                remainShipperInfoVo.ShipperId = exchangeRemainShipperRespRO.ShipperId;
                remainShipperInfoVo.ShipperName = exchangeRemainShipperRespRO.ShipperName;
                remainShipperInfoVo.ShipperPhone = exchangeRemainShipperRespRO.ShipperPhone;
                remainShipperInfoVo.ShipperImgUrl = exchangeRemainShipperRespRO.ShipperImgUrl;

                // The ProductCount and FeatureCount of the response become ProductNumber and
                // FeatureNumber, defaulting to zero when missing.
                remainShipperInfoVo.ProductNumber = exchangeRemainShipperRespRO.ProductCount.GetValueOrDefault();
                remainShipperInfoVo.FeatureNumber = exchangeRemainShipperRespRO.FeatureCount.GetValueOrDefault();
                remainShipperInfoVo.RemainVolume = exchangeRemainShipperRespRO.RemainVolume.GetValueOrDefault();
                // The view property is spelled RemainTunnage and is filled from the response's
                // RemainTonnage. A search for "Tonnage" on the view side will not find it.
                remainShipperInfoVo.RemainTunnage = exchangeRemainShipperRespRO.RemainTonnage.GetValueOrDefault();

                remainShipperInfoVoList.Add(remainShipperInfoVo);
            }


            return BizVo.Success<List<RemainShipperInfoVo>>(remainShipperInfoVoList);
        }

        /// <summary>
        /// Returns totals for the same shipper-name keyword used by GetRemainInfoByShipperPage.
        /// Only ShipperName is set on the request, so no paging is applied to the totals.
        /// </summary>
        public BizVo<RemainShipperInfoSummaryVo> GetRemainInfoSummaryByShipper(string keyword)
        {
            RemainShipperInfoSummaryVo remainShipperInfoSummaryVo = new RemainShipperInfoSummaryVo();

            ExchangeRemainShipperNameScanReqRO exchangeRemainShipperNameScanReqRO = new ExchangeRemainShipperNameScanReqRO();
            exchangeRemainShipperNameScanReqRO.ShipperName = keyword;
            SDK.Remote.RemoteResponse<HttpRemote<ExchangeRemainShipperSummaryRespRO>> remoteResponse = ExchangeRemainHttpService.ShipperListSummary(exchangeRemainShipperNameScanReqRO);
            if (remoteResponse == null)
            {
                return BizVo.Failure<RemainShipperInfoSummaryVo>(1500, "您的网络状态异常，请检查后重试！");
            }
            if (remoteResponse.StatusCode != SDK.Remote.HttpStatus.HTTP_OK)
            {
                return BizVo.Failure<RemainShipperInfoSummaryVo>("服务器发生错了");
            }
            HttpRemote<ExchangeRemainShipperSummaryRespRO> httpRemote = remoteResponse.Body;
            if (httpRemote == null)
            {
                return BizVo.Failure<RemainShipperInfoSummaryVo>("服务器发生错了,原因：无效数据");
            }
            if (httpRemote.Code != 1000)
            {
                return BizVo.Failure<RemainShipperInfoSummaryVo>(httpRemote.Code, httpRemote.Mistake);
            }
            ExchangeRemainShipperSummaryRespRO exchangeRemainShipperSummaryRespRO = httpRemote.Data;

            // Four totals are filled: product count, shipper count, remain volume and remain
            // tonnage. The view's TotalRemainTunnage takes the response's RemainTonnage.
            remainShipperInfoSummaryVo.TotalProductNumber = exchangeRemainShipperSummaryRespRO.ProductCount.GetValueOrDefault();
            remainShipperInfoSummaryVo.TotalShipperNumber = exchangeRemainShipperSummaryRespRO.ShipperCount.GetValueOrDefault();
            remainShipperInfoSummaryVo.TotalRemainVolume = exchangeRemainShipperSummaryRespRO.RemainVolume.GetValueOrDefault();
            remainShipperInfoSummaryVo.TotalRemainTunnage = exchangeRemainShipperSummaryRespRO.RemainTonnage.GetValueOrDefault();

            return BizVo.Success<RemainShipperInfoSummaryVo>(remainShipperInfoSummaryVo);
        }

        /// <summary>
        /// Lists a shipper's products, each with its feature list. No request object is built:
        /// shipperId goes straight to ListSimpleProductByShipper. Unlike most queries here, an
        /// empty result is guarded before mapping.
        /// </summary>
        public BizVo<List<ProductVo>> GetProductSimpleListByShipperId(string shipperId)
        {
            SDK.Remote.RemoteResponse<HttpRemote<List<ProductRespRO>>> remoteResponse = ExchangeRemainHttpService.ListSimpleProductByShipper(shipperId);
            if (remoteResponse == null)
            {
                return BizVo.Failure<List<ProductVo>>(1500, "您的网络状态异常，请检查后重试！");
            }
            if (remoteResponse.StatusCode != SDK.Remote.HttpStatus.HTTP_OK)
            {
                return BizVo.Failure<List<ProductVo>>("服务器发生错了");
            }
            HttpRemote<List<ProductRespRO>> httpRemote = remoteResponse.Body;
            if (httpRemote == null)
            {
                return BizVo.Failure<List<ProductVo>>("服务器发生错了,原因：无效数据");
            }
            if (httpRemote.Code != 1000)
            {
                return BizVo.Failure<List<ProductVo>>(httpRemote.Code, httpRemote.Mistake);
            }
            // The result list is created only after all four response checks have passed. A
            // failure therefore never carries a partial list.
            List<ProductVo> productVoList = new List<ProductVo>();
            List<ProductRespRO> productRespROList = httpRemote.Data;
            // A null or empty Data list gives a success holding an empty list rather than a
            // failure, so callers can always iterate the result.
            if (productRespROList != null && productRespROList.Count > 0)
            {
                foreach (ProductRespRO productRespRO in productRespROList)
                {
                    // A missing Enabled value becomes 1, while an explicit 0 from the server is
                    // kept. For example, null gives 1 and 0 gives 0. The response's ImgUrl is
                    // renamed to ImageUrl.
                    ProductVo productVo = new ProductVo
                    {
                        Id = productRespRO.Id,
                        Name = productRespRO.Name,
                        Enabled = productRespRO.Enabled ?? 1,
                        ImageUrl = productRespRO.ImgUrl,
                        AddTime = productRespRO.AddTime,
                        LastUpdateTime = productRespRO.LastUpdateTime
                    };
                    // A product with a null feature list still receives an empty ProductFeatures
                    // list, never null. Code that reads productVo.ProductFeatures needs no null
                    // check after this method.
                    List<ProductFeatureRespRO> productFeatureRespROList = productRespRO.ProductFeatureList;
                    List<ProductFeatureVo> productFeatureVoList = new List<ProductFeatureVo>();
                    if (productFeatureRespROList != null)
                    {
                        foreach (ProductFeatureRespRO productFeatureRespRO in productFeatureRespROList)
                        {
                            // PrepareSingleVolume, FixSinglePrice and RankDifferPrice are copied
                            // as they are, without GetValueOrDefault. Only Sequence is defaulted,
                            // to zero when missing.
                            ProductFeatureVo productFeatureVo = new ProductFeatureVo
                            {
                                Id = productFeatureRespRO.Id,
                                Name = productFeatureRespRO.Name,
                                PrepareSingleVolume = productFeatureRespRO.PrepareSingleVolume,
                                FixSinglePrice = productFeatureRespRO.FixSinglePrice,
                                RankDifferPrice = productFeatureRespRO.RankDifferPrice,
                                Sequence = productFeatureRespRO.Sequence.GetValueOrDefault()
                            };
                            productFeatureVoList.Add(productFeatureVo);
                        }
                    }
                    // The feature list is attached after it is fully built, and then the product
                    // is added. Product order and feature order both follow the server response.
                    productVo.ProductFeatures = productFeatureVoList;
                    productVoList.Add(productVo);
                }
            }
            return BizVo.Success<List<ProductVo>>(productVoList);
        }

        /// <summary>
        /// Pages through one shipper's product and feature rows, optionally filtered by product and
        /// feature id lists. Paging defaults to 1 and 30. The request type is
        /// ExchangeRemainShipperGatherScanReqRO, which the summary method reuses with the same
        /// values.
        /// </summary>
        public BizVo<List<ShipperProductVo>> GetProductListByShipperId(string shipperId, List<string> productIdList, List<string> featureIdList, int pageIndex = 1, int pageSize = 30)
        {
            ExchangeRemainShipperGatherScanReqRO exchangeRemainShipperGatherScanReqRO = new ExchangeRemainShipperGatherScanReqRO();
            exchangeRemainShipperGatherScanReqRO.ShipperId = shipperId;
            exchangeRemainShipperGatherScanReqRO.ProductIdList = productIdList;
            exchangeRemainShipperGatherScanReqRO.FeatureIdList = featureIdList;
            exchangeRemainShipperGatherScanReqRO.PageIndex = pageIndex;
            exchangeRemainShipperGatherScanReqRO.PageSize = pageSize;
            SDK.Remote.RemoteResponse<HttpRemote<List<ExchangeRemainProductGatherRespRO>>> remoteResponse = ExchangeRemainHttpService.ListGatherProductByShipper(exchangeRemainShipperGatherScanReqRO);
            if (remoteResponse == null)
            {
                return BizVo.Failure<List<ShipperProductVo>>(1500, "您的网络状态异常，请检查后重试！");
            }
            if (remoteResponse.StatusCode != SDK.Remote.HttpStatus.HTTP_OK)
            {
                return BizVo.Failure<List<ShipperProductVo>>("服务器发生错了");
            }
            HttpRemote<List<ExchangeRemainProductGatherRespRO>> httpRemote = remoteResponse.Body;
            if (httpRemote == null)
            {
                return BizVo.Failure<List<ShipperProductVo>>("服务器发生错了,原因：无效数据");
            }
            if (httpRemote.Code != 1000)
            {
                return BizVo.Failure<List<ShipperProductVo>>(httpRemote.Code, httpRemote.Mistake);
            }
            // Created only after the checks pass. A null or empty Data list below leaves it empty
            // and still returns success.
            List<ShipperProductVo> shipperProductVoList = new List<ShipperProductVo>();
            List<ExchangeRemainProductGatherRespRO> exchangeRemainProductGatherRespROList = httpRemote.Data;
            if (exchangeRemainProductGatherRespROList != null && exchangeRemainProductGatherRespROList.Count > 0)
            {
                foreach (ExchangeRemainProductGatherRespRO exchangeRemainProductGatherRespRO in exchangeRemainProductGatherRespROList)
                {
                    ShipperProductVo shipperProductVo = new ShipperProductVo();
                    // Only the product and feature fields are filled; ShipperId and ShipperName
                    // are left at their defaults on each item. The single shipper is the one given
                    // in the request. FeatureSequence is copied here but not by GetDetailByPage.
                    shipperProductVo.ProductId = exchangeRemainProductGatherRespRO.ProductId;
                    shipperProductVo.ProductName = exchangeRemainProductGatherRespRO.ProductName;
                    shipperProductVo.ProductFeatureId = exchangeRemainProductGatherRespRO.FeatureId;
                    shipperProductVo.ProductFeatureName = exchangeRemainProductGatherRespRO.FeatureName;
                    shipperProductVo.ProductFeatureSequence = exchangeRemainProductGatherRespRO.FeatureSequence.GetValueOrDefault();

                    // Only volumes and tonnage are copied: collect volume, sale volume, remain
                    // volume and remain tonnage. Prices and average prices stay at their defaults
                    // on these items.
                    shipperProductVo.CollectVolume = exchangeRemainProductGatherRespRO.CollectVolume.GetValueOrDefault();
                    shipperProductVo.SaleVolume = exchangeRemainProductGatherRespRO.SaleVolume.GetValueOrDefault();

                    shipperProductVo.RemainVolume = exchangeRemainProductGatherRespRO.RemainVolume.GetValueOrDefault();
                    shipperProductVo.RemainTonnage = exchangeRemainProductGatherRespRO.RemainTonnage.GetValueOrDefault();

                    shipperProductVoList.Add(shipperProductVo);
                }
            }
            return BizVo.Success<List<ShipperProductVo>>(shipperProductVoList);
        }

        /// <summary>
        /// Totals for GetProductListByShipperId's filters. Unlike the other summary methods, this
        /// one also sends pageIndex and pageSize, defaulting to 1 and 30, in the request to
        /// ListGatherProductSummaryByShipper.
        /// </summary>
        public BizVo<RemainDetailSummaryVo> GetProductListSummaryByShipperId(string shipperId, List<string> productIdList, List<string> featureIdList, int pageIndex = 1, int pageSize = 30)
        {
            RemainDetailSummaryVo remainDetailSummaryVo = new RemainDetailSummaryVo();
            ExchangeRemainShipperGatherScanReqRO exchangeRemainShipperGatherScanReqRO = new ExchangeRemainShipperGatherScanReqRO();
            exchangeRemainShipperGatherScanReqRO.ShipperId = shipperId;
            exchangeRemainShipperGatherScanReqRO.ProductIdList = productIdList;
            exchangeRemainShipperGatherScanReqRO.FeatureIdList = featureIdList;
            exchangeRemainShipperGatherScanReqRO.PageIndex = pageIndex;
            exchangeRemainShipperGatherScanReqRO.PageSize = pageSize;
            SDK.Remote.RemoteResponse<HttpRemote<ExchangeRemainProductGatherSummaryRespRO>> remoteResponse = ExchangeRemainHttpService.ListGatherProductSummaryByShipper(exchangeRemainShipperGatherScanReqRO);
            if (remoteResponse == null)
            {
                return BizVo.Failure<RemainDetailSummaryVo>(1500, "您的网络状态异常，请检查后重试！");
            }
            if (remoteResponse.StatusCode != SDK.Remote.HttpStatus.HTTP_OK)
            {
                return BizVo.Failure<RemainDetailSummaryVo>("服务器发生错了");
            }
            HttpRemote<ExchangeRemainProductGatherSummaryRespRO> httpRemote = remoteResponse.Body;
            if (httpRemote == null)
            {
                return BizVo.Failure<RemainDetailSummaryVo>("服务器发生错了,原因：无效数据");
            }
            if (httpRemote.Code != 1000)
            {
                return BizVo.Failure<RemainDetailSummaryVo>(httpRemote.Code, httpRemote.Mistake);
            }
            // Seven totals are filled: collect, sale and remain volume, remain tonnage, and
            // product, order and feature counts. TotalShipperNumber and the price totals of
            // RemainDetailSummaryVo are not set by this method.
            ExchangeRemainProductGatherSummaryRespRO exchangeRemainProductGatherSummaryRespRO = httpRemote.Data;
            remainDetailSummaryVo.TotalCollectVolume = exchangeRemainProductGatherSummaryRespRO.CollectVolume.GetValueOrDefault();
            remainDetailSummaryVo.TotalSaleVolume = exchangeRemainProductGatherSummaryRespRO.SaleVolume.GetValueOrDefault();

            remainDetailSummaryVo.TotalRemainVolume = exchangeRemainProductGatherSummaryRespRO.RemainVolume.GetValueOrDefault();
            remainDetailSummaryVo.TotalRemainTonnage = exchangeRemainProductGatherSummaryRespRO.RemainTonnage.GetValueOrDefault();

            remainDetailSummaryVo.TotalProductNumber = exchangeRemainProductGatherSummaryRespRO.ProductCount.GetValueOrDefault();
            remainDetailSummaryVo.TotalOrderNumber = exchangeRemainProductGatherSummaryRespRO.OrderCount.GetValueOrDefault();
            remainDetailSummaryVo.TotalProductFeatureNumber = exchangeRemainProductGatherSummaryRespRO.FeatureCount.GetValueOrDefault();

            return BizVo.Success<RemainDetailSummaryVo>(remainDetailSummaryVo);
        }

        /// <summary>
        /// Pages through the orders behind one shipper, product and feature combination, defaulting
        /// to page 1 of 30. GetTraderListByProductShipper sends the identical request to the same
        /// endpoint and differs only in returning ShipperExchangeOrderVo items.
        /// </summary>
        public BizVo<List<ProductExchangeOrderVo>> GetTraderListByShipperProduct(string shipperId, string productId, string featureId, int pageIndex = 1, int pageSize = 30)
        {
            // All three ids are single strings here, not lists. Whether a null id is allowed is
            // decided by ListTraderByProductShipper.
            ExchangeRemainTraderByProductShipperScanReqRO exchangeRemainTraderByProductShipperScanReqRO = new ExchangeRemainTraderByProductShipperScanReqRO();
            exchangeRemainTraderByProductShipperScanReqRO.ProductId = productId;
            exchangeRemainTraderByProductShipperScanReqRO.FeatureId = featureId;
            exchangeRemainTraderByProductShipperScanReqRO.ShipperId = shipperId;
            exchangeRemainTraderByProductShipperScanReqRO.PageIndex = pageIndex;
            exchangeRemainTraderByProductShipperScanReqRO.PageSize = pageSize;
            SDK.Remote.RemoteResponse<HttpRemote<List<ExchangeRemainProductShipperTraderRespRO>>> remoteResponse = ExchangeRemainHttpService.ListTraderByProductShipper(exchangeRemainTraderByProductShipperScanReqRO);
            if (remoteResponse == null)
            {
                return BizVo.Failure<List<ProductExchangeOrderVo>>(1500, "您的网络状态异常，请检查后重试！");
            }
            if (remoteResponse.StatusCode != SDK.Remote.HttpStatus.HTTP_OK)
            {
                return BizVo.Failure<List<ProductExchangeOrderVo>>("服务器发生错了");
            }
            HttpRemote<List<ExchangeRemainProductShipperTraderRespRO>> httpRemote = remoteResponse.Body;
            if (httpRemote == null)
            {
                return BizVo.Failure<List<ProductExchangeOrderVo>>("服务器发生错了,原因：无效数据");
            }
            if (httpRemote.Code != 1000)
            {
                return BizVo.Failure<List<ProductExchangeOrderVo>>(httpRemote.Code, httpRemote.Mistake);
            }

            List<ProductExchangeOrderVo> productExchangeOrderVoList = new List<ProductExchangeOrderVo>();

            List<ExchangeRemainProductShipperTraderRespRO> exchangeRemainProductShipperTraderRespROList = httpRemote.Data;
            // A null or empty Data list gives an empty success list.
            if (exchangeRemainProductShipperTraderRespROList != null && exchangeRemainProductShipperTraderRespROList.Count > 0)
            {
                foreach (var traderRespRO in exchangeRemainProductShipperTraderRespROList)
                {
                    // The response's Volume and Price become TotalVolume and TotalPrice on the
                    // view. OrderType is defaulted to zero when missing, while OrderTime and Sn
                    // are copied as they are.
                    ProductExchangeOrderVo productExchangeOrderVo = new ProductExchangeOrderVo
                    {
                        Id = traderRespRO.Id,
                        Sn = traderRespRO.Sn,
                        OrderType = traderRespRO.OrderType.GetValueOrDefault(),
                        OrderTime = traderRespRO.OrderTime,
                        TotalVolume = traderRespRO.Volume.GetValueOrDefault(),
                        TotalPrice = traderRespRO.Price.GetValueOrDefault(),
                        RemainVolume = traderRespRO.RemainVolume.GetValueOrDefault(),
                        RemainTonnage = traderRespRO.RemainTonnage.GetValueOrDefault()
                    };
                    productExchangeOrderVoList.Add(productExchangeOrderVo);
                }
            }
            return BizVo.Success<List<ProductExchangeOrderVo>>(productExchangeOrderVoList);
        }

        /// <summary>
        /// Returns order totals for one shipper, product and feature combination, without paging.
        /// The response type is shared with GetTraderListSummaryByProductShipper.
        /// </summary>
        public BizVo<ProductExchangeOrderSummaryVo> GetTraderListSummaryByShipperProduct(string shipperId, string productId, string featureId)
        {
            ExchangeRemainTraderByProductShipperScanReqRO exchangeRemainTraderByProductShipperScanReqRO = new ExchangeRemainTraderByProductShipperScanReqRO();
            exchangeRemainTraderByProductShipperScanReqRO.ProductId = productId;
            exchangeRemainTraderByProductShipperScanReqRO.FeatureId = featureId;
            exchangeRemainTraderByProductShipperScanReqRO.ShipperId = shipperId;
            SDK.Remote.RemoteResponse<HttpRemote<ExchangeRemainProductShipperTraderSummaryRespRO>> remoteResponse = ExchangeRemainHttpService.ListTraderSummaryByProductShipper(exchangeRemainTraderByProductShipperScanReqRO);
            if (remoteResponse == null)
            {
                return BizVo.Failure<ProductExchangeOrderSummaryVo>(1500, "您的网络状态异常，请检查后重试！");
            }
            if (remoteResponse.StatusCode != SDK.Remote.HttpStatus.HTTP_OK)
            {
                return BizVo.Failure<ProductExchangeOrderSummaryVo>("服务器发生错了");
            }
            HttpRemote<ExchangeRemainProductShipperTraderSummaryRespRO> httpRemote = remoteResponse.Body;
            if (httpRemote == null)
            {
                return BizVo.Failure<ProductExchangeOrderSummaryVo>("服务器发生错了,原因：无效数据");
            }
            if (httpRemote.Code != 1000)
            {
                return BizVo.Failure<ProductExchangeOrderSummaryVo>(httpRemote.Code, httpRemote.Mistake);
            }
            ExchangeRemainProductShipperTraderSummaryRespRO remainDetailSummaryRespRO = httpRemote.Data;
            // The summary object is created before the null check, so a null Data payload still
            // gives a success holding a summary with every field at its default.
            ProductExchangeOrderSummaryVo productExchangeOrderSummaryVo = new ProductExchangeOrderSummaryVo();
            if (remainDetailSummaryRespRO != null)
            {
                // These four values are assigned directly, without GetValueOrDefault, because the
                // response already uses Total-prefixed names. The same four are copied in
                // GetTraderListSummaryByProductShipper.
                productExchangeOrderSummaryVo.TotalCollectVolume = remainDetailSummaryRespRO.TotalCollectVolume;
                productExchangeOrderSummaryVo.TotalSaleVolume = remainDetailSummaryRespRO.TotalSaleVolume;
                productExchangeOrderSummaryVo.TotalOrderNumber = remainDetailSummaryRespRO.TotalOrderNumber;
                productExchangeOrderSummaryVo.TotalRemainVolume = remainDetailSummaryRespRO.TotalRemainVolume;

            }
            return BizVo.Success<ProductExchangeOrderSummaryVo>(productExchangeOrderSummaryVo);
        }

        /// <summary>
        /// Pages through product and feature rows whose product name matches keyword, defaulting to
        /// page 1 of 30. keyword is sent in the request's ProductName field.
        /// </summary>
        public BizVo<List<RemainProductInfoVo>> GetRemainProductByPage(string keyword, int pageIndex = 1, int pageSize = 30)
        {
            List<RemainProductInfoVo> remainProductInfoVoList = new List<RemainProductInfoVo>();

            ExchangeRemainProductNameScanReqRO exchangeRemainProductNameScanReqRO = new ExchangeRemainProductNameScanReqRO();
            exchangeRemainProductNameScanReqRO.ProductName = keyword;
            exchangeRemainProductNameScanReqRO.PageIndex = pageIndex;
            exchangeRemainProductNameScanReqRO.PageSize = pageSize;
            SDK.Remote.RemoteResponse<HttpRemote<List<ExchangeRemainProductRespRO>>> remoteResponse = ExchangeRemainHttpService.ProductList(exchangeRemainProductNameScanReqRO);
            if (remoteResponse == null)
            {
                return BizVo.Failure<List<RemainProductInfoVo>>(1500, "您的网络状态异常，请检查后重试！");
            }
            if (remoteResponse.StatusCode != SDK.Remote.HttpStatus.HTTP_OK)
            {
                return BizVo.Failure<List<RemainProductInfoVo>>("服务器发生错了");
            }
            HttpRemote<List<ExchangeRemainProductRespRO>> httpRemote = remoteResponse.Body;
            if (httpRemote == null)
            {
                return BizVo.Failure<List<RemainProductInfoVo>>("服务器发生错了,原因：无效数据");
            }
            if (httpRemote.Code != 1000)
            {
                return BizVo.Failure<List<RemainProductInfoVo>>(httpRemote.Code, httpRemote.Mistake);
            }
            List<ExchangeRemainProductRespRO> exchangeRemainProductRespROList = httpRemote.Data;

            foreach (ExchangeRemainProductRespRO exchangeRemainProductRespRO in exchangeRemainProductRespROList)
            {
                RemainProductInfoVo remainProductInfoVo = new RemainProductInfoVo();
                // Product identity, name and image URL come first, then the feature identity with
                // its sequence, which is defaulted to zero when missing.
                remainProductInfoVo.ProductId = exchangeRemainProductRespRO.ProductId;
                remainProductInfoVo.ProductName = exchangeRemainProductRespRO.ProductName;
                remainProductInfoVo.ProductImageUrl = exchangeRemainProductRespRO.ProductImageUrl;

                remainProductInfoVo.ProductFeatureId = exchangeRemainProductRespRO.FeatureId;
                remainProductInfoVo.ProductFeatureName = exchangeRemainProductRespRO.FeatureName;
                remainProductInfoVo.ProductFeatureSequence = exchangeRemainProductRespRO.FeatureSequence.GetValueOrDefault();

                // The counts and remain figures mirror the shipper-side rows of
                // GetRemainInfoByShipperPage. RemainTonnage is again stored as RemainTunnage.
                remainProductInfoVo.ProductNumber = exchangeRemainProductRespRO.ProductCount.GetValueOrDefault();
                remainProductInfoVo.ShipperNumber = exchangeRemainProductRespRO.ShipperCount.GetValueOrDefault();
                remainProductInfoVo.RemainVolume = exchangeRemainProductRespRO.RemainVolume.GetValueOrDefault();
                remainProductInfoVo.RemainTunnage = exchangeRemainProductRespRO.RemainTonnage.GetValueOrDefault();

                remainProductInfoVoList.Add(remainProductInfoVo);
            }


            return BizVo.Success<List<RemainProductInfoVo>>(remainProductInfoVoList);
        }

        /// <summary>
        /// Totals for the product-name keyword of GetRemainProductByPage. Only ProductName is set,
        /// so no paging applies.
        /// </summary>
        public BizVo<RemainProductInfoSummaryVo> GetRemainProductSummaryBy(string keyword)
        {
            RemainProductInfoSummaryVo remainProductInfoSummaryVo = new RemainProductInfoSummaryVo();

            ExchangeRemainProductNameScanReqRO exchangeRemainProductNameScanReqRO = new ExchangeRemainProductNameScanReqRO();
            exchangeRemainProductNameScanReqRO.ProductName = keyword;
            SDK.Remote.RemoteResponse<HttpRemote<ExchangeRemainProductSummaryRespRO>> remoteResponse = ExchangeRemainHttpService.ProductListSummary(exchangeRemainProductNameScanReqRO);
            if (remoteResponse == null)
            {
                return BizVo.Failure<RemainProductInfoSummaryVo>(1500, "您的网络状态异常，请检查后重试！");
            }
            if (remoteResponse.StatusCode != SDK.Remote.HttpStatus.HTTP_OK)
            {
                return BizVo.Failure<RemainProductInfoSummaryVo>("服务器发生错了");
            }
            HttpRemote<ExchangeRemainProductSummaryRespRO> httpRemote = remoteResponse.Body;
            if (httpRemote == null)
            {
                return BizVo.Failure<RemainProductInfoSummaryVo>("服务器发生错了,原因：无效数据");
            }
            if (httpRemote.Code != 1000)
            {
                return BizVo.Failure<RemainProductInfoSummaryVo>(httpRemote.Code, httpRemote.Mistake);
            }
            ExchangeRemainProductSummaryRespRO exchangeRemainProductSummaryRespRO = httpRemote.Data;

            // The four totals here are feature count, shipper count, remain volume and remain
            // tonnage. Unlike the shipper-side summary, it has no product count.
            remainProductInfoSummaryVo.TotalFeatureNumber = exchangeRemainProductSummaryRespRO.FeatureCount.GetValueOrDefault();
            remainProductInfoSummaryVo.TotalShipperNumber = exchangeRemainProductSummaryRespRO.ShipperCount.GetValueOrDefault();
            remainProductInfoSummaryVo.TotalRemainVolume = exchangeRemainProductSummaryRespRO.RemainVolume.GetValueOrDefault();
            remainProductInfoSummaryVo.TotalRemainTunnage = exchangeRemainProductSummaryRespRO.RemainTonnage.GetValueOrDefault();

            return BizVo.Success<RemainProductInfoSummaryVo>(remainProductInfoSummaryVo);
        }

        /// <summary>
        /// The product-side mirror of GetProductListByShipperId. For one product and feature it
        /// pages through the matching shippers, optionally limited to shipperIdList. Paging
        /// defaults to 1 and 30.
        /// </summary>
        public BizVo<List<ShipperProductVo>> GetDetailByProduct(string productId, string featureId, List<string> shipperIdList, int pageIndex = 1, int pageSize = 30)
        {
            ExchangeRemainProductGatherScanReqRO exchangeRemainProductGatherScanReqRO = new ExchangeRemainProductGatherScanReqRO();
            exchangeRemainProductGatherScanReqRO.ProductId = productId;
            exchangeRemainProductGatherScanReqRO.FeatureId = featureId;
            exchangeRemainProductGatherScanReqRO.ShipperIdList = shipperIdList;
            exchangeRemainProductGatherScanReqRO.PageIndex = pageIndex;
            exchangeRemainProductGatherScanReqRO.PageSize = pageSize;
            SDK.Remote.RemoteResponse<HttpRemote<List<ExchangeRemainShipperGatherRespRO>>> remoteResponse = ExchangeRemainHttpService.ListGatherShipperByProduct(exchangeRemainProductGatherScanReqRO);
            if (remoteResponse == null)
            {
                return BizVo.Failure<List<ShipperProductVo>>(1500, "您的网络状态异常，请检查后重试！");
            }
            if (remoteResponse.StatusCode != SDK.Remote.HttpStatus.HTTP_OK)
            {
                return BizVo.Failure<List<ShipperProductVo>>("服务器发生错了");
            }
            HttpRemote<List<ExchangeRemainShipperGatherRespRO>> httpRemote = remoteResponse.Body;
            if (httpRemote == null)
            {
                return BizVo.Failure<List<ShipperProductVo>>("服务器发生错了,原因：无效数据");
            }
            if (httpRemote.Code != 1000)
            {
                return BizVo.Failure<List<ShipperProductVo>>(httpRemote.Code, httpRemote.Mistake);
            }
            List<ShipperProductVo> shipperProductVoList = new List<ShipperProductVo>();
            List<ExchangeRemainShipperGatherRespRO> exchangeRemainShipperGatherRespROList = httpRemote.Data;
            if (exchangeRemainShipperGatherRespROList != null && exchangeRemainShipperGatherRespROList.Count > 0)
            {
                foreach (ExchangeRemainShipperGatherRespRO exchangeRemainShipperGatherRespRO in exchangeRemainShipperGatherRespROList)
                {
                    ShipperProductVo shipperProductVo = new ShipperProductVo();
                    // Only ShipperId and ShipperName are set for identity; the product and feature
                    // fields of each ShipperProductVo stay at their defaults. Volumes and tonnage
                    // are copied, prices are not.
                    shipperProductVo.ShipperId = exchangeRemainShipperGatherRespRO.ShipperId;
                    shipperProductVo.ShipperName = exchangeRemainShipperGatherRespRO.ShipperName;

                    shipperProductVo.CollectVolume = exchangeRemainShipperGatherRespRO.CollectVolume.GetValueOrDefault();
                    shipperProductVo.SaleVolume = exchangeRemainShipperGatherRespRO.SaleVolume.GetValueOrDefault();
                    shipperProductVo.RemainVolume = exchangeRemainShipperGatherRespRO.RemainVolume.GetValueOrDefault();
                    shipperProductVo.RemainTonnage = exchangeRemainShipperGatherRespRO.RemainTonnage.GetValueOrDefault();
                    shipperProductVoList.Add(shipperProductVo);
                }
            }
            return BizVo.Success<List<ShipperProductVo>>(shipperProductVoList);
        }

        /// <summary>
        /// Totals for GetDetailByProduct's filters without paging. The request carries the same
        /// product id, feature id and shipper list.
        /// </summary>
        public BizVo<RemainDetailSummaryVo> GetDetailSummaryByProduct(string productId, string featureId, List<string> shipperIdList)
        {
            RemainDetailSummaryVo remainDetailSummaryVo = new RemainDetailSummaryVo();

            ExchangeRemainProductGatherScanReqRO exchangeRemainProductGatherScanReqRO = new ExchangeRemainProductGatherScanReqRO();
            exchangeRemainProductGatherScanReqRO.ProductId = productId;
            exchangeRemainProductGatherScanReqRO.FeatureId = featureId;
            exchangeRemainProductGatherScanReqRO.ShipperIdList = shipperIdList;
            SDK.Remote.RemoteResponse<HttpRemote<ExchangeRemainShipperGatherSummaryRespRO>> remoteResponse = ExchangeRemainHttpService.ListGatherShipperSummaryByProduct(exchangeRemainProductGatherScanReqRO);
            if (remoteResponse == null)
            {
                return BizVo.Failure<RemainDetailSummaryVo>(1500, "您的网络状态异常，请检查后重试！");
            }
            if (remoteResponse.StatusCode != SDK.Remote.HttpStatus.HTTP_OK)
            {
                return BizVo.Failure<RemainDetailSummaryVo>("服务器发生错了");
            }
            HttpRemote<ExchangeRemainShipperGatherSummaryRespRO> httpRemote = remoteResponse.Body;
            if (httpRemote == null)
            {
                return BizVo.Failure<RemainDetailSummaryVo>("服务器发生错了,原因：无效数据");
            }
            if (httpRemote.Code != 1000)
            {
                return BizVo.Failure<RemainDetailSummaryVo>(httpRemote.Code, httpRemote.Mistake);
            }
            ExchangeRemainShipperGatherSummaryRespRO exchangeRemainShipperGatherSummaryRespRO = httpRemote.Data;
            // Six totals are set, including TotalShipperNumber and TotalOrderNumber. Product and
            // feature counts stay at their defaults because this response is already scoped to one
            // product and feature.
            remainDetailSummaryVo.TotalCollectVolume = exchangeRemainShipperGatherSummaryRespRO.CollectVolume.GetValueOrDefault();
            remainDetailSummaryVo.TotalSaleVolume = exchangeRemainShipperGatherSummaryRespRO.SaleVolume.GetValueOrDefault();

            remainDetailSummaryVo.TotalShipperNumber = exchangeRemainShipperGatherSummaryRespRO.ShipperCount.GetValueOrDefault();

            remainDetailSummaryVo.TotalRemainVolume = exchangeRemainShipperGatherSummaryRespRO.RemainVolume.GetValueOrDefault();
            remainDetailSummaryVo.TotalRemainTonnage = exchangeRemainShipperGatherSummaryRespRO.RemainTonnage.GetValueOrDefault();
            remainDetailSummaryVo.TotalOrderNumber = exchangeRemainShipperGatherSummaryRespRO.OrderCount.GetValueOrDefault();

            return BizVo.Success<RemainDetailSummaryVo>(remainDetailSummaryVo);
        }

        /// <summary>
        /// Returns the shippers linked to a product and feature as id and name pairs, for example
        /// to fill the shipper filter of GetDetailByProduct. Both ids are passed straight to
        /// ListShipperByProduct, and null or empty Data gives an empty success list.
        /// </summary>
        public BizVo<List<ShipperVo>> GetShipperListByProduct(string productId, string featureId)
        {
            SDK.Remote.RemoteResponse<HttpRemote<List<ShipperRespRO>>> remoteResponse = ExchangeRemainHttpService.ListShipperByProduct(productId, featureId);
            if (remoteResponse == null)
            {
                return BizVo.Failure<List<ShipperVo>>(1500, "您的网络状态异常，请检查后重试！");
            }
            if (remoteResponse.StatusCode != SDK.Remote.HttpStatus.HTTP_OK)
            {
                return BizVo.Failure<List<ShipperVo>>("服务器发生错了");
            }
            HttpRemote<List<ShipperRespRO>> httpRemote = remoteResponse.Body;
            if (httpRemote == null)
            {
                return BizVo.Failure<List<ShipperVo>>("服务器发生错了,原因：无效数据");
            }
            if (httpRemote.Code != 1000)
            {
                return BizVo.Failure<List<ShipperVo>>(httpRemote.Code, httpRemote.Mistake);
            }
            List<ShipperVo> shipperVoList = new List<ShipperVo>();
            List<ShipperRespRO> shipperRespROList = httpRemote.Data;
            if (shipperRespROList != null && shipperRespROList.Count > 0)
            {
                foreach (ShipperRespRO shipperRespRO in shipperRespROList)
                {
                    ShipperVo shipperVo = new ShipperVo();
                    shipperVo.Id = shipperRespRO.Id;
                    shipperVo.Name = shipperRespRO.Name;
                    shipperVoList.Add(shipperVo);
                }
            }
            return BizVo.Success<List<ShipperVo>>(shipperVoList);
        }

        /// <summary>
        /// Sends the same request to the same ListTraderByProductShipper endpoint as
        /// GetTraderListByShipperProduct, with the same defaults of page 1 and size 30. It maps
        /// each row into ShipperExchangeOrderVo instead of ProductExchangeOrderVo.
        /// </summary>
        public BizVo<List<ShipperExchangeOrderVo>> GetTraderListByProductShipper(string shipperId, string productId, string featureId, int pageIndex = 1, int pageSize = 30)
        {
            ExchangeRemainTraderByProductShipperScanReqRO exchangeRemainTraderByProductShipperScanReqRO = new ExchangeRemainTraderByProductShipperScanReqRO();
            exchangeRemainTraderByProductShipperScanReqRO.ProductId = productId;
            exchangeRemainTraderByProductShipperScanReqRO.FeatureId = featureId;
            exchangeRemainTraderByProductShipperScanReqRO.ShipperId = shipperId;
            exchangeRemainTraderByProductShipperScanReqRO.PageIndex = pageIndex;
            exchangeRemainTraderByProductShipperScanReqRO.PageSize = pageSize;
            SDK.Remote.RemoteResponse<HttpRemote<List<ExchangeRemainProductShipperTraderRespRO>>> remoteResponse = ExchangeRemainHttpService.ListTraderByProductShipper(exchangeRemainTraderByProductShipperScanReqRO);
            if (remoteResponse == null)
            {
                return BizVo.Failure<List<ShipperExchangeOrderVo>>(1500, "您的网络状态异常，请检查后重试！");
            }
            if (remoteResponse.StatusCode != SDK.Remote.HttpStatus.HTTP_OK)
            {
                return BizVo.Failure<List<ShipperExchangeOrderVo>>("服务器发生错了");
            }
            HttpRemote<List<ExchangeRemainProductShipperTraderRespRO>> httpRemote = remoteResponse.Body;
            if (httpRemote == null)
            {
                return BizVo.Failure<List<ShipperExchangeOrderVo>>("服务器发生错了,原因：无效数据");
            }
            if (httpRemote.Code != 1000)
            {
                return BizVo.Failure<List<ShipperExchangeOrderVo>>(httpRemote.Code, httpRemote.Mistake);
            }

            List<ShipperExchangeOrderVo> shipperProductViewVoList = new List<ShipperExchangeOrderVo>();

            List<ExchangeRemainProductShipperTraderRespRO> exchangeRemainProductShipperTraderRespROList = httpRemote.Data;
            if (exchangeRemainProductShipperTraderRespROList != null && exchangeRemainProductShipperTraderRespROList.Count > 0)
            {
                foreach (var traderRespRO in exchangeRemainProductShipperTraderRespROList)
                {
                    // The field mapping matches GetTraderListByShipperProduct line for line, with
                    // Volume going to TotalVolume and Price to TotalPrice. A change to one mapping
                    // needs the same change in the other to keep the two views consistent.
                    ShipperExchangeOrderVo shipperExchangeOrderVo = new ShipperExchangeOrderVo
                    {
                        Id = traderRespRO.Id,
                        Sn = traderRespRO.Sn,
                        OrderType = traderRespRO.OrderType.GetValueOrDefault(),
                        OrderTime = traderRespRO.OrderTime,
                        TotalVolume = traderRespRO.Volume.GetValueOrDefault(),
                        TotalPrice = traderRespRO.Price.GetValueOrDefault(),
                        RemainVolume = traderRespRO.RemainVolume.GetValueOrDefault(),
                        RemainTonnage = traderRespRO.RemainTonnage.GetValueOrDefault()
                    };
                    shipperProductViewVoList.Add(shipperExchangeOrderVo);
                }
            }
            return BizVo.Success<List<ShipperExchangeOrderVo>>(shipperProductViewVoList);
        }

        /// <summary>
        /// The counterpart of GetTraderListSummaryByShipperProduct returning
        /// ShipperExchangeOrderSummaryVo. A null Data payload gives a success holding a default
        /// summary.
        /// </summary>
        public BizVo<ShipperExchangeOrderSummaryVo> GetTraderListSummaryByProductShipper(string shipperId, string productId, string featureId)
        {
            ExchangeRemainTraderByProductShipperScanReqRO exchangeRemainTraderByProductShipperScanReqRO = new ExchangeRemainTraderByProductShipperScanReqRO();
            exchangeRemainTraderByProductShipperScanReqRO.ProductId = productId;
            exchangeRemainTraderByProductShipperScanReqRO.FeatureId = featureId;
            exchangeRemainTraderByProductShipperScanReqRO.ShipperId = shipperId;
            SDK.Remote.RemoteResponse<HttpRemote<ExchangeRemainProductShipperTraderSummaryRespRO>> remoteResponse = ExchangeRemainHttpService.ListTraderSummaryByProductShipper(exchangeRemainTraderByProductShipperScanReqRO);
            if (remoteResponse == null)
            {
                return BizVo.Failure<ShipperExchangeOrderSummaryVo>(1500, "您的网络状态异常，请检查后重试！");
            }
            if (remoteResponse.StatusCode != SDK.Remote.HttpStatus.HTTP_OK)
            {
                return BizVo.Failure<ShipperExchangeOrderSummaryVo>("服务器发生错了");
            }
            HttpRemote<ExchangeRemainProductShipperTraderSummaryRespRO> httpRemote = remoteResponse.Body;
            if (httpRemote == null)
            {
                return BizVo.Failure<ShipperExchangeOrderSummaryVo>("服务器发生错了,原因：无效数据");
            }
            if (httpRemote.Code != 1000)
            {
                return BizVo.Failure<ShipperExchangeOrderSummaryVo>(httpRemote.Code, httpRemote.Mistake);
            }
            ExchangeRemainProductShipperTraderSummaryRespRO remainDetailSummaryRespRO = httpRemote.Data;
            ShipperExchangeOrderSummaryVo shipperExchangeOrderSummaryVo = new ShipperExchangeOrderSummaryVo();
            if (remainDetailSummaryRespRO != null)
            {
                shipperExchangeOrderSummaryVo.TotalCollectVolume = remainDetailSummaryRespRO.TotalCollectVolume;
                shipperExchangeOrderSummaryVo.TotalSaleVolume = remainDetailSummaryRespRO.TotalSaleVolume;
                shipperExchangeOrderSummaryVo.TotalOrderNumber = remainDetailSummaryRespRO.TotalOrderNumber;
                shipperExchangeOrderSummaryVo.TotalRemainVolume = remainDetailSummaryRespRO.TotalRemainVolume;

            }
            return BizVo.Success<ShipperExchangeOrderSummaryVo>(shipperExchangeOrderSummaryVo);
        }

        /// <summary>
        /// Despite its name, this method takes no page index or size. The request carries a time
        /// range, a single product id and shipper and feature id lists. Each returned row is one
        /// feature with collect, sale and remain figures, the fuller set that PrintForm's table
        /// lays out.
        /// </summary>
        public BizVo<List<ProductFeatureRemainSummaryVo>> GetFormByPage(string sTime, string eTime, string productId, List<string> shipperIdList, List<string> featureIdList)
        {
            ExchangeRemainFormScanReqRO exchangeRemainFormScanReqRO = new ExchangeRemainFormScanReqRO();
            exchangeRemainFormScanReqRO.ShipperIdList = shipperIdList;
            exchangeRemainFormScanReqRO.FeatureIdList = featureIdList;
            exchangeRemainFormScanReqRO.ProductId = productId;
            exchangeRemainFormScanReqRO.StartTime = sTime;
            exchangeRemainFormScanReqRO.EndTime = eTime;

            SDK.Remote.RemoteResponse<HttpRemote<List<ExchangeRemainFormRespRO>>> remoteResponse = ExchangeRemainHttpService.FormList(exchangeRemainFormScanReqRO);
            if (remoteResponse == null)
            {
                return BizVo.Failure<List<ProductFeatureRemainSummaryVo>>(1500, "您的网络状态异常，请检查后重试！");
            }
            if (remoteResponse.StatusCode != SDK.Remote.HttpStatus.HTTP_OK)
            {
                return BizVo.Failure<List<ProductFeatureRemainSummaryVo>>("服务器发生错了");
            }
            HttpRemote<List<ExchangeRemainFormRespRO>> httpRemote = remoteResponse.Body;
            if (httpRemote == null)
            {
                return BizVo.Failure<List<ProductFeatureRemainSummaryVo>>("服务器发生错了,原因：无效数据");
            }
            if (httpRemote.Code != 1000)
            {
                return BizVo.Failure<List<ProductFeatureRemainSummaryVo>>(httpRemote.Code, httpRemote.Mistake);
            }
            var exchangeRemainFormRespROList = httpRemote.Data;

            List<ProductFeatureRemainSummaryVo> productFeatureRemainSummaryVoList = new List<ProductFeatureRemainSummaryVo>();

            // Each row is mapped in server order. The five collect fields and five sale fields
            // include amount and tonnage, which GetFeatureDetailBy and GetFeatureRemainListBy do
            // not copy.
            foreach (var exchangeRemainFormRespRO in exchangeRemainFormRespROList)
            {
                ProductFeatureRemainSummaryVo productFeatureRemainSummaryVo = new ProductFeatureRemainSummaryVo();
                productFeatureRemainSummaryVo.ProductFeatureId = exchangeRemainFormRespRO.FeatureId;
                productFeatureRemainSummaryVo.ProductFeatureName = exchangeRemainFormRespRO.FeatureName;
                // FeatureSequence is copied so callers can order features; this method itself does
                // not sort them.
                productFeatureRemainSummaryVo.ProductFeatureSequence = exchangeRemainFormRespRO.FeatureSequence.GetValueOrDefault();

                productFeatureRemainSummaryVo.CollectVolume = exchangeRemainFormRespRO.CollectVolume.GetValueOrDefault();
                productFeatureRemainSummaryVo.CollectPrice = exchangeRemainFormRespRO.CollectPrice.GetValueOrDefault();
                productFeatureRemainSummaryVo.CollectAvgPrice = exchangeRemainFormRespRO.CollectAvgPrice.GetValueOrDefault();
                productFeatureRemainSummaryVo.CollectAmount = exchangeRemainFormRespRO.CollectAmount.GetValueOrDefault();
                // The view's CollectTunnage, SaleTunnage and RemainTunnage take the response's
                // CollectTonnage, SaleTonnage and RemainTonnage.
                productFeatureRemainSummaryVo.CollectTunnage = exchangeRemainFormRespRO.CollectTonnage.GetValueOrDefault();

                productFeatureRemainSummaryVo.SaleVolume = exchangeRemainFormRespRO.SaleVolume.GetValueOrDefault();
                productFeatureRemainSummaryVo.SalePrice = exchangeRemainFormRespRO.SalePrice.GetValueOrDefault();
                productFeatureRemainSummaryVo.SaleAvgPrice = exchangeRemainFormRespRO.SaleAvgPrice.GetValueOrDefault();
                productFeatureRemainSummaryVo.SaleAmount = exchangeRemainFormRespRO.SaleAmount.GetValueOrDefault();
                productFeatureRemainSummaryVo.SaleTunnage = exchangeRemainFormRespRO.SaleTonnage.GetValueOrDefault();

                productFeatureRemainSummaryVo.RemainVolume = exchangeRemainFormRespRO.RemainVolume.GetValueOrDefault();
                productFeatureRemainSummaryVo.RemainPrice = exchangeRemainFormRespRO.RemainPrice.GetValueOrDefault();
                productFeatureRemainSummaryVo.RemainTunnage = exchangeRemainFormRespRO.RemainTonnage.GetValueOrDefault();
                productFeatureRemainSummaryVo.RemainAvgPrice = exchangeRemainFormRespRO.RemainAvgPrice.GetValueOrDefault();

                productFeatureRemainSummaryVoList.Add(productFeatureRemainSummaryVo);
            }

            return BizVo.Success<List<ProductFeatureRemainSummaryVo>>(productFeatureRemainSummaryVoList);
        }

        /// <summary>
        /// Prints a twelve-column table from remainFormPrintVo: a heading, a column header row, one
        /// row per item, blank rows up to six, an optional total row and an optional business card
        /// zone. Nothing is fetched from the remote service; all figures come from the argument.
        /// Configuration checks run first, so a missing printer returns a failure before any
        /// printer object is built.
        /// </summary>
        public BizVo PrintForm(RemainFormPrintVo remainFormPrintVo)
        {
            // The printer configuration is read on every call, so changes made in settings apply
            // to the next print without a restart.
            var purchaserConfigPrinterVoBizVo = GBiz.PurchaserConfigService.GetPrinter();
            if (!purchaserConfigPrinterVoBizVo.Flag)
            {
                // Only the Mistake text is passed on. PrintInfo also forwards the configuration's
                // Code.
                return BizVo.Failure(purchaserConfigPrinterVoBizVo.Mistake);
            }
            PurchaserConfigPrinterVo purchaserConfigPrinterVo = purchaserConfigPrinterVoBizVo.Data;
            // Checked before the driver because PrinterFactory.GetPrinter below needs the name. A
            // blank name, including whitespace only, fails with the message pointing to the print
            // settings.
            if (string.IsNullOrWhiteSpace(purchaserConfigPrinterVo.SmallPrinterName))
            {
                return BizVo.Failure("请在“设置”-“打印设置”中选择打印机。");
            }
            // The driver string only decides the PageCount branch below, but a blank one still
            // stops printing here.
            if (string.IsNullOrWhiteSpace(purchaserConfigPrinterVo.PrinterDriver))
            {
                return BizVo.Failure("还未设置打印机类型，请设置打印机类型");
            }

            #region 打印名片
            var enterpriseCard = GBiz.EnterpriseCardService.Get();
            Model.Vo.MyApp.EnterpriseCardVo enterpriseCardVo = null;
            // The card is attached only when the card service succeeded, its data is present and
            // ConfigValue lists REMAIN. In every other case enterpriseCardVo stays null and no
            // card zone is added.
            if (enterpriseCard.Flag && enterpriseCard.Data != null)
            {
                string configValue = enterpriseCard.Data.ConfigValue;
                if (!String.IsNullOrWhiteSpace(configValue))
                {
                    // ConfigValue is split on commas with no trimming, and Contains on the array
                    // compares whole elements exactly, so case matters. For example,
                    // "ORDER,REMAIN" enables the card, while "ORDER, REMAIN" does not, because the
                    // element is " REMAIN" with a leading space.
                    string[] configValues = configValue.Split(',');
                    if (configValues.Contains("REMAIN"))
                    {
                        enterpriseCardVo = enterpriseCard.Data;
                    }
                }
            }
            #endregion

            var printerName = purchaserConfigPrinterVo.SmallPrinterName;
            var printerDriver = purchaserConfigPrinterVo.PrinterDriver;
            // SmallPageType is cast to Framework.Stamp.PaperWidth for the factory. Both margins
            // become 0 when they are not configured.
            int pageType = purchaserConfigPrinterVo.SmallPageType;
            float leftMargin = purchaserConfigPrinterVo.SmallLeftMargin.GetValueOrDefault();
            float topMargin = purchaserConfigPrinterVo.SmallTopMargin.GetValueOrDefault();

            // GetPrinter takes the top margin before the left margin, the reverse of how the
            // locals are declared above. Keep that order when changing the call.
            Framework.Stamp.Printer printer = Framework.Stamp.PrinterFactory.GetPrinter(printerName, topMargin, leftMargin, (Framework.Stamp.PaperWidth)pageType);
            // Landscape is set on the underlying System.Drawing.Printing page settings before any
            // content is added. PrintInfo sets the same flag.
            printer.PrintDocument.DefaultPageSettings.Landscape = true;
            // This method uses 1040 here while PrintInfo uses 940. The two values are set
            // separately and neither method reads the other's.
            printer.PaperActualWidth = 1040;
            printer.DefaultPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
            // The comparison is ordinal and case-sensitive. Only the exact driver string
            // "SmallPrinter" uses the configured SmallPrinterCount; any other value, such as
            // "smallprinter", gets a PageCount of 1.
            if (printerDriver == "SmallPrinter")
            {
                printer.PageCount = (short)purchaserConfigPrinterVo.SmallPrinterCount;
            }
            else
            {
                printer.PageCount = (short)1;
            }
            // The heading line uses borderWidth, built with a single 0. Table cells use boundary,
            // defined below with four values.
            var borderWidth = new Framework.Stamp.Boundary(0);
            //时间段
            printer.PrintText(remainFormPrintVo.StartDateTime + "至" + remainFormPrintVo.EndDateTime, "220", borderWidth);
            //收购商
            printer.PrintText("收购商：" + remainFormPrintVo.ShipperName, "*", borderWidth);
            //公司名称
            printer.PrintText(remainFormPrintVo.CompanyName + " 余货单", "auto", borderWidth, Framework.Stamp.Align.Center);
            //商品
            printer.PrintText("商品:" + remainFormPrintVo.ProductName, "2*", borderWidth);
            // Ends the heading line so that the horizontal rule and the table start on new rows.
            printer.NewRow();

            // Every cell of the header row, the item rows, the blank rows and the total row uses
            // this one boundary object.
            var boundary = new Framework.Stamp.Boundary(0, 4, 0, 4);

            printer.PrintHorizontalLineWidthPen();

            printer.NewRow();

            // Each table row is built as vertical line, cell, vertical line and so on, with a
            // closing vertical line: 12 cells and 13 lines. The item rows, blank rows and total
            // row must keep exactly this sequence so their columns line up under these headers.
            printer.PrintVerticalLineWidthPen();
            printer.PrintText("商品规格", "*", boundary);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText("收购重量", "*", boundary);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText("收购吨数", "*", boundary);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText("收购金额", "*", boundary);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText("收购平均价", "*", boundary);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText("出售重量", "*", boundary);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText("出售吨数", "*", boundary);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText("出售金额", "*", boundary);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText("出售平均价", "*", boundary);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText("余货重量", "*", boundary);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText("余货吨数", "*", boundary);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText("余货平均价", "*", boundary);

            printer.PrintVerticalLineWidthPen();

            // The header row is closed by a new row and a horizontal rule. The first item row then
            // opens with its own NewRow call inside the loop.
            printer.NewRow();

            printer.PrintHorizontalLineWidthPen();

            // Counts the printed item rows so the loop below can pad the table to a minimum
            // height.
            int length = 0;

            // The cells follow the header order: feature name, then collect volume, tonnage, price
            // and average price, the same four for sale, and remain volume, tonnage and average
            // price. Values are converted with Convert.ToString, so number formatting follows the
            // current culture.
            foreach (var remainInfoItemPrintVo in remainFormPrintVo.RemainFormInfoList)
            {
                printer.NewRow();
                printer.PrintVerticalLineWidthPen();
                printer.PrintText(remainInfoItemPrintVo.FeatureName, "*", boundary);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText(Convert.ToString(remainInfoItemPrintVo.CollectVolume), "*", boundary);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText(Convert.ToString(remainInfoItemPrintVo.CollectTonnage), "*", boundary);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText(Convert.ToString(remainInfoItemPrintVo.CollectPrice), "*", boundary);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText(Convert.ToString(remainInfoItemPrintVo.CollectAvgPrice), "*", boundary);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText(Convert.ToString(remainInfoItemPrintVo.SaleVolume), "*", boundary);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText(Convert.ToString(remainInfoItemPrintVo.SaleTonnage), "*", boundary);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText(Convert.ToString(remainInfoItemPrintVo.SalePrice), "*", boundary);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText(Convert.ToString(remainInfoItemPrintVo.SaleAvgPrice), "*", boundary);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText(Convert.ToString(remainInfoItemPrintVo.RemainVolume), "*", boundary);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText(Convert.ToString(remainInfoItemPrintVo.RemainTonnage), "*", boundary);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText(Convert.ToString(remainInfoItemPrintVo.RemainAvgPrice), "*", boundary);
                printer.PrintVerticalLineWidthPen();

                // Each row is closed by new row, horizontal rule, new row. Together with the
                // NewRow at the top of the next pass, this sets the spacing between item rows.
                printer.NewRow();
                printer.PrintHorizontalLineWidthPen();
                printer.NewRow();
                length++;
            }

            // Pads the table to six rows with blank cells that keep the same 12-cell and 13-line
            // layout. For example, 4 items give 2 blank rows, and 8 items skip this loop because
            // length already exceeds 6.
            for (; length < 6; length++)
            {
                printer.NewRow();
                printer.PrintVerticalLineWidthPen();
                // A single space is printed as the cell text, the same placeholder used for each
                // of the 12 cells in a blank row.
                printer.PrintText(" ", "*", boundary);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText(" ", "*", boundary);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText(" ", "*", boundary);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText(" ", "*", boundary);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText(" ", "*", boundary);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText(" ", "*", boundary);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText(" ", "*", boundary);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText(" ", "*", boundary);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText(" ", "*", boundary);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText(" ", "*", boundary);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText(" ", "*", boundary);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText(" ", "*", boundary);
                printer.PrintVerticalLineWidthPen();

                printer.NewRow();
                printer.PrintHorizontalLineWidthPen();
                printer.NewRow();
            }

            // The total row is printed only when SumRemainFormInfoPrintVo is set. It uses the same
            // twelve columns, with the total label in the feature-name position.
            var sumRemainFormInfoPrintVo = remainFormPrintVo.SumRemainFormInfoPrintVo;

            if (sumRemainFormInfoPrintVo != null)
            {
                printer.NewRow();
                printer.PrintVerticalLineWidthPen();
                printer.PrintText("合计", "*", boundary);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText(Convert.ToString(sumRemainFormInfoPrintVo.CollectVolume), "*", boundary);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText(Convert.ToString(sumRemainFormInfoPrintVo.CollectTonnage), "*", boundary);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText(Convert.ToString(sumRemainFormInfoPrintVo.CollectPrice), "*", boundary);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText(Convert.ToString(sumRemainFormInfoPrintVo.CollectAvgPrice), "*", boundary);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText(Convert.ToString(sumRemainFormInfoPrintVo.SaleVolume), "*", boundary);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText(Convert.ToString(sumRemainFormInfoPrintVo.SaleTonnage), "*", boundary);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText(Convert.ToString(sumRemainFormInfoPrintVo.SalePrice), "*", boundary);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText(Convert.ToString(sumRemainFormInfoPrintVo.SaleAvgPrice), "*", boundary);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText(Convert.ToString(sumRemainFormInfoPrintVo.RemainVolume), "*", boundary);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText(Convert.ToString(sumRemainFormInfoPrintVo.RemainTonnage), "*", boundary);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText(Convert.ToString(sumRemainFormInfoPrintVo.RemainAvgPrice), "*", boundary);
                printer.PrintVerticalLineWidthPen();
                printer.NewRow();
                printer.PrintHorizontalLineWidthPen();
                printer.NewRow();
            }
            // The card zone is added after all table rows and before Start, so it is part of the
            // same print job.
            if (enterpriseCardVo != null)
            {
                printer.AddExtendPaintZone(SeldaTro.Utils.PrinterUtils.GetBizCardPaintZone(printer, enterpriseCardVo));
            }

            // Start is the only call that sends the job to the printer. Any exception it throws is
            // caught here, and the method still reaches the success return below.
            try
            {
                printer.Start();
            }
            catch (Exception)
            {
            }

            return BizVo.Success();
        }

        /// <summary>
        /// Pages through orders in a time range, filtered by shipper, product and order type lists,
        /// with paging defaulting to 1 and 30. Each row carries shipper and product identity,
        /// source, order type, and total and remain volume and tonnage. GetTraderSummaryBy sends
        /// the same filters without paging.
        /// </summary>
        public BizVo<List<ExchangeOrderTraderVo>> GetTraderListBy(string sTime, string eTime, List<string> shipperIdList, List<string> productIdList, List<int> orderTypeList, int pageIndex = 1, int pageSize = 30)
        {
            ExchangeRemainTraderScanReqRO exchangeRemainTraderScanReqRO = new ExchangeRemainTraderScanReqRO();
            exchangeRemainTraderScanReqRO.StartTime = sTime;
            exchangeRemainTraderScanReqRO.EndTime = eTime;
            exchangeRemainTraderScanReqRO.ShipperIdList = shipperIdList;
            exchangeRemainTraderScanReqRO.ProductIdList = productIdList;
            // orderTypeList is a list of integers, unlike the string id lists, and is sent
            // unchanged.
            exchangeRemainTraderScanReqRO.OrderTypeList = orderTypeList;
            exchangeRemainTraderScanReqRO.PageIndex = pageIndex;
            exchangeRemainTraderScanReqRO.PageSize = pageSize;

            SDK.Remote.RemoteResponse<HttpRemote<List<ExchangeRemainTraderRespRO>>> remoteResponse = ExchangeRemainHttpService.TraderList(exchangeRemainTraderScanReqRO);
            if (remoteResponse == null)
            {
                return BizVo.Failure<List<ExchangeOrderTraderVo>>(1500, "您的网络状态异常，请检查后重试！");
            }
            if (remoteResponse.StatusCode != SDK.Remote.HttpStatus.HTTP_OK)
            {
                return BizVo.Failure<List<ExchangeOrderTraderVo>>("服务器发生错了");
            }
            HttpRemote<List<ExchangeRemainTraderRespRO>> httpRemote = remoteResponse.Body;
            if (httpRemote == null)
            {
                return BizVo.Failure<List<ExchangeOrderTraderVo>>("服务器发生错了,原因：无效数据");
            }
            if (httpRemote.Code != 1000)
            {
                return BizVo.Failure<List<ExchangeOrderTraderVo>>(httpRemote.Code, httpRemote.Mistake);
            }

            List<ExchangeOrderTraderVo> exchangeOrderTraderVoList = new List<ExchangeOrderTraderVo>();
            List<ExchangeRemainTraderRespRO> exchangeRemainTraderRespROList = httpRemote.Data;
            foreach (var traderRespRO in exchangeRemainTraderRespROList)
            {
                ExchangeOrderTraderVo exchangeOrderTraderVo = new ExchangeOrderTraderVo();
                // Each response row becomes one ExchangeOrderTraderVo in server order. OrderType
                // and Source are defaulted to zero when missing, while Sn and OrderTime are copied
                // as they are.
                exchangeOrderTraderVo.Id = traderRespRO.Id;
                exchangeOrderTraderVo.ProductId = traderRespRO.ProductId;
                exchangeOrderTraderVo.ProductName = traderRespRO.ProductName;
                exchangeOrderTraderVo.OrderTime = traderRespRO.OrderTime;
                exchangeOrderTraderVo.OrderType = traderRespRO.OrderType.GetValueOrDefault();
                exchangeOrderTraderVo.Sn = traderRespRO.Sn;
                exchangeOrderTraderVo.Source = traderRespRO.Source.GetValueOrDefault();
                exchangeOrderTraderVo.ShipperId = traderRespRO.ShipperId;
                exchangeOrderTraderVo.ShipperName = traderRespRO.ShipperName;
                // Volume and Tonnage of the response become TotalVolume and TotalTonnage; this
                // view has no price fields.
                exchangeOrderTraderVo.TotalVolume = traderRespRO.Volume.GetValueOrDefault();
                exchangeOrderTraderVo.TotalTonnage = traderRespRO.Tonnage.GetValueOrDefault();
                exchangeOrderTraderVo.RemainVolume = traderRespRO.RemainVolume.GetValueOrDefault();
                exchangeOrderTraderVo.RemainTonnage = traderRespRO.RemainTonnage.GetValueOrDefault();
                exchangeOrderTraderVoList.Add(exchangeOrderTraderVo);
            };

            return BizVo.Success<List<ExchangeOrderTraderVo>>(exchangeOrderTraderVoList);
        }

        /// <summary>
        /// Totals for GetTraderListBy's filters, with no paging fields set on the request.
        /// </summary>
        public BizVo<ExchangeOrderTraderSummaryVo> GetTraderSummaryBy(string sTime, string eTime, List<string> shipperIdList, List<string> productIdList, List<int> orderTypeList)
        {
            ExchangeOrderTraderSummaryVo exchangeOrderTraderSummaryVo = new ExchangeOrderTraderSummaryVo();

            ExchangeRemainTraderScanReqRO exchangeRemainTraderScanReqRO = new ExchangeRemainTraderScanReqRO();
            exchangeRemainTraderScanReqRO.StartTime = sTime;
            exchangeRemainTraderScanReqRO.EndTime = eTime;
            exchangeRemainTraderScanReqRO.ShipperIdList = shipperIdList;
            exchangeRemainTraderScanReqRO.ProductIdList = productIdList;
            exchangeRemainTraderScanReqRO.OrderTypeList = orderTypeList;

            SDK.Remote.RemoteResponse<HttpRemote<ExchangeRemainTraderSummaryRespRO>> remoteResponse = ExchangeRemainHttpService.TraderListSummary(exchangeRemainTraderScanReqRO);
            if (remoteResponse == null)
            {
                return BizVo.Failure<ExchangeOrderTraderSummaryVo>(1500, "您的网络状态异常，请检查后重试！");
            }
            if (remoteResponse.StatusCode != SDK.Remote.HttpStatus.HTTP_OK)
            {
                return BizVo.Failure<ExchangeOrderTraderSummaryVo>("服务器发生错了");
            }
            HttpRemote<ExchangeRemainTraderSummaryRespRO> httpRemote = remoteResponse.Body;
            if (httpRemote == null)
            {
                return BizVo.Failure<ExchangeOrderTraderSummaryVo>("服务器发生错了,原因：无效数据");
            }
            if (httpRemote.Code != 1000)
            {
                return BizVo.Failure<ExchangeOrderTraderSummaryVo>(httpRemote.Code, httpRemote.Mistake);
            }
            ExchangeRemainTraderSummaryRespRO traderSummaryRespRO = httpRemote.Data;

            // Collect and sale order counts and volumes come from separate response fields, and
            // OrderCount is copied on its own as TotalOrderNumber rather than added up here.
            exchangeOrderTraderSummaryVo.TotalCollectOrderNumber = traderSummaryRespRO.CollectOrderCount.GetValueOrDefault();
            exchangeOrderTraderSummaryVo.TotalCollectVolume = traderSummaryRespRO.CollectVolume.GetValueOrDefault();

            exchangeOrderTraderSummaryVo.TotalSaleOrderNumber = traderSummaryRespRO.SaleOrderCount.GetValueOrDefault();
            exchangeOrderTraderSummaryVo.TotalSaleVolume = traderSummaryRespRO.SaleVolume.GetValueOrDefault();

            exchangeOrderTraderSummaryVo.TotalOrderNumber = traderSummaryRespRO.OrderCount.GetValueOrDefault();
            exchangeOrderTraderSummaryVo.TotalRemainVolume = traderSummaryRespRO.RemainVolume.GetValueOrDefault();
            exchangeOrderTraderSummaryVo.TotalRemainTunnage = traderSummaryRespRO.RemainTonnage.GetValueOrDefault();

            // The product and shipper counts are defaulted to zero when missing.
            exchangeOrderTraderSummaryVo.TotalProductNumber = traderSummaryRespRO.ProductCount.GetValueOrDefault();
            exchangeOrderTraderSummaryVo.TotalShipperNumber = traderSummaryRespRO.ShipperCount.GetValueOrDefault();

            return BizVo.Success<ExchangeOrderTraderSummaryVo>(exchangeOrderTraderSummaryVo);
        }

        /// <summary>
        /// Returns per-feature figures for one shipper and product. Note the argument order:
        /// shipperId comes first here and is passed first to ListFeatureByProductShipper, while
        /// GetFeatureRemainListBy takes productId first.
        /// </summary>
        public BizVo<List<ProductFeatureRemainSummaryVo>> GetFeatureDetailBy(string shipperId, string productId)
        {
            List<ProductFeatureRemainSummaryVo> productFeatureRemainSummaryVoList = new List<ProductFeatureRemainSummaryVo>();

            SDK.Remote.RemoteResponse<HttpRemote<List<ExchangeRemainProductFeatureRespRO>>> remoteResponse = ExchangeRemainHttpService.ListFeatureByProductShipper(shipperId, productId);
            if (remoteResponse == null)
            {
                return BizVo.Failure<List<ProductFeatureRemainSummaryVo>>(1500, "您的网络状态异常，请检查后重试！");
            }
            if (remoteResponse.StatusCode != SDK.Remote.HttpStatus.HTTP_OK)
            {
                return BizVo.Failure<List<ProductFeatureRemainSummaryVo>>("服务器发生错了");
            }
            HttpRemote<List<ExchangeRemainProductFeatureRespRO>> httpRemote = remoteResponse.Body;
            if (httpRemote == null)
            {
                return BizVo.Failure<List<ProductFeatureRemainSummaryVo>>("服务器发生错了,原因：无效数据");
            }
            if (httpRemote.Code != 1000)
            {
                return BizVo.Failure<List<ProductFeatureRemainSummaryVo>>(httpRemote.Code, httpRemote.Mistake);
            }
            List<ExchangeRemainProductFeatureRespRO> exchangeRemainProductFeatureRespROList = httpRemote.Data;
            // The mapping copies the feature identity, collect and sale volume, price and average
            // price, and the four remain values. FeatureSequence, amounts and collect and sale
            // tonnage are not copied, so those view fields stay at their defaults.
            foreach (ExchangeRemainProductFeatureRespRO exchangeRemainProductFeatureRespRO in exchangeRemainProductFeatureRespROList)
            {
                ProductFeatureRemainSummaryVo productFeatureRemainSummaryVo = new ProductFeatureRemainSummaryVo();
                productFeatureRemainSummaryVo.ProductFeatureId = exchangeRemainProductFeatureRespRO.FeatureId;
                productFeatureRemainSummaryVo.ProductFeatureName = exchangeRemainProductFeatureRespRO.FeatureName;
                productFeatureRemainSummaryVo.CollectVolume = exchangeRemainProductFeatureRespRO.CollectVolume.GetValueOrDefault();
                productFeatureRemainSummaryVo.CollectPrice = exchangeRemainProductFeatureRespRO.CollectPrice.GetValueOrDefault();
                productFeatureRemainSummaryVo.CollectAvgPrice = exchangeRemainProductFeatureRespRO.CollectAvgPrice.GetValueOrDefault();

                productFeatureRemainSummaryVo.SaleVolume = exchangeRemainProductFeatureRespRO.SaleVolume.GetValueOrDefault();
                productFeatureRemainSummaryVo.SalePrice = exchangeRemainProductFeatureRespRO.SalePrice.GetValueOrDefault();
                productFeatureRemainSummaryVo.SaleAvgPrice = exchangeRemainProductFeatureRespRO.SaleAvgPrice.GetValueOrDefault();

                productFeatureRemainSummaryVo.RemainVolume = exchangeRemainProductFeatureRespRO.RemainVolume.GetValueOrDefault();
                productFeatureRemainSummaryVo.RemainPrice = exchangeRemainProductFeatureRespRO.RemainPrice.GetValueOrDefault();
                productFeatureRemainSummaryVo.RemainTunnage = exchangeRemainProductFeatureRespRO.RemainTonnage.GetValueOrDefault();
                productFeatureRemainSummaryVo.RemainAvgPrice = exchangeRemainProductFeatureRespRO.RemainAvgPrice.GetValueOrDefault();

                productFeatureRemainSummaryVoList.Add(productFeatureRemainSummaryVo);
            }
            return BizVo.Success<List<ProductFeatureRemainSummaryVo>>(productFeatureRemainSummaryVoList);
        }

        /// <summary>
        /// Maps the same response row type into the same view as GetFeatureDetailBy, but through
        /// ProductFeatureRemainList, with productId passed first and shipperId second. Swapping the
        /// arguments at a call site would send the ids in the wrong positions without any compile
        /// error, since both are strings.
        /// </summary>
        public BizVo<List<ProductFeatureRemainSummaryVo>> GetFeatureRemainListBy(string productId, string shipperId)
        {
            SDK.Remote.RemoteResponse<HttpRemote<List<ExchangeRemainProductFeatureRespRO>>> remoteResponse = ExchangeRemainHttpService.ProductFeatureRemainList(productId, shipperId);
            if (remoteResponse == null)
            {
                return BizVo.Failure<List<ProductFeatureRemainSummaryVo>>(1500, "您的网络状态异常，请检查后重试！");
            }
            if (remoteResponse.StatusCode != SDK.Remote.HttpStatus.HTTP_OK)
            {
                return BizVo.Failure<List<ProductFeatureRemainSummaryVo>>("服务器发生错了");
            }
            HttpRemote<List<ExchangeRemainProductFeatureRespRO>> httpRemote = remoteResponse.Body;
            if (httpRemote == null)
            {
                return BizVo.Failure<List<ProductFeatureRemainSummaryVo>>("服务器发生错了,原因：无效数据");
            }
            if (httpRemote.Code != 1000)
            {
                return BizVo.Failure<List<ProductFeatureRemainSummaryVo>>(httpRemote.Code, httpRemote.Mistake);
            }
            List<ExchangeRemainProductFeatureRespRO> exchangeRemainProductFeatureRespROList = httpRemote.Data;
            // Created only after the checks pass. The mapping below matches GetFeatureDetailBy
            // field for field.
            List<ProductFeatureRemainSummaryVo> productFeatureRemainSummaryVoList = new List<ProductFeatureRemainSummaryVo>();
            foreach (ExchangeRemainProductFeatureRespRO exchangeRemainProductFeatureRespRO in exchangeRemainProductFeatureRespROList)
            {
                ProductFeatureRemainSummaryVo productFeatureRemainSummaryVo = new ProductFeatureRemainSummaryVo();
                productFeatureRemainSummaryVo.ProductFeatureId = exchangeRemainProductFeatureRespRO.FeatureId;
                productFeatureRemainSummaryVo.ProductFeatureName = exchangeRemainProductFeatureRespRO.FeatureName;
                productFeatureRemainSummaryVo.CollectVolume = exchangeRemainProductFeatureRespRO.CollectVolume.GetValueOrDefault();
                productFeatureRemainSummaryVo.CollectPrice = exchangeRemainProductFeatureRespRO.CollectPrice.GetValueOrDefault();
                productFeatureRemainSummaryVo.CollectAvgPrice = exchangeRemainProductFeatureRespRO.CollectAvgPrice.GetValueOrDefault();

                productFeatureRemainSummaryVo.SaleVolume = exchangeRemainProductFeatureRespRO.SaleVolume.GetValueOrDefault();
                productFeatureRemainSummaryVo.SalePrice = exchangeRemainProductFeatureRespRO.SalePrice.GetValueOrDefault();
                productFeatureRemainSummaryVo.SaleAvgPrice = exchangeRemainProductFeatureRespRO.SaleAvgPrice.GetValueOrDefault();

                productFeatureRemainSummaryVo.RemainVolume = exchangeRemainProductFeatureRespRO.RemainVolume.GetValueOrDefault();
                productFeatureRemainSummaryVo.RemainPrice = exchangeRemainProductFeatureRespRO.RemainPrice.GetValueOrDefault();
                productFeatureRemainSummaryVo.RemainTunnage = exchangeRemainProductFeatureRespRO.RemainTonnage.GetValueOrDefault();
                productFeatureRemainSummaryVo.RemainAvgPrice = exchangeRemainProductFeatureRespRO.RemainAvgPrice.GetValueOrDefault();

                productFeatureRemainSummaryVoList.Add(productFeatureRemainSummaryVo);
            }
            return BizVo.Success<List<ProductFeatureRemainSummaryVo>>(productFeatureRemainSummaryVoList);
        }

        /// <summary>
        /// Prints a ten-column feature table for one shipper and product: a heading, a header row,
        /// one row per feature and a total row. There is no row padding and no business card zone.
        /// Unlike PrintForm, a failure of printer.Start is returned to the caller as a failure
        /// carrying the exception message.
        /// </summary>
        public BizVo PrintInfo(RemainInfoPrintVo remainInfoPrintVo)
        {
            var purchaserConfigPrinterVoBizVo = GBiz.PurchaserConfigService.GetPrinter();

            if (!purchaserConfigPrinterVoBizVo.Flag)
            {
                // Both the configuration's Code and its Mistake are forwarded. PrintForm forwards
                // only Mistake.
                return BizVo.Failure(purchaserConfigPrinterVoBizVo.Code, purchaserConfigPrinterVoBizVo.Mistake);
            }

            PurchaserConfigPrinterVo purchaserConfigPrinterVo = purchaserConfigPrinterVoBizVo.Data;

            if (string.IsNullOrWhiteSpace(purchaserConfigPrinterVo.SmallPrinterName))
            {
                return BizVo.Failure("请在“设置”-“打印设置”中选择打印机。");
            }

            if (string.IsNullOrWhiteSpace(purchaserConfigPrinterVo.PrinterDriver))
            {
                return BizVo.Failure("还未设置打印机类型，请设置打印机类型");
            }

            // Configuration values are read the same way as in PrintForm: margins default to 0,
            // and SmallPageType is cast to PaperWidth for the factory.
            var printerName = purchaserConfigPrinterVo.SmallPrinterName;
            var printerDriver = purchaserConfigPrinterVo.PrinterDriver;
            int pageType = purchaserConfigPrinterVo.SmallPageType;
            float leftMargin = purchaserConfigPrinterVo.SmallLeftMargin.GetValueOrDefault();
            float topMargin = purchaserConfigPrinterVo.SmallTopMargin.GetValueOrDefault();

            Framework.Stamp.Printer printer = Framework.Stamp.PrinterFactory.GetPrinter(printerName, topMargin, leftMargin, (Framework.Stamp.PaperWidth)pageType);
            printer.PrintDocument.DefaultPageSettings.Landscape = true;
            // This method uses a different value from PrintForm's 1040; each method sets its own.
            printer.PaperActualWidth = 940;
            printer.DefaultPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
            // The same exact, case-sensitive "SmallPrinter" check as PrintForm decides whether
            // SmallPrinterCount or 1 is used.
            if (printerDriver == "SmallPrinter")
            {
                printer.PageCount = (short)purchaserConfigPrinterVo.SmallPrinterCount;
            }
            else
            {
                printer.PageCount = (short)1;
            }
            // One boundary object serves both the heading texts and every table cell here, unlike
            // PrintForm, which uses two.
            var borderWidth = new Framework.Stamp.Boundary(0, 3, 0, 3);

            //收购商
            printer.PrintText("收购商：" + remainInfoPrintVo.ShipperName, "2*", borderWidth);

            //商品
            printer.PrintText("商品:" + remainInfoPrintVo.ProductName, "2*", borderWidth);

            //公司名称
            printer.PrintText(remainInfoPrintVo.CompanyName + " 余货单", "auto", borderWidth);

            //时间
            printer.PrintText(SeldaTro.Utils.DateUtils.FormatYmh(SeldaTro.Utils.DateUtils.ToDay()), "4*", borderWidth, Framework.Stamp.Align.Right);
            // The heading ends with the date from DateUtils.ToDay formatted by FormatYmh, not with
            // a range taken from the argument as in PrintForm.
            printer.NewRow();

            printer.PrintHorizontalLineWidthPen();

            printer.NewRow();
            // The header has ten cells between eleven vertical lines: feature, then collect
            // volume, price and average price, the same three for sale, and remain volume, tonnage
            // and average price. Data and total rows must keep this order.
            printer.PrintVerticalLineWidthPen();
            printer.PrintText("规格", "*", borderWidth);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText("收购重量", "*", borderWidth);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText("收购金额", "*", borderWidth);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText("收购平均价", "*", borderWidth);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText("出售重量", "*", borderWidth);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText("出售金额", "*", borderWidth);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText("出售平均价", "*", borderWidth);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText("余货重量", "*", borderWidth);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText("余货吨数", "*", borderWidth);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText("余货平均价", "*", borderWidth);
            printer.PrintVerticalLineWidthPen();

            printer.NewRow();

            printer.PrintHorizontalLineWidthPen();

            // The first item row starts right after this NewRow. Inside the loop each row ends
            // with new row, rule, new row, so rows are separated by one NewRow fewer than in
            // PrintForm.
            printer.NewRow();

            // One row is printed for each element of ShipperProductFeatures in list order. An
            // empty list prints no item rows and goes straight to the total row.
            foreach (var remainInfoItemPrintVo in remainInfoPrintVo.ShipperProductFeatures)
            {

                printer.PrintVerticalLineWidthPen();
                // FeatureName goes through CommonUtils.DefaultIfBlank with a three-space fallback
                // before printing. The numeric cells use Convert.ToString with current-culture
                // formatting.
                printer.PrintText(SeldaTro.Utils.CommonUtils.DefaultIfBlank(remainInfoItemPrintVo.FeatureName, "   "), "*", borderWidth);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText(Convert.ToString(remainInfoItemPrintVo.CollectVolume), "*", borderWidth);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText(Convert.ToString(remainInfoItemPrintVo.CollectPrice), "*", borderWidth);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText(Convert.ToString(remainInfoItemPrintVo.CollectAvgPrice), "*", borderWidth);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText(Convert.ToString(remainInfoItemPrintVo.SaleVolume), "*", borderWidth);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText(Convert.ToString(remainInfoItemPrintVo.SalePrice), "*", borderWidth);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText(Convert.ToString(remainInfoItemPrintVo.SaleAvgPrice), "*", borderWidth);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText(Convert.ToString(remainInfoItemPrintVo.RemainVolume), "*", borderWidth);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText(Convert.ToString(remainInfoItemPrintVo.RemainTonnage), "*", borderWidth);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText(Convert.ToString(remainInfoItemPrintVo.RemainAvgPrice), "*", borderWidth);
                printer.PrintVerticalLineWidthPen();

                printer.NewRow();
                printer.PrintHorizontalLineWidthPen();
                printer.NewRow();
            }

            // Only the first element of SumShipperProductFeatures is used for the total row, and
            // any further elements are ignored.
            var sumRemainInfoItemPrintVo = remainInfoPrintVo.SumShipperProductFeatures.FirstOrDefault();

            // The total row keeps the ten-column layout, with the total label in the feature
            // column. It is closed by one new row and a horizontal rule, with no trailing NewRow.
            printer.PrintVerticalLineWidthPen();
            printer.PrintText("总计", "*", borderWidth);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText(Convert.ToString(sumRemainInfoItemPrintVo.CollectVolume), "*", borderWidth);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText(Convert.ToString(sumRemainInfoItemPrintVo.CollectPrice), "*", borderWidth);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText(Convert.ToString(sumRemainInfoItemPrintVo.CollectAvgPrice), "*", borderWidth);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText(Convert.ToString(sumRemainInfoItemPrintVo.SaleVolume), "*", borderWidth);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText(Convert.ToString(sumRemainInfoItemPrintVo.SalePrice), "*", borderWidth);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText(Convert.ToString(sumRemainInfoItemPrintVo.SaleAvgPrice), "*", borderWidth);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText(Convert.ToString(sumRemainInfoItemPrintVo.RemainVolume), "*", borderWidth);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText(Convert.ToString(sumRemainInfoItemPrintVo.RemainTonnage), "*", borderWidth);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText(Convert.ToString(sumRemainInfoItemPrintVo.RemainAvgPrice), "*", borderWidth);
            printer.PrintVerticalLineWidthPen();
            printer.NewRow();
            printer.PrintHorizontalLineWidthPen();


            // Content is only queued on the printer object until this call, so nothing is printed
            // if the method returns earlier.
            try
            {
                printer.Start();
            }
            catch (Exception ex)
            {
                // Any exception from Start becomes a failure carrying only ex.Message, with no
                // code.
                return BizVo.Failure(ex.Message);
            }

            return BizVo.Success();
        }
    }
}
