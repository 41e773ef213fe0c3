/*
 * Turns collect order screens' requests into calls on the injected ExchangeCollectOrderHttpService
 * and wraps each reply in a BizVo, so callers never handle raw HTTP responses. Every remote call
 * passes the same ordered checks: a null response, a non-200 status, a null body and a business
 * Code other than 1000 each end the method with a failure before any data is read. Listing,
 * summary and detail methods copy remote records into view objects, while add, edit, void and item
 * removal build request objects from the caller's data. AddCollectOrder also stores last-used
 * values locally and may read the new order back to print it through PrintExchangeCollectOrder.
 * ExportLocal pages through the list endpoint into an NPOI workbook, while Export downloads a file
 * the server prepares.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.IO;
using System.Text;
using Valnetia.Framework.Stamp;
using NPOI.HSSF.UserModel;
using NPOI.SS.Util;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using SeldaTro.Support;
using SeldaTro.Utils;
using SeldaTro.Model.Vo;
using SeldaTro.Model.Vo.MyApp;
using Valnetia.SDK.Extension;
using Valnetia.SDK.Inject.Annotation;
using SeldaTro.Model.Remote.RDTO;
using SeldaTro.Model.Remote.RBO;
using SeldaTro.Model.Entity;
using SeldaTro.Model.Remote;
using Valnetia.SDK.Remote;

namespace SeldaTro.Service
{

    /// <summary>
    /// 回收入账订单接口服务
    /// </summary>
    [InjectService]
    public class ExchangeCollectOrderService
    {
        /// <summary>
        /// 回收入账订单HTTP服务接口
        /// </summary>
        [InjectProperty]
        public ExchangeCollectOrderHttpService ExchangeCollectOrderHttpService { get; set; }

        /// <summary>
        /// 分页查询数据
        /// </summary>
        public BizVo<List<ExchangeCollectOrderVo>> GetAllByPage(string sTime, string eTime, string keyword,
                                                                List<string> shipperIdList, List<string> productIdList, List<string> featureIdList,
                                                                List<double> singleVolumeList, List<string> accountIdList,
                                                                int pageIndex = 1, int pageSize = 30)
        {
            // Every filter is passed on exactly as given, null lists included, so filtering rules
            // live on the server. Paging is 1-based: pageIndex defaults to 1 and pageSize to 30
            // when the caller omits them, and ExportLocal relies on the same numbering when it
            // starts from page 1.
            var dto = new ExchangeCollectOrderScanReqRO();
            dto.StartTime = sTime;
            dto.EndTime = eTime;
            dto.Keyword = keyword;
            dto.ShipperIdList = shipperIdList;
            dto.ProductIdList = productIdList;
            dto.FeatureIdList = featureIdList;
            dto.SingleVolumeList = singleVolumeList;
            dto.AccountIdList = accountIdList;
            dto.PageIndex = pageIndex;
            dto.PageSize = pageSize;

            // One call returns a single page of orders, and each order carries its own item list,
            // which is why the mapping below needs a nested loop rather than a second request per
            // order.
            var remoteResponse = ExchangeCollectOrderHttpService.List(dto);
            // First of four checks that every remote call in this class repeats in the same order.
            // Each check may only run after the previous one passed, because it reads the object
            // that check proved non-null. A null response is reported with code 1500 and a message
            // asking the user to check the network.
            if (remoteResponse == null)
            {
                return BizVo.Failure<List<ExchangeCollectOrderVo>>(1500, "您的网络状态异常，请检查后重试！");
            }

            // A response that arrived but with an HTTP status other than 200 gets a generic server
            // error message with no code; the body is not inspected at all in that case.
            if (remoteResponse.StatusCode != System.Net.HttpStatusCode.OK)
            {
                return BizVo.Failure<List<ExchangeCollectOrderVo>>("服务器发生错了");
            }

            var httpRemote = remoteResponse.Body;
            if (httpRemote == null)
            {
                return BizVo.Failure<List<ExchangeCollectOrderVo>>("服务器发生错了,原因：无效数据");
            }


            // Code 1000 is the only value treated as success. Any other code is passed back to the
            // caller unchanged, together with the server's Mistake text, so the user sees the
            // server's own reason instead of a local message.
            if (httpRemote.Code != 1000)
            {
                return BizVo.Failure<List<ExchangeCollectOrderVo>>(httpRemote.Code, httpRemote.Mistake);
            }

            List<ExchangeCollectOrderVo> list = new List<ExchangeCollectOrderVo>();
            List<ExchangeCollectOrderRespRO> listddd = httpRemote.Data;

            // A null or empty page is not an error: the method still returns success with an empty
            // list. Callers therefore learn that no orders matched from the list's count, never
            // from Flag.
            if (listddd != null && listddd.Count > 0)
            {
                foreach (var item in listddd)
                {
                    var vo = new ExchangeCollectOrderVo();
                    vo.Id = item.Id;
                    vo.FarmerId = item.FarmerId;
                    vo.FarmerName = item.FarmerName;
                    vo.FarmerPhone = item.FarmerPhone;
                    vo.ProductId = item.ProductId;
                    vo.ProductName = item.ProductName;
                    vo.AccountId = item.AccountId;
                    vo.AccountName = item.AccountName;
                    vo.OrderTime = item.OrderTime;
                    vo.Sn = item.Sn;
                    vo.Source = item.Source;
                    vo.ClearingMode = item.ClearingMode;
                    vo.ShipperId = item.ShipperId;
                    vo.ShipperName = item.ShipperName;
                    vo.Remark = item.Remark;
                    vo.LastUpdateTime = item.LastUpdateTime;
                    vo.AddTime = item.AddTime;
                    vo.WorkerId = item.WorkerId;
                    vo.WorkerName = item.WorkerName;
                    vo.TotalVolume = item.TotalVolume;
                    vo.TotalPrice = item.TotalPrice;

                    // Item view objects are collected into a fresh list even when the remote list
                    // is null, so ExchangeOrderItemList on every order returned here is an empty
                    // list at worst and can be iterated without a null check.
                    var outItemList = item.ExchangeOrderItemList;
                    var itemsList = new List<ExchangeCollectOrderItemVo>();
                    if (outItemList != null)
                    {
                        foreach (var outitem in outItemList)
                        {
                            var orderItem = new ExchangeCollectOrderItemVo();
                            orderItem.Id = outitem.Id;
                            orderItem.FeatureId = outitem.FeatureId;
                            orderItem.FeatureName = outitem.FeatureName;
                            orderItem.FeatureSequence = outitem.FeatureSequence;
                            orderItem.UnitPrice = outitem.UnitPrice;
                            orderItem.SingleVolume = outitem.SingleVolume;
                            orderItem.Amount = outitem.Amount;
                            orderItem.RemnantVolume = outitem.RemnantVolume;
                            orderItem.OrderId = outitem.OrderId;
                            orderItem.OrderSn = outitem.OrderSn;
                            // GetValueOrDefault turns a missing remote Volume into 0, so every
                            // item handed to callers has a Volume value. A row whose weight the
                            // server left out therefore shows 0 instead of a blank.
                            orderItem.Volume = outitem.Volume.GetValueOrDefault();
                            orderItem.Price = outitem.Price;
                            orderItem.LastUpdateTime = outitem.LastUpdateTime;
                            orderItem.AddTime = outitem.AddTime;

                            itemsList.Add(orderItem);
                        }
                    }
                    vo.ExchangeOrderItemList = itemsList;

                    list.Add(vo);
                }
            }

            return BizVo.Success(list);
        }

        /// <summary>
        /// 查询统计信息
        /// </summary>
        public BizVo<ExchangeCollectOrderListSummaryVo> GetSummary(string sTime, string eTime, string keyword,
                                                                   List<string> shipperIdList, List<string> productIdList, List<string> featureIdList,
                                                                   List<double> singleVolumeList, List<string> accountIdList)
        {
            // Same filters as GetAllByPage but with no page settings, so the figures describe
            // every matching order, not just the page currently shown. ExportLocal sends an
            // identical request to fill its sheet header.
            var dto = new ExchangeCollectOrderScanReqRO();
            dto.StartTime = sTime;
            dto.EndTime = eTime;
            dto.Keyword = keyword;
            dto.ShipperIdList = shipperIdList;
            dto.ProductIdList = productIdList;
            dto.FeatureIdList = featureIdList;
            dto.SingleVolumeList = singleVolumeList;
            dto.AccountIdList = accountIdList;

            var remoteResponse = ExchangeCollectOrderHttpService.ListSummary(dto);
            if (remoteResponse == null)
            {
                return BizVo.Failure<ExchangeCollectOrderListSummaryVo>(1500, "您的网络状态异常，请检查后重试！");
            }

            if (remoteResponse.StatusCode != System.Net.HttpStatusCode.OK)
            {
                return BizVo.Failure<ExchangeCollectOrderListSummaryVo>("服务器发生错了");
            }

            var httpRemote = remoteResponse.Body;
            if (httpRemote == null)
            {
                return BizVo.Failure<ExchangeCollectOrderListSummaryVo>("服务器发生错了,原因：无效数据");
            }


            if (httpRemote.Code != 1000)
            {
                return BizVo.Failure<ExchangeCollectOrderListSummaryVo>(httpRemote.Code, httpRemote.Mistake);
            }

            var summary = httpRemote.Data;

            // Null OrderCount, TotalVolume and TotalTonnage become 0 so the summary always shows
            // numbers for them; TotalPrice and TotalAvgPrice are copied as they are and may remain
            // null when the server sends none.
            return BizVo.Success(new ExchangeCollectOrderListSummaryVo()
            {
                OrderCount = summary.OrderCount ?? 0,
                TotalVolume = summary.TotalVolume ?? 0,
                TotalTonnage = summary.TotalTonnage ?? 0,
                TotalPrice = summary.TotalPrice,
                TotalAvgPrice = summary.TotalAvgPrice
            });
        }

        /// <summary>
        /// 查询订单详情
        /// </summary>
        public BizVo<ExchangeCollectOrderVo> GetOrderDetail(string orderId)
        {
            // The order is looked up by id only; the id is sent as given, so an unknown or empty
            // id is answered by the server and reaches the caller through the same code and
            // Mistake path.
            var remoteResponse = ExchangeCollectOrderHttpService.View(orderId);
            if (remoteResponse == null)
            {
                return BizVo.Failure<ExchangeCollectOrderVo>(1500, "您的网络状态异常，请检查后重试！");
            }

            if (remoteResponse.StatusCode != System.Net.HttpStatusCode.OK)
            {
                return BizVo.Failure<ExchangeCollectOrderVo>("服务器发生错了");
            }

            var httpRemote = remoteResponse.Body;
            if (httpRemote == null)
            {
                return BizVo.Failure<ExchangeCollectOrderVo>("服务器发生错了,原因：无效数据");
            }


            if (httpRemote.Code != 1000)
            {
                return BizVo.Failure<ExchangeCollectOrderVo>(httpRemote.Code, httpRemote.Mistake);
            }

            // Unlike the list call, a successful reply without data is a failure here, because
            // there is no order to map. AddCollectOrder depends on this: when the freshly saved
            // order cannot be read back, its Flag check skips printing.
            if (httpRemote.Data == null)
            {
                return BizVo.Failure<ExchangeCollectOrderVo>("服务器发生错了,原因：无效数据");
            }

            var item = httpRemote.Data;

            // The copy below matches the per-order mapping in GetAllByPage field for field, so a
            // field added to ExchangeCollectOrderVo or its item type has to be copied in both
            // methods to show up consistently.
            var vo = new ExchangeCollectOrderVo();
            vo.Id = item.Id;
            vo.FarmerId = item.FarmerId;
            vo.FarmerName = item.FarmerName;
            vo.FarmerPhone = item.FarmerPhone;
            vo.ProductId = item.ProductId;
            vo.ProductName = item.ProductName;
            vo.AccountId = item.AccountId;
            vo.AccountName = item.AccountName;
            vo.OrderTime = item.OrderTime;
            vo.Sn = item.Sn;
            vo.Source = item.Source;
            vo.ClearingMode = item.ClearingMode;
            vo.ShipperId = item.ShipperId;
            vo.ShipperName = item.ShipperName;
            vo.Remark = item.Remark;
            vo.LastUpdateTime = item.LastUpdateTime;
            vo.AddTime = item.AddTime;
            vo.WorkerId = item.WorkerId;
            vo.WorkerName = item.WorkerName;
            vo.TotalVolume = item.TotalVolume;
            vo.TotalPrice = item.TotalPrice;

            var outItemList = item.ExchangeOrderItemList;
            var itemsList = new List<ExchangeCollectOrderItemVo>();
            if (outItemList != null)
            {
                foreach (var outitem in outItemList)
                {
                    var orderItem = new ExchangeCollectOrderItemVo();
                    orderItem.Id = outitem.Id;
                    orderItem.FeatureId = outitem.FeatureId;
                    orderItem.FeatureName = outitem.FeatureName;
                    orderItem.FeatureSequence = outitem.FeatureSequence;
                    orderItem.UnitPrice = outitem.UnitPrice;
                    orderItem.SingleVolume = outitem.SingleVolume;
                    orderItem.Amount = outitem.Amount;
                    orderItem.RemnantVolume = outitem.RemnantVolume;
                    orderItem.OrderId = outitem.OrderId;
                    orderItem.OrderSn = outitem.OrderSn;
                    orderItem.Volume = outitem.Volume.GetValueOrDefault();
                    orderItem.Price = outitem.Price;
                    orderItem.LastUpdateTime = outitem.LastUpdateTime;
                    orderItem.AddTime = outitem.AddTime;

                    itemsList.Add(orderItem);
                }
            }
            vo.ExchangeOrderItemList = itemsList;

            return BizVo.Success(vo);
        }

        /// <summary>
        /// 添加回收订单到远程服务器
        /// </summary>
        public BizVo<string> AddCollectOrder(CollectOrderVo collectOrderVo)
        {
            // The add request carries no order id; the id of the new order comes back as the
            // string in the reply's Data and is the value this method returns on success.
            var dto = new ExchangeCollectOrderAddReqRO();
            dto.ProductId = collectOrderVo.ProductId;
            dto.ShipperId = collectOrderVo.ShipperId;
            dto.AccountId = collectOrderVo.AccountId;
            dto.ClearingMode = collectOrderVo.ClearingMode;
            dto.FarmerName = collectOrderVo.FarmerName;
            dto.FarmerPhone = collectOrderVo.FarmerPhone;
            dto.OrderTime = collectOrderVo.OrderTime;
            dto.Remark = collectOrderVo.Remark;

            var outItemList = collectOrderVo.CollectOrderItemList;
            var itemsList = new List<ExchangeCollectOrderItemAddReqRO>();

            // Collects, per form item, the product id, the feature id and the unit price as text.
            // These records are only written to local settings after the server accepts the order,
            // so they are built here but used much later.
            List<ProductFeatureConfigDataVo> localFeatureList = new List<ProductFeatureConfigDataVo>();


            // CollectOrderItemList must not be null, since foreach over a null list throws
            // NullReferenceException. Each form item yields both a request item and one local
            // price record, so the two lists always have the same length and order.
            foreach (var outitem in outItemList)
            {
                var orderItem = new ExchangeCollectOrderItemAddReqRO();
                orderItem.FeatureId = outitem.FeatureId;
                orderItem.SingleVolume = outitem.SingleVolume;
                orderItem.Amount = outitem.Amount;
                orderItem.RemnantVolume = outitem.RemnantVolume;
                orderItem.UnitPrice = outitem.UnitPrice;
                itemsList.Add(orderItem);

                //计算本地存储的收购单价
                ProductFeatureConfigDataVo configDataVo = new ProductFeatureConfigDataVo();
                configDataVo.ProductId = collectOrderVo.ProductId;
                configDataVo.Id = outitem.FeatureId;
                // The price is stored as text through ToStr, which is the form
                // LastCollectUnitPrice holds for the local settings.
                configDataVo.LastCollectUnitPrice = outitem.UnitPrice.ToStr();
                localFeatureList.Add(configDataVo);
            }
            dto.ExchangeOrderItemList = itemsList;

            var remoteResponse = ExchangeCollectOrderHttpService.Add(dto);
            if (remoteResponse == null)
            {
                return BizVo.Failure<string>(1500, "您的网络状态异常，请检查后重试！");
            }

            if (remoteResponse.StatusCode != System.Net.HttpStatusCode.OK)
            {
                return BizVo.Failure<string>("服务器发生错了");
            }

            var httpRemote = remoteResponse.Body;
            if (httpRemote == null)
            {
                return BizVo.Failure<string>("服务器发生错了,原因：无效数据");
            }


            if (httpRemote.Code != 1000)
            {
                return BizVo.Failure<string>(httpRemote.Code, httpRemote.Mistake);
            }

            string orderId = httpRemote.Data;


            // These remembered defaults are written only after every remote check passed, so a
            // rejected or failed save leaves the values the form will preselect next time
            // unchanged.
            GBiz.DataConfigService.SetCollectLastShipperId(collectOrderVo.ShipperId);
            GBiz.DataConfigService.SetCollectLastProductId(collectOrderVo.ProductId);
            GBiz.DataConfigService.SetCollectLastAccountId(collectOrderVo.AccountId);
            GBiz.DataConfigService.SetCollectLastUnitPrice(collectOrderVo.ProductId, localFeatureList);


            //自动打印
            var printerVo = GBiz.PurchaserConfigService.GetPrinter();
            // Auto-print runs only when the printer settings load, are not null and have
            // SmallSaveAndAutoPrintChecked set. Any break in this chain, including a printing
            // error, is ignored: the order is already saved, and the method still returns success
            // with its id.
            if (printerVo.Flag)
            {
                var printerConfig = printerVo.Data;
                if (printerConfig != null)
                {
                    if (printerConfig.SmallSaveAndAutoPrintChecked)
                    {
                        // The order is read back from the server instead of being printed from the
                        // form data, so the slip shows the server's serial number, product and
                        // feature names, and the Volume and Price computed on the server.
                        var detailResult = GetOrderDetail(orderId);
                        if (detailResult.Flag)
                        {
                            var eo = detailResult.Data;
                            if (eo != null)
                            {
                                ExchangeCollectOrderPrintVo vo = new ExchangeCollectOrderPrintVo();
                                vo.Id = eo.Id;
                                vo.FarmerName = eo.FarmerName;
                                vo.FarmerPhone = eo.FarmerPhone;
                                vo.ProductName = eo.ProductName;
                                vo.Sn = eo.Sn;
                                // OrderTime is a string that Convert.ToDateTime must be able to
                                // parse under the current culture; FormatException is thrown
                                // otherwise. The parsed date is reformatted for the slip by
                                // DateUtils.FormatYmh.
                                vo.OrderTime = DateUtils.FormatYmh(Convert.ToDateTime(eo.OrderTime));
                                vo.Remark = eo.Remark;
                                var printItems = new List<ExchangeCollectOrderItemPrintVo>();
                                // Each printed item keeps the nullable numbers as they are, so a
                                // value the server left out prints as an empty column on the slip
                                // rather than 0 (Volume excepted, see GetOrderDetail).
                                foreach (var outitem in eo.ExchangeOrderItemList)
                                {
                                    var printItem = new ExchangeCollectOrderItemPrintVo();
                                    printItem.FeatureName = outitem.FeatureName;
                                    printItem.UnitPrice = outitem.UnitPrice;
                                    printItem.Amount = outitem.Amount;
                                    printItem.SingleVolume = outitem.SingleVolume;
                                    printItem.RemnantVolume = outitem.RemnantVolume;
                                    printItem.Volume = outitem.Volume;
                                    printItem.Price = outitem.Price;
                                    printItems.Add(printItem);
                                }
                                ExchangeCollectOrderItemSumPrintVo itemSum = new ExchangeCollectOrderItemSumPrintVo();

                                //计算总计
                                long? TotalAmount = null;
                                double? TotalSingleVolume = null;
                                decimal? TotalPrice = null;
                                double? TotalRemnantVolume = null;
                                // Each total stays null when no item has that value and otherwise
                                // sums only the items that do, so the slip can tell missing from
                                // zero. Example: Amounts 10, null and 5 give Any true and a total
                                // of 15; three null Amounts leave TotalAmount null.
                                if (eo.ExchangeOrderItemList.Any(cdi => cdi.Amount.HasValue))
                                {
                                    TotalAmount = eo.ExchangeOrderItemList.Where(cdi => cdi.Amount.HasValue).Sum(cdi => cdi.Amount);
                                }
                                if (eo.ExchangeOrderItemList.Any(cdi => cdi.Volume.HasValue))
                                {
                                    // Despite its name, TotalSingleVolume sums each item's Volume
                                    // and becomes itemSum.Volume. Since GetOrderDetail fills a
                                    // missing Volume with 0, this total is non-null whenever the
                                    // order has at least one item.
                                    TotalSingleVolume = eo.ExchangeOrderItemList.Where(cdi => cdi.Volume.HasValue).Sum(cdi => cdi.Volume);
                                }
                                if (eo.ExchangeOrderItemList.Any(cdi => cdi.Price.HasValue))
                                {
                                    TotalPrice = eo.ExchangeOrderItemList.Where(cdi => cdi.Price.HasValue).Sum(cdi => cdi.Price);
                                }
                                if (eo.ExchangeOrderItemList.Any(cdi => cdi.RemnantVolume.HasValue))
                                {
                                    TotalRemnantVolume = eo.ExchangeOrderItemList.Where(cdi => cdi.RemnantVolume.HasValue).Sum(cdi => cdi.RemnantVolume);
                                }

                                itemSum.FeatureName = "合计";
                                itemSum.Amount = TotalAmount;
                                itemSum.RemnantVolume = TotalRemnantVolume;
                                itemSum.Volume = TotalSingleVolume;
                                itemSum.Price = TotalPrice;
                                // The summary unit price is total price over total volume,
                                // computed only when both totals exist. A zero volume sets 0
                                // without dividing, and a missing total leaves it null. Example:
                                // totals 300 and 150 are passed to CalcUtils.DivideRoundValue; a
                                // volume of 0 gives 0 without the call.
                                if (TotalSingleVolume != null && TotalPrice != null)
                                {
                                    if (TotalSingleVolume.Value == 0)
                                    {
                                        itemSum.UnitPrice = 0;
                                    }
                                    else
                                    {
                                        itemSum.UnitPrice = CalcUtils.DivideRoundValue(TotalPrice.GetValueOrDefault(), TotalSingleVolume.GetValueOrDefault());
                                    }
                                }
                                else
                                {
                                    itemSum.UnitPrice = null;
                                }
                                vo.ExchangeOrderItemList = printItems;
                                vo.ExchangeCollectOrderItemSum = itemSum;
                                // The BizVo returned by PrintExchangeCollectOrder is not
                                // inspected, so a missing printer, a failed server print record or
                                // a printer error never turns the already completed save into a
                                // failure.
                                PrintExchangeCollectOrder(vo);
                            }
                        }
                    }
                }

            }

            return BizVo.Success(orderId);
        }

        /// <summary>
        /// 编辑回收订单到远程服务器
        /// </summary>
        public BizVo EditCollectOrder(CollectOrderVo collectOrderVo)
        {
            // Edit sends the order id with the full set of items. The item requests carry only
            // feature, quantity and price fields, no item id. Unlike AddCollectOrder, no
            // remembered defaults are stored and nothing is printed.
            var dto = new ExchangeCollectOrderEditReqRO();
            dto.Id = collectOrderVo.Id;
            dto.ProductId = collectOrderVo.ProductId;
            dto.ShipperId = collectOrderVo.ShipperId;
            dto.AccountId = collectOrderVo.AccountId;
            dto.ClearingMode = collectOrderVo.ClearingMode;
            dto.FarmerName = collectOrderVo.FarmerName;
            dto.FarmerPhone = collectOrderVo.FarmerPhone;
            dto.OrderTime = collectOrderVo.OrderTime;
            dto.Remark = collectOrderVo.Remark;

            var outItemList = collectOrderVo.CollectOrderItemList;
            var itemsList = new List<ExchangeCollectOrderItemEditReqRO>();
            // As in AddCollectOrder, CollectOrderItemList must not be null, and items are sent in
            // the order the caller lists them.
            foreach (var outitem in outItemList)
            {
                var orderItem = new ExchangeCollectOrderItemEditReqRO();
                orderItem.FeatureId = outitem.FeatureId;
                orderItem.SingleVolume = outitem.SingleVolume;
                orderItem.Amount = outitem.Amount;
                orderItem.RemnantVolume = outitem.RemnantVolume;
                orderItem.UnitPrice = outitem.UnitPrice;
                itemsList.Add(orderItem);
            }
            dto.ExchangeOrderItemList = itemsList;

            var remoteResponse = ExchangeCollectOrderHttpService.Edit(dto);
            if (remoteResponse == null)
            {
                return BizVo.Failure(1500, "您的网络状态异常，请检查后重试！");
            }

            if (remoteResponse.StatusCode != System.Net.HttpStatusCode.OK)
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

            // Success carries no data, so a caller that shows totals or serial numbers has to
            // reload the order with GetOrderDetail to see the values the server recomputed.
            return BizVo.Success();
        }

        /// <summary>
        /// 作废一个订单
        /// </summary>
        public BizVo RemoveCollectOrder(string orderId)
        {
            // Voiding the whole order and removing one item share the Del endpoint and differ only
            // in flags: here the order itself is marked Deleted = 1 and the item list is sent
            // empty, not null.
            var dto = new ExchangeCollectOrderDelReqRO();
            dto.Id = orderId;
            dto.Deleted = 1;
            dto.ExchangeOrderItemList = new List<ExchangeCollectOrderItemDelReqRO>();

            var remoteResponse = ExchangeCollectOrderHttpService.Del(dto);
            if (remoteResponse == null)
            {
                return BizVo.Failure(1500, "您的网络状态异常，请检查后重试！");
            }

            if (remoteResponse.StatusCode != System.Net.HttpStatusCode.OK)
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

        /// <summary>
        /// 移除订单中指定项
        /// </summary>
        public BizVo RemoveCollectOrderItem(string orderId, string orderItemId)
        {
            // For single-item removal the order keeps Deleted = 0 and the list carries exactly one
            // entry, the named item, with Deleted = 1, so only that item is marked and the order
            // stays in place.
            var dto = new ExchangeCollectOrderDelReqRO();
            dto.Id = orderId;
            dto.Deleted = 0;
            dto.ExchangeOrderItemList = new List<ExchangeCollectOrderItemDelReqRO>();

            var outItemList = new ExchangeCollectOrderItemDelReqRO();
            outItemList.Id = orderItemId;
            outItemList.Deleted = 1;
            dto.ExchangeOrderItemList.Add(outItemList);

            var remoteResponse = ExchangeCollectOrderHttpService.Del(dto);
            if (remoteResponse == null)
            {
                return BizVo.Failure(1500, "您的网络状态异常，请检查后重试！");
            }

            if (remoteResponse.StatusCode != System.Net.HttpStatusCode.OK)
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

        /// <summary>
        /// 导出本地
        /// </summary>
        /// <param name="sTime">开始时间</param>
        /// <param name="eTime">结束时间</param>
        /// <param name="keyword">关键字</param>
        /// <param name="shipperIdList">选中的收购商搜索条件</param>
        /// <param name="productIdList">选中的商品搜索条件</param>
        /// <param name="featureIdList">选中的规格搜索条件</param>
        /// <param name="singleVolumeList">选中的件重搜索条件</param>
        /// <param name="accountIdList">选中的账号搜索条件</param>
        /// <param name="saveFileName">文件保存位置</param>
        /// <param name="downloadingAction">下载中方法委托。int=1时抛出总记录；int=2时抛出已下载数；int=3时抛出总页数</param>
        /// <returns></returns>
        public BizVo ExportLocal(string sTime, string eTime, string keyword,
                List<string> shipperIdList, List<string> productIdList, List<string> featureIdList,
                List<double> singleVolumeList, List<string> accountIdList,
                string saveFileName, Action<long, long, int> downloadingAction)
        {
            // Builds the same filter set as GetAllByPage without paging; the page fields are set
            // later, after the summary call, so this one object serves both requests.
            var scanReqRO = new ExchangeCollectOrderScanReqRO();
            scanReqRO.StartTime = sTime;
            scanReqRO.EndTime = eTime;
            scanReqRO.Keyword = keyword;
            scanReqRO.ShipperIdList = shipperIdList;
            scanReqRO.ProductIdList = productIdList;
            scanReqRO.FeatureIdList = featureIdList;
            scanReqRO.SingleVolumeList = singleVolumeList;
            scanReqRO.AccountIdList = accountIdList;

            // The summary is requested before any list page so the sheet header and the progress
            // callback know the server's RecordCount up front. A failure here returns before the
            // workbook is even created, and no file is written.
            var remoteResponse = ExchangeCollectOrderHttpService.ListSummary(scanReqRO);
            if (remoteResponse == null)
            {
                return BizVo.Failure(1500, "您的网络状态异常，请检查后重试！");
            }

            if (remoteResponse.StatusCode != System.Net.HttpStatusCode.OK)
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

            var summary = httpRemote.Data;
            // The first progress call uses kind 1, with 0 done and RecordCount as the total; a
            // null RecordCount is reported as 0. Every later call uses kind 2.
            downloadingAction(0, summary.RecordCount.GetValueOrDefault(), 1);

            // Every font below uses this name, and every row gets this height in points, including
            // the default height of rows created later.
            string fontName = "宋体";
            float rowHeight = 31.75f;

            XSSFWorkbook workbook = new XSSFWorkbook();
            ISheet sheet = workbook.CreateSheet("数据报表");
            // NPOI widths are in 1/256 of a character, so 256.0 * 11 means 11 characters. Column 0
            // is 11 characters wide, columns 1 to 15 are 20, and columns 16 to 18 are 30.
            sheet.SetColumnWidth(0, (int)(256.0 * 11));
            sheet.SetColumnWidth(1, (int)(256.0 * 20));
            sheet.SetColumnWidth(2, (int)(256.0 * 20));
            sheet.SetColumnWidth(3, (int)(256.0 * 20));
            sheet.SetColumnWidth(4, (int)(256.0 * 20));
            sheet.SetColumnWidth(5, (int)(256.0 * 20));
            sheet.SetColumnWidth(6, (int)(256.0 * 20));
            sheet.SetColumnWidth(7, (int)(256.0 * 20));
            sheet.SetColumnWidth(8, (int)(256.0 * 20));
            sheet.SetColumnWidth(9, (int)(256.0 * 20));
            sheet.SetColumnWidth(10, (int)(256.0 * 20));
            sheet.SetColumnWidth(11, (int)(256.0 * 20));
            sheet.SetColumnWidth(12, (int)(256.0 * 20));
            sheet.SetColumnWidth(13, (int)(256.0 * 20));
            sheet.SetColumnWidth(14, (int)(256.0 * 20));
            sheet.SetColumnWidth(15, (int)(256.0 * 20));
            sheet.SetColumnWidth(16, (int)(256.0 * 30));
            sheet.SetColumnWidth(17, (int)(256.0 * 30));
            sheet.SetColumnWidth(18, (int)(256.0 * 30));
            sheet.DefaultRowHeightInPoints = rowHeight;

            // Rows 0 and 1 across columns 0 to 18 merge into a single title cell. Only cell (0,0)
            // receives a value, because a merged region displays the content of its top-left cell.
            CellRangeAddress addresscd1 = new CellRangeAddress(0, 1, 0, 18);
            sheet.AddMergedRegion(addresscd1);
            var row1_0 = sheet.CreateRow(0);
            var row1_1 = sheet.CreateRow(1);
            row1_0.HeightInPoints = rowHeight;
            row1_1.HeightInPoints = rowHeight;
            ICell cell1_1_0 = row1_0.CreateCell(0);


            ICellStyle cdCellStyle = workbook.CreateCellStyle();
            IFont cdFont = workbook.CreateFont();
            cdFont.FontName = fontName;
            cdFont.FontHeightInPoints = 26;
            cdFont.IsBold = true;//加粗 
            cdCellStyle.Alignment = HorizontalAlignment.Center; //居中
            cdCellStyle.VerticalAlignment = VerticalAlignment.Center;
            cdCellStyle.SetFont(cdFont);

            // The title falls back to placeholder text when LocalSession.CompanyName is null,
            // empty or whitespace, so the merged title cell is never blank.
            string copName = "暂未设置公司名称";
            if (!String.IsNullOrWhiteSpace(LocalSession.CompanyName))
            {
                copName = LocalSession.CompanyName;
            }
            cell1_1_0.SetCellValue(copName);
            cell1_1_0.CellStyle = cdCellStyle;


            // Rows 2 to 7 merge into one tall cell for the multi-line notice. WrapText on its
            // style is what makes the \n breaks in the text show as separate lines inside that
            // cell.
            CellRangeAddress addresscd7 = new CellRangeAddress(2, 7, 0, 18);
            sheet.AddMergedRegion(addresscd7);
            var row7_2 = sheet.CreateRow(2);
            var row7_3 = sheet.CreateRow(3);
            var row7_4 = sheet.CreateRow(4);
            var row7_5 = sheet.CreateRow(5);
            var row7_6 = sheet.CreateRow(6);
            var row7_7 = sheet.CreateRow(7);
            row7_2.HeightInPoints = rowHeight;
            row7_3.HeightInPoints = rowHeight;
            row7_4.HeightInPoints = rowHeight;
            row7_5.HeightInPoints = rowHeight;
            row7_6.HeightInPoints = rowHeight;
            row7_7.HeightInPoints = rowHeight;
            ICell cell7_7_0 = row7_2.CreateCell(0);

            ICellStyle cdCellStyle1 = workbook.CreateCellStyle();
            IFont cdFont1 = workbook.CreateFont();
            cdFont1.FontName = fontName;
            cdFont1.FontHeight = 11;
            cdFont1.FontHeightInPoints = 11;
            cdCellStyle1.WrapText = true;
            cdCellStyle1.Alignment = HorizontalAlignment.Left; //居左
            cdCellStyle1.VerticalAlignment = VerticalAlignment.Center;
            cdCellStyle1.SetFont(cdFont1);

            // The figures in this notice come from the server summary, while the totals row at the
            // bottom is computed from the rows this loop actually writes, so the two can differ if
            // the data changes between the calls.
            StringBuilder headerTipSb = new StringBuilder();
            headerTipSb.Append("易农无忧收购明细\n");
            headerTipSb.Append("导出账号：[" + LocalSession.Username + "]\n");                                 //导出账号
            headerTipSb.Append("起始时间：[" + sTime + "] 终止时间：[" + eTime + "]\n");     //查询起始时间  查询终止时间
            headerTipSb.Append("导出类型：[收购列表]\n");                                     //导出类型
            headerTipSb.Append("导出时间：[" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "]\n");    //导出时间
            headerTipSb.Append("操作人员：[" + LocalSession.WorkerName + "]\n");                                     //操作人员
            headerTipSb.Append(string.Format("共{0}笔记录：\n", summary.RecordCount));
            headerTipSb.Append(string.Format("[总重量：{0}斤]  [总金额 {1}元]  [总笔数：{2}笔]  [总吨数：{3}吨]   [平均价：{4}]\n", summary.TotalVolume, summary.TotalPrice, summary.OrderCount, summary.TotalTonnage, summary.TotalAvgPrice));//交易报表 交易统计
            headerTipSb.Append("\n");
            headerTipSb.Append("注：\n"); 
            headerTipSb.Append("1. 实际数据以软件中实时明细为准，此表格由于改动性较强，不可作为易农无忧明细凭证。\n");//注意   
            headerTipSb.Append("2. 本明细仅展示当前账单中的明细，不包括已删除的记录。\n");                                       //注意
            headerTipSb.Append("更多问题关注示例软件官方网站：WWW.VENDOR.EXAMPLE");   //注意


            cell7_7_0.SetCellValue(headerTipSb.ToString());
            cell7_7_0.CellStyle = cdCellStyle1;


            // The filter drop-downs sit on header row 8, across columns 0 to 18. Freezing at row 9
            // keeps rows 0 to 8, the title, the notice and the headers, in view while the data
            // scrolls.
            sheet.SetAutoFilter(new CellRangeAddress(8, 8, 0, 18));
            sheet.CreateFreezePane(0, 9);

            // Header cells for columns 0 to 17; their order must match the SetCellValue order in
            // both the data loop and the totals row, or values land under the wrong headings.
            var row8_14 = sheet.CreateRow(8);
            row8_14.HeightInPoints = rowHeight;
            ICell rowcell1_8 = row8_14.CreateCell(0);
            ICell rowcell2_8 = row8_14.CreateCell(1);
            ICell rowcell3_8 = row8_14.CreateCell(2);
            ICell rowcell4_8 = row8_14.CreateCell(3);
            ICell rowcell5_8 = row8_14.CreateCell(4);
            ICell rowcell6_8 = row8_14.CreateCell(5);
            ICell rowcell7_8 = row8_14.CreateCell(6);
            ICell rowcell8_8 = row8_14.CreateCell(7);
            ICell rowcell9_8 = row8_14.CreateCell(8);
            ICell rowcell10_8 = row8_14.CreateCell(9);
            ICell rowcell11_8 = row8_14.CreateCell(10);
            ICell rowcell12_8 = row8_14.CreateCell(11);
            ICell rowcell13_8 = row8_14.CreateCell(12);
            ICell rowcell14_8 = row8_14.CreateCell(13);
            ICell rowcell15_8 = row8_14.CreateCell(14);
            ICell rowcell16_8 = row8_14.CreateCell(15);
            ICell rowcell17_8 = row8_14.CreateCell(16);
            ICell rowcell18_8 = row8_14.CreateCell(17);

            ICellStyle cdCellStyle2 = workbook.CreateCellStyle();
            IFont cdFont2 = workbook.CreateFont();
            cdFont2.FontName = fontName;
            cdFont2.FontHeight = 11;
            cdFont2.FontHeightInPoints = 11;
            cdFont2.IsBold = true;//加粗
            cdCellStyle2.Alignment = HorizontalAlignment.Center; //居中
            cdCellStyle2.VerticalAlignment = VerticalAlignment.Center;
            cdCellStyle2.SetFont(cdFont2);

            rowcell1_8.SetCellValue("终端");
            rowcell1_8.CellStyle = cdCellStyle2;
            rowcell2_8.SetCellValue("单据编号");
            rowcell2_8.CellStyle = cdCellStyle2;
            rowcell3_8.SetCellValue("农户名称");
            rowcell3_8.CellStyle = cdCellStyle2;
            rowcell4_8.SetCellValue("农户电话");
            rowcell4_8.CellStyle = cdCellStyle2;
            rowcell5_8.SetCellValue("商品");
            rowcell5_8.CellStyle = cdCellStyle2;
            rowcell6_8.SetCellValue("规格");
            rowcell6_8.CellStyle = cdCellStyle2;
            rowcell7_8.SetCellValue("单价");
            rowcell7_8.CellStyle = cdCellStyle2;
            rowcell8_8.SetCellValue("件数");
            rowcell8_8.CellStyle = cdCellStyle2;
            rowcell9_8.SetCellValue("每件重量");
            rowcell9_8.CellStyle = cdCellStyle2;
            rowcell10_8.SetCellValue("零头");
            rowcell10_8.CellStyle = cdCellStyle2;
            rowcell11_8.SetCellValue("总重量");
            rowcell11_8.CellStyle = cdCellStyle2;
            rowcell12_8.SetCellValue("总金额");
            rowcell12_8.CellStyle = cdCellStyle2;
            rowcell13_8.SetCellValue("收购商");
            rowcell13_8.CellStyle = cdCellStyle2;
            rowcell14_8.SetCellValue("收支方式");
            rowcell14_8.CellStyle = cdCellStyle2;
            rowcell15_8.SetCellValue("操作人员");
            rowcell15_8.CellStyle = cdCellStyle2;
            rowcell16_8.SetCellValue("备注说明");
            rowcell16_8.CellStyle = cdCellStyle2;
            rowcell17_8.SetCellValue("交易时间");
            rowcell17_8.CellStyle = cdCellStyle2;
            rowcell18_8.SetCellValue("最后一次更新时间");
            rowcell18_8.CellStyle = cdCellStyle2;

            // Data rows start directly below the header row, and rowIndex moves on by one for
            // every item row written.
            int rowIndex = 9;

            //数据列单元格
            ICellStyle rowCell1_8_CellStyle = workbook.CreateCellStyle();
            IFont rowCell1_8_Font = workbook.CreateFont();
            rowCell1_8_Font.FontName = fontName;
            rowCell1_8_Font.FontHeight = 11;
            rowCell1_8_Font.FontHeightInPoints = 11;
            rowCell1_8_CellStyle.Alignment = HorizontalAlignment.Center; //居中
            rowCell1_8_CellStyle.VerticalAlignment = VerticalAlignment.Center;
            rowCell1_8_CellStyle.SetFont(rowCell1_8_Font);

            // Running totals over all pages. totalSingleVolume accumulates remnant volumes and
            // ends up in the remnant column of the totals row. totalAvgPrice stays 0 unless the
            // total volume turns out nonzero.
            long totalAmount = 0;
            double totalSingleVolume = 0;
            double totalVolume = 0;
            decimal totalPrice = 0;
            decimal totalAvgPrice = 0;

            // PageIndex starts at 0 and is raised before each request, so the first page asked for
            // is 1, matching GetAllByPage. Example: 2500 matching orders at 1000 per page give
            // 1000, 1000 and 500 orders, and the empty fourth page ends the loop after four
            // requests.
            scanReqRO.PageSize = 1000;
            scanReqRO.PageIndex = 0;
            List<ExchangeCollectOrderExcelVo> allList = new List<ExchangeCollectOrderExcelVo>();

            List<ExchangeCollectOrderRespRO> allLists = null;
            do
            {
                scanReqRO.PageIndex += 1;
                // Any failed page aborts the whole export with the same messages as the other
                // calls; the rows built so far are discarded and no file is written.
                var r1 = ExchangeCollectOrderHttpService.List(scanReqRO);
                if (r1 == null)
                {
                    return BizVo.Failure(1500, "您的网络状态异常，请检查后重试！");
                }

                if (r1.StatusCode != System.Net.HttpStatusCode.OK)
                {
                    return BizVo.Failure("服务器发生错了");
                }

                var h1 = r1.Body;
                if (h1 == null)
                {
                    return BizVo.Failure("服务器发生错了,原因：无效数据");
                }

                if (h1.Code != 1000)
                {
                    return BizVo.Failure(h1.Code, h1.Mistake);
                }

                allLists = h1.Data;

                if (allLists != null && allLists.Count > 0)
                {
                    // The sheet holds one row per order item, not per order: order fields repeat
                    // on each of its item rows, and an order whose item list is null writes no row
                    // and adds nothing to any total.
                    foreach (var item in allLists)
                    {
                        var outItemList = item.ExchangeOrderItemList;
                        if (outItemList != null)
                        {
                            foreach (var outitem in outItemList)
                            {
                                var orderItem = new ExchangeCollectOrderExcelVo();
                                // The numeric Source is shown as a display name through
                                // EnumNameUtils.GetNameFromSource.
                                orderItem.SourceName = EnumNameUtils.GetNameFromSource(item.Source);

                                orderItem.Sn = item.Sn;
                                orderItem.FarmerName = item.FarmerName;
                                orderItem.FarmerPhone = item.FarmerPhone;

                                orderItem.ProductId = item.ProductId;
                                orderItem.ProductName = item.ProductName;

                                orderItem.FeatureId = outitem.FeatureId;
                                orderItem.FeatureName = outitem.FeatureName;
                                orderItem.UnitPrice = outitem.UnitPrice;
                                orderItem.Amount = outitem.Amount;
                                orderItem.SingleVolume = outitem.SingleVolume;
                                orderItem.RemnantVolume = outitem.RemnantVolume;
                                orderItem.Volume = outitem.Volume.GetValueOrDefault();
                                orderItem.Price = outitem.Price;

                                orderItem.ShipperId = item.ShipperId;
                                orderItem.ShipperName = item.ShipperName;

                                orderItem.AccountId = item.AccountId;
                                orderItem.AccountName = item.AccountName;

                                orderItem.WorkerId = item.WorkerId;
                                orderItem.WorkerName = item.WorkerName;

                                orderItem.Remark = item.Remark;

                                orderItem.OrderTime = item.OrderTime;
                                orderItem.LastUpdateTime = item.LastUpdateTime;

                                // Missing Amount, SingleVolume, RemnantVolume and Price become 0
                                // before the row is written, so both the cells and the running
                                // totals treat a missing value as zero. Volume already arrived
                                // defaulted to 0.
                                if (!orderItem.Amount.HasValue || !orderItem.Amount.HasValue)
                                {
                                    orderItem.Amount = 0;
                                }
                                if (!orderItem.SingleVolume.HasValue || !orderItem.SingleVolume.HasValue)
                                {
                                    orderItem.SingleVolume = 0;
                                }
                                if (!orderItem.RemnantVolume.HasValue || !orderItem.RemnantVolume.HasValue)
                                {
                                    orderItem.RemnantVolume = 0;
                                }
                                if (!orderItem.Price.HasValue || !orderItem.Price.HasValue)
                                {
                                    orderItem.Price = 0;
                                }

                                // Numeric columns in data rows are written as text through ToStr,
                                // while the totals row further down writes several sums as
                                // numbers, so sorting or summing these columns inside the
                                // spreadsheet behaves differently for the two kinds of row.
                                IRow row8_13 = sheet.CreateRow(rowIndex);
                                row8_13.HeightInPoints = rowHeight;
                                ICell rowCell1_8 = row8_13.CreateCell(0);
                                ICell rowCell2_8 = row8_13.CreateCell(1);
                                ICell rowCell3_8 = row8_13.CreateCell(2);
                                ICell rowCell4_8 = row8_13.CreateCell(3);
                                ICell rowCell5_8 = row8_13.CreateCell(4);
                                ICell rowCell6_8 = row8_13.CreateCell(5);
                                ICell rowCell7_8 = row8_13.CreateCell(6);
                                ICell rowCell8_8 = row8_13.CreateCell(7);
                                ICell rowCell9_8 = row8_13.CreateCell(8);
                                ICell rowCell10_8 = row8_13.CreateCell(9);
                                ICell rowCell11_8 = row8_13.CreateCell(10);
                                ICell rowCell12_8 = row8_13.CreateCell(11);
                                ICell rowCell13_8 = row8_13.CreateCell(12);
                                ICell rowCell14_8 = row8_13.CreateCell(13);
                                ICell rowCell15_8 = row8_13.CreateCell(14);
                                ICell rowCell16_8 = row8_13.CreateCell(15);
                                ICell rowCell17_8 = row8_13.CreateCell(16);
                                ICell rowCell18_8 = row8_13.CreateCell(17);

                                rowCell1_8.SetCellValue(orderItem.SourceName);
                                rowCell1_8.CellStyle = rowCell1_8_CellStyle;
                                rowCell2_8.SetCellValue(orderItem.Sn);
                                rowCell2_8.CellStyle = rowCell1_8_CellStyle;
                                rowCell3_8.SetCellValue(orderItem.FarmerName);
                                rowCell3_8.CellStyle = rowCell1_8_CellStyle;
                                rowCell4_8.SetCellValue(orderItem.FarmerPhone);
                                rowCell4_8.CellStyle = rowCell1_8_CellStyle;
                                rowCell5_8.SetCellValue(orderItem.ProductName);
                                rowCell5_8.CellStyle = rowCell1_8_CellStyle;
                                rowCell6_8.SetCellValue(orderItem.FeatureName);
                                rowCell6_8.CellStyle = rowCell1_8_CellStyle;
                                rowCell7_8.SetCellValue(orderItem.UnitPrice.ToStr());
                                rowCell7_8.CellStyle = rowCell1_8_CellStyle;
                                rowCell8_8.SetCellValue(orderItem.Amount.ToStr());
                                rowCell8_8.CellStyle = rowCell1_8_CellStyle;
                                rowCell9_8.SetCellValue(orderItem.SingleVolume.ToStr());
                                rowCell9_8.CellStyle = rowCell1_8_CellStyle;
                                rowCell10_8.SetCellValue(orderItem.RemnantVolume.ToStr());
                                rowCell10_8.CellStyle = rowCell1_8_CellStyle;
                                rowCell11_8.SetCellValue(orderItem.Volume.ToStr());
                                rowCell11_8.CellStyle = rowCell1_8_CellStyle;
                                rowCell12_8.SetCellValue(orderItem.Price.ToStr());
                                rowCell12_8.CellStyle = rowCell1_8_CellStyle;
                                rowCell13_8.SetCellValue(orderItem.ShipperName);
                                rowCell13_8.CellStyle = rowCell1_8_CellStyle;
                                rowCell14_8.SetCellValue(orderItem.AccountName);
                                rowCell14_8.CellStyle = rowCell1_8_CellStyle;
                                rowCell15_8.SetCellValue(orderItem.WorkerName);
                                rowCell15_8.CellStyle = rowCell1_8_CellStyle;
                                rowCell16_8.SetCellValue(orderItem.Remark);
                                rowCell16_8.CellStyle = rowCell1_8_CellStyle;
                                rowCell17_8.SetCellValue(orderItem.OrderTime);
                                rowCell17_8.CellStyle = rowCell1_8_CellStyle;
                                rowCell18_8.SetCellValue(orderItem.LastUpdateTime);
                                rowCell18_8.CellStyle = rowCell1_8_CellStyle;

                                rowIndex++;
                                // Totals are updated only after the row is written, and allList
                                // keeps every item, both for the progress count and for the
                                // distinct counts in the totals row.
                                totalSingleVolume += orderItem.RemnantVolume.GetValueOrDefault();
                                totalAmount += orderItem.Amount.GetValueOrDefault();
                                totalVolume += orderItem.Volume.GetValueOrDefault();
                                totalPrice += orderItem.Price.GetValueOrDefault();
                                allList.Add(orderItem);

                                // Kind 2 reports the number of item rows written so far against
                                // the summary's RecordCount, once per row, so the callback runs as
                                // many times as there are rows.
                                downloadingAction(allList.Count, summary.RecordCount.GetValueOrDefault(), 2);
                            }
                        }
                    }
                }
                else
                {
                    // An empty or null page ends the export; the while condition repeats the same
                    // test, so the loop never asks for another page after one comes back empty.
                    break;
                }
            } while (allLists != null && allLists.Count > 0);

            // The totals row is written only when at least one item row exists; an export with no
            // matching items saves a file with the title, notice and headers only.
            if (allList.Count > 0)
            {
                // Farmers are counted by name, everything else by id, so two farmers sharing a
                // name count once. A null value counts as one distinct entry, because Distinct
                // treats all nulls as equal.
                List<string> farmerCount = allList.Select(x => x.FarmerName).Distinct().ToList();
                List<string> shipperCount = allList.Select(x => x.ShipperId).Distinct().ToList();
                List<string> productCount = allList.Select(x => x.ProductId).Distinct().ToList();
                List<string> featureCount = allList.Select(x => x.FeatureId).Distinct().ToList();
                List<string> accountCount = allList.Select(x => x.AccountId).Distinct().ToList();
                List<string> workerCount = allList.Select(x => x.WorkerId).Distinct().ToList();

                int recordCount = allList.Count;
                int farmerCountCount = farmerCount.Count();
                int shipperCountCount = shipperCount.Count();
                int productCountCount = productCount.Count();
                int featureCountCount = featureCount.Count();
                int accountCountCount = accountCount.Count();
                int workerCountCount = workerCount.Count();

                // Leaves one empty row before the totals. Example: three item rows at 9, 10 and 11
                // leave rowIndex at 12; the increment moves it to 13, so row 12 stays blank and
                // the totals go to row 13.
                rowIndex++;

                // Both weights are rounded to four decimals before use. The average is computed
                // only when the rounded total volume is nonzero, so a set of rows whose volumes
                // are all zero shows an average of 0 instead of dividing by zero.
                totalSingleVolume = CalcUtils.Round(totalSingleVolume, 4);
                totalVolume = CalcUtils.Round(totalVolume, 4);
                if (totalVolume != 0)
                {
                    totalAvgPrice = CalcUtils.Avg(totalPrice, totalVolume, 4); //金额除于斤数
                }

                IRow row8_lll = sheet.CreateRow(rowIndex);
                row8_lll.HeightInPoints = rowHeight;

                // The totals row gets its own red style, so its values stand apart from the data
                // rows above it.
                ICellStyle rowCell1_8_CellStyle1 = workbook.CreateCellStyle();
                IFont rowCell1_8_Font1 = workbook.CreateFont();
                rowCell1_8_Font1.FontName = fontName;
                rowCell1_8_Font1.FontHeight = 11;
                rowCell1_8_Font1.FontHeightInPoints = 11;
                rowCell1_8_Font1.Color = IndexedColors.Red.Index;
                rowCell1_8_CellStyle1.Alignment = HorizontalAlignment.Center; //居中
                rowCell1_8_CellStyle1.VerticalAlignment = VerticalAlignment.Center;
                rowCell1_8_CellStyle1.SetFont(rowCell1_8_Font1);

                ICell rowCell1_8 = row8_lll.CreateCell(0);
                ICell rowCell2_8 = row8_lll.CreateCell(1);
                ICell rowCell3_8 = row8_lll.CreateCell(2);
                ICell rowCell4_8 = row8_lll.CreateCell(3);
                ICell rowCell5_8 = row8_lll.CreateCell(4);
                ICell rowCell6_8 = row8_lll.CreateCell(5);
                ICell rowCell7_8 = row8_lll.CreateCell(6);
                ICell rowCell8_8 = row8_lll.CreateCell(7);
                ICell rowCell9_8 = row8_lll.CreateCell(8);
                ICell rowCell10_8 = row8_lll.CreateCell(9);
                ICell rowCell11_8 = row8_lll.CreateCell(10);
                ICell rowCell12_8 = row8_lll.CreateCell(11);
                ICell rowCell13_8 = row8_lll.CreateCell(12);
                ICell rowCell14_8 = row8_lll.CreateCell(13);
                ICell rowCell15_8 = row8_lll.CreateCell(14);
                ICell rowCell16_8 = row8_lll.CreateCell(15);
                ICell rowCell17_8 = row8_lll.CreateCell(16);
                ICell rowCell18_8 = row8_lll.CreateCell(17);

                rowCell1_8.SetCellValue("合计");
                rowCell1_8.CellStyle = rowCell1_8_CellStyle1;
                rowCell2_8.SetCellValue(recordCount.ToString() + "条记录");
                rowCell2_8.CellStyle = rowCell1_8_CellStyle1;
                rowCell3_8.SetCellValue(farmerCountCount.ToString() + "位");
                rowCell3_8.CellStyle = rowCell1_8_CellStyle1;
                rowCell4_8.SetCellValue("");
                rowCell4_8.CellStyle = rowCell1_8_CellStyle1;
                rowCell5_8.SetCellValue(productCountCount.ToString() + "种商品");
                rowCell5_8.CellStyle = rowCell1_8_CellStyle1;
                rowCell6_8.SetCellValue(featureCountCount.ToString() + "种规格");
                rowCell6_8.CellStyle = rowCell1_8_CellStyle1;
                rowCell7_8.SetCellValue(totalAvgPrice.ToStr());
                rowCell7_8.CellStyle = rowCell1_8_CellStyle1;
                // totalAmount, totalSingleVolume and totalVolume are written as numeric cells,
                // while the average and totalPrice go through ToStr as text, as the data rows do.
                rowCell8_8.SetCellValue(totalAmount);
                rowCell8_8.CellStyle = rowCell1_8_CellStyle1;
                rowCell9_8.SetCellValue("");
                rowCell9_8.CellStyle = rowCell1_8_CellStyle1;
                rowCell10_8.SetCellValue(totalSingleVolume);
                rowCell10_8.CellStyle = rowCell1_8_CellStyle1;
                rowCell11_8.SetCellValue(totalVolume);
                rowCell11_8.CellStyle = rowCell1_8_CellStyle1;
                rowCell12_8.SetCellValue(totalPrice.ToStr());
                rowCell12_8.CellStyle = rowCell1_8_CellStyle1;
                rowCell13_8.SetCellValue(shipperCountCount.ToString() + "位");
                rowCell13_8.CellStyle = rowCell1_8_CellStyle1;
                rowCell14_8.SetCellValue(accountCountCount.ToString() + "种");
                rowCell14_8.CellStyle = rowCell1_8_CellStyle1;
                rowCell15_8.SetCellValue(workerCountCount.ToString() + "位");
                rowCell15_8.CellStyle = rowCell1_8_CellStyle1;
                rowCell16_8.SetCellValue("");
                rowCell16_8.CellStyle = rowCell1_8_CellStyle1;
                rowCell17_8.SetCellValue("");
                rowCell17_8.CellStyle = rowCell1_8_CellStyle1;
                rowCell18_8.SetCellValue("");
                rowCell18_8.CellStyle = rowCell1_8_CellStyle1;
            }


            // A missing target directory is created first. FileMode.Create overwrites an existing
            // file, and any exception, such as the file being held open by another program or no
            // write permission, becomes a failure carrying its message instead of propagating.
            try
            {
                var dirPath = Path.GetDirectoryName(saveFileName);
                if (!Directory.Exists(dirPath))
                {
                    Directory.CreateDirectory(dirPath);
                }
                using (FileStream fileStream = new FileStream(saveFileName, FileMode.Create, FileAccess.Write))
                {
                    workbook.Write(fileStream);
                }
            }
            catch (Exception e)
            {
                return BizVo.Failure("保存本地失败了，原因：" + e.Message);
            }

            return BizVo.Success();
        }

        /// <summary>
        /// 导出到EXCLE
        /// </summary>
        /// <param name="sTime">开始时间</param>
        /// <param name="eTime">结束时间</param>
        /// <param name="keyword">关键字</param>
        /// <param name="shipperIdList">选中的收购商搜索条件</param>
        /// <param name="productIdList">选中的商品搜索条件</param>
        /// <param name="featureIdList">选中的规格搜索条件</param>
        /// <param name="singleVolumeList">选中的件重搜索条件</param>
        /// <param name="accountIdList">选中的账号搜索条件</param>
        /// <param name="isDisplayAll">是否已仅展示本地</param>
        /// <param name="saveFileName">文件保存位置</param>
        /// <returns></returns>
        public BizVo Export(string sTime, string eTime, string keyword,
                List<string> shipperIdList, List<string> productIdList, List<string> featureIdList,
                List<double> singleVolumeList, List<string> accountIdList, bool isDisplayAll,
                string saveFileName)
        {
            // Unlike ExportLocal, the server builds the file itself. The same filters are sent,
            // plus DisplayAll as 1 or 0, and the reply's Data holds the address that is downloaded
            // below.
            var scanReqRO = new ExchangeCollectOrderScanReqRO();
            scanReqRO.StartTime = sTime;
            scanReqRO.EndTime = eTime;
            scanReqRO.Keyword = keyword;
            scanReqRO.ShipperIdList = shipperIdList;
            scanReqRO.ProductIdList = productIdList;
            scanReqRO.FeatureIdList = featureIdList;
            scanReqRO.SingleVolumeList = singleVolumeList;
            scanReqRO.AccountIdList = accountIdList;
            scanReqRO.DisplayAll = isDisplayAll ? 1 : 0;

            var remoteResponse = ExchangeCollectOrderHttpService.ListExport(scanReqRO);
            if (remoteResponse == null)
            {
                return BizVo.Failure(1500, "您的网络状态异常，请检查后重试！");
            }

            if (remoteResponse.StatusCode != System.Net.HttpStatusCode.OK)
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

            var fileName = httpRemote.Data;


            try
            {
                // Data is used as a URL for WebRequest.Create; an invalid or unreachable address
                // throws, and the catch below turns that into a failure with the exception's
                // message.
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(fileName);
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                Stream netStream = response.GetResponseStream();

                Stream fileStream = new FileStream(saveFileName, FileMode.Create);
                // Copies the download in 1024-byte chunks until Read returns 0, which marks the
                // end of the stream. FileMode.Create truncates any existing file of that name
                // before writing.
                byte[] read = new byte[1024];
                int realReadLen = netStream.Read(read, 0, read.Length);
                while (realReadLen > 0)
                {
                    fileStream.Write(read, 0, realReadLen);
                    realReadLen = netStream.Read(read, 0, read.Length);
                }

                fileStream.Close();
                netStream.Close();
                response.Close();
                request.Abort();
            }
            catch (Exception e)
            {
                return BizVo.Failure("保存文件失败。原因：" + e.Message);
            }


            return BizVo.Success();
        }

        /// <summary>
        /// 打印交易单据
        /// </summary>
        /// <param name="exchangeCollectOrderPrintVo"></param>
        /// <returns></returns>
        public BizVo PrintExchangeCollectOrder(ExchangeCollectOrderPrintVo exchangeCollectOrderPrintVo)
        {
            // Order of work: printer settings checks, optional card lookup, the server print
            // record, then layout and Start. A failure to load the printer settings passes
            // GetPrinter's own code and message through.
            var printerResult = GBiz.PurchaserConfigService.GetPrinter();
            if (!printerResult.Flag)
            {
                return BizVo.Failure(printerResult.Code, printerResult.Mistake);
            }
            PurchaserConfigPrinterVo printerData = printerResult.Data;
            // Both a printer name and a driver type must be set; each missing one returns its own
            // message before anything is sent to the server.
            if (String.IsNullOrWhiteSpace(printerData.SmallPrinterName))
            {
                return BizVo.Failure("请在“设置”-“打印设置”中选择打印机。");
            }
            if (String.IsNullOrWhiteSpace(printerData.PrinterDriver))
            {
                return BizVo.Failure("还未设置打印机类型，请设置打印机类型");
            }

            EnterpriseCardVo enterpriseCardVo = null;

            // The card is attached only when ConfigValue, split on commas, contains the exact
            // token checked below. Matching is exact and case-sensitive with no trimming, so
            // "SALE,PUARCHASE" matches but "SALE, PUARCHASE" does not. A failed card lookup is not
            // an error and just prints without it.
            var enterpriseCardResult = GBiz.EnterpriseCardService.Get();
            if (enterpriseCardResult.Flag && enterpriseCardResult.Data != null)
            {
                string cardRoleIds = enterpriseCardResult.Data.ConfigValue;
                if (!String.IsNullOrWhiteSpace(cardRoleIds))
                {
                    var tmpArr = cardRoleIds.Split(',');
                    if (tmpArr.Contains("PUARCHASE")) //使用收货类型
                    {
                        enterpriseCardVo = enterpriseCardResult.Data;
                    }
                }
            }

            //向服务器打印日志，记录单号
            var result = ExchangeCollectOrderHttpService.Print(exchangeCollectOrderPrintVo.Id, null);

            // The server print record is written before anything is printed: if that call fails,
            // nothing prints, and if printing fails later, the record remains. The same four
            // checks as the other remote calls apply.
            if (result == null)
            {
                return BizVo.Failure(1500, "您的网络状态异常，请检查后重试！");
            }

            if (result.StatusCode != System.Net.HttpStatusCode.OK)
            {
                return BizVo.Failure("服务器发生错了");
            }

            var httpRemote = result.Body;
            if (httpRemote == null)
            {
                return BizVo.Failure("服务器发生错了,原因：无效数据");
            }

            if (httpRemote.Code != 1000)
            {
                return BizVo.Failure(httpRemote.Code, httpRemote.Mistake);
            }


            var printerName = printerData.SmallPrinterName;
            var printerType = printerData.PrinterDriver;
            var pageWidth = printerData.SmallPageType;
            // Margins left unset default to 0, and SmallPageType is cast to the stamp library's
            // paper width enum when the printer is created.
            var leftMargin = printerData.SmallLeftMargin.GetValueOrDefault();
            var topMargin = printerData.SmallTopMargin.GetValueOrDefault();
            var printerPageCount = printerData.SmallPrinterCount;

            //创建打印机
            var printer = PrinterFactory.GetPrinter(printerName, leftMargin, topMargin, (Valnetia.Framework.Stamp.PaperWidth)pageWidth, null);
            printer.PrintDocument.DefaultPageSettings.Landscape = true;
            printer.PaperActualWidth = 850;
            printer.DefaultPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
            // Only the driver type "SmallPrinter" uses the configured SmallPrinterCount, cast to
            // Int16, as the page count; any other driver type prints a count of 1.
            if (printerType == "SmallPrinter")
            {
                printer.PageCount = (Int16)printerPageCount;
            }
            else
            {
                printer.PageCount = 1;
            }



            //打印主体信息

            bool isNeedBottomPrint = printerData.SmallPrintContactChecked
                    || printerData.SmallPrintPhoneChecked || printerData.SmallPrintAddressChecked
                    || printerData.SmallPrintOrderRemarkChecked;

            // The header row puts farmer name and phone on the left, the title and date in the
            // centre and the serial number on the right, then NewRow closes it. In the title,
            // {0,15} right-aligns CompanyName in at least 15 characters, so a 6-character name
            // gets 9 leading spaces.
            Boundary headerbound = new Boundary(0);
            string farmerAction = exchangeCollectOrderPrintVo.FarmerName + " " + exchangeCollectOrderPrintVo.FarmerPhone;

            printer.PrintText("农户: " + farmerAction, "2*", headerbound, Align.Left);
            string title = string.Format("{0,15} {1}收购单", LocalSession.CompanyName, exchangeCollectOrderPrintVo.ProductName);
            printer.PrintText(title, "auto", headerbound, Align.Center);
            printer.PrintText(DateUtils.FormatYmh(Convert.ToDateTime(exchangeCollectOrderPrintVo.OrderTime)), "*", headerbound, Align.Center);
            printer.PrintText(exchangeCollectOrderPrintVo.Sn, "*", headerbound, Align.Right);
            printer.NewRow();



            // Table cells use one of two boundaries depending on isNeedBottomPrint, which is true
            // when any of the four footer options is checked.
            Boundary bodyRow3Bounday = null;
            if (isNeedBottomPrint)
            {
                bodyRow3Bounday = new Boundary(0, 3, 0, 3);
            }
            else
            {
                bodyRow3Bounday = new Boundary(0, 4, 0, 4);
            }

            // Each table row draws a vertical line before each of the seven columns and one after
            // the last, then a horizontal line under it. The header labels here must stay in the
            // same order as the item and sum values below.
            printer.PrintHorizontalLineWidthPen();
            printer.NewRow();
            printer.PrintVerticalLineWidthPen();
            printer.PrintText("规格", "*", bodyRow3Bounday);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText("单价", "*", bodyRow3Bounday);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText("件数", "*", bodyRow3Bounday);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText("每件重量", "*", bodyRow3Bounday);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText("零头", "*", bodyRow3Bounday);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText("总重量", "*", bodyRow3Bounday);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText("总金额", "*", bodyRow3Bounday);
            printer.PrintVerticalLineWidthPen();
            printer.NewRow();
            printer.PrintHorizontalLineWidthPen();

            
            foreach (var item in exchangeCollectOrderPrintVo.ExchangeOrderItemList)
            {
                printer.NewRow();
                printer.PrintVerticalLineWidthPen();
                // A null feature name prints as a single space via DefaultOfNull, while null
                // numbers print as empty text, because Convert.ToString of a null value returns an
                // empty string.
                printer.PrintText(StringUtils.DefaultOfNull(item.FeatureName," "), "*", bodyRow3Bounday);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText(Convert.ToString(item.UnitPrice), "*", bodyRow3Bounday);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText(Convert.ToString(item.Amount), "*", bodyRow3Bounday);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText(Convert.ToString(item.SingleVolume), "*", bodyRow3Bounday);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText(Convert.ToString(item.RemnantVolume), "*", bodyRow3Bounday);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText(Convert.ToString(item.Volume), "*", bodyRow3Bounday);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText(Convert.ToString(item.Price), "*", bodyRow3Bounday);
                printer.PrintVerticalLineWidthPen();

                printer.NewRow();
                printer.PrintHorizontalLineWidthPen();
            }
            // Pads the table to six item rows with blank cells. Example: with 2 items, aa runs
            // from 2 to 5 and adds four blank rows; with 6 or more items the loop adds none.
            for(int aa= exchangeCollectOrderPrintVo.ExchangeOrderItemList.Count;aa<6;aa++){
                printer.NewRow();
                printer.PrintVerticalLineWidthPen();
                printer.PrintText("   ", "*", bodyRow3Bounday);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText("   ", "*", bodyRow3Bounday);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText("   ", "*", bodyRow3Bounday);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText("   ", "*", bodyRow3Bounday);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText("   ", "*", bodyRow3Bounday);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText("   ", "*", bodyRow3Bounday);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText("   ", "*", bodyRow3Bounday);
                printer.PrintVerticalLineWidthPen();
                printer.NewRow();
                printer.PrintHorizontalLineWidthPen();
            }
                // The sum row reads ExchangeCollectOrderItemSum, which must be set by the caller,
                // as AddCollectOrder does. Its per-piece weight column is printed blank, and the
                // other six columns show the totals and the computed unit price.
                var item1 = exchangeCollectOrderPrintVo.ExchangeCollectOrderItemSum;
                printer.NewRow();
                printer.PrintVerticalLineWidthPen();
                printer.PrintText(item1.FeatureName, "*", bodyRow3Bounday);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText(Convert.ToString(item1.UnitPrice), "*", bodyRow3Bounday);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText(Convert.ToString(item1.Amount), "*", bodyRow3Bounday);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText(" ", "*", bodyRow3Bounday);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText(Convert.ToString(item1.RemnantVolume), "*", bodyRow3Bounday);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText(Convert.ToString(item1.Volume), "*", bodyRow3Bounday);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText(Convert.ToString(item1.Price), "*", bodyRow3Bounday);
                printer.PrintVerticalLineWidthPen();
                printer.NewRow();
                printer.PrintHorizontalLineWidthPen();
                printer.NewRow();



            


            // Footer items share one boundary and font size 11, and each checked option prints a
            // label followed by its value from LocalSession, so they always reflect the signed-in
            // company. Contact and phone values get widths "100" and "130".
            Boundary bottomBounday = new Boundary(0, 4, 0, 0);
            var bottomFontSize = 11;

            if (printerData.SmallPrintContactChecked)
            {
                printer.PrintText("联系人:", "auto", "auto", bottomBounday, bottomFontSize, Align.Center, Vlign.Middle);
                printer.PrintText(LocalSession.CompanyContact, "100", "auto", bottomBounday, bottomFontSize, Align.Left, Vlign.Middle);

            }
            if (printerData.SmallPrintPhoneChecked)
            {
                printer.PrintText("联系电话:", "auto", "auto", bottomBounday, bottomFontSize, Align.Center, Vlign.Middle);
                printer.PrintText(LocalSession.CompanyPhone, "130", "auto", bottomBounday, bottomFontSize, Align.Left, Vlign.Middle);

            }
            if (printerData.SmallPrintAddressChecked)
            {
                printer.PrintText("公司地址:", "auto", "auto", bottomBounday, bottomFontSize, Align.Center, Vlign.Middle);
                // The address value takes width "auto" when a remark follows it on the same footer
                // line, and "*" when it is the last footer item printed.
                printer.PrintText(LocalSession.AuthUser.CompanyFullAddress, printerData.SmallPrintOrderRemarkChecked ? "auto" : "*", "auto", bottomBounday, bottomFontSize, Align.Left, Vlign.Middle);

            }
            if (printerData.SmallPrintOrderRemarkChecked)
            {
                //获取备注
                var remarkStr = "";
                // A blank or missing remark prints as an empty value, but the label is still
                // printed whenever the remark option is checked.
                if (!String.IsNullOrWhiteSpace(exchangeCollectOrderPrintVo.Remark))
                {
                    remarkStr = exchangeCollectOrderPrintVo.Remark;
                }

                printer.PrintText("备注:", "auto", "auto", bottomBounday, bottomFontSize, Align.Center, Vlign.Middle);
                printer.PrintText(remarkStr, "*", "auto", bottomBounday, bottomFontSize, Align.Left, Vlign.Middle);


            }


            printer.NewRow();


       


            // The card zone is added only when the lookup above found a card carrying the expected
            // token.
            if (enterpriseCardVo != null)
            {
                printer.AddExtendPaintZone(PrinterUtils.GetBizCardPaintZone(printer, enterpriseCardVo));
            }

            // Only Start is guarded: any exception it throws is returned as a failure with its
            // message, while errors in the layout calls above are not caught by this method.
            try
            {
                printer.Start();
            }
            catch (Exception e)
            {
                return BizVo.Failure(e.Message);
            }

            return BizVo.Success();
        }
    }
}
