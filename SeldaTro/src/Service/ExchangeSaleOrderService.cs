/*
 * Turns sale-order screens' requests into calls on the injected HTTP service and maps the replies
 * into view objects wrapped in BizVo success or failure results. Listing, summary, detail, add,
 * edit and the two delete methods each make one server call and share the same four-step check of
 * the reply: missing response, HTTP status, missing body, then the business code 1000. ExportLocal
 * builds an NPOI workbook page by page from repeated List calls. Export instead asks the server
 * for a download URL and streams that file to disk. PrintExchangeSaleOrder combines printer
 * settings, an optional business card and caller-supplied order data into a landscape printed sale
 * slip.
 */
using SeldaTro.Model;
using SeldaTro.Model.Entity;
using SeldaTro.Model.Remote.RBO;
using SeldaTro.Model.Remote.RDTO;
using SeldaTro.Model.Vo;
using SeldaTro.Model.Vo.MyApp;
using SeldaTro.Support;
using SeldaTro.Utils;
using Valnetia.Framework.Stamp;
using Valnetia.SDK.Extension;
using Valnetia.SDK.Inject.Annotation;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using NPOI.XSSF.UserModel;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;

namespace SeldaTro.Service
{
    /// <summary>
    /// 出售订单服务
    /// </summary>
    [InjectService]
    public class ExchangeSaleOrderService
    {
        /// <summary>
        /// Every server request in this class goes through this property, so the injector must set
        /// it before any method runs; a null value would throw on the first call.
        /// </summary>
        [InjectProperty]
        public ExchangeSaleOrderHttpService ExchangeSaleOrderHttpService { get; set; }

        /// <summary>
        /// Returns one page of sale orders for the given time range, keyword and filter lists. The
        /// page index starts at 1 and the page size defaults to 30. The server does the filtering
        /// and paging, and this method copies each order and its items into view objects.
        /// </summary>
        public BizVo<List<ExchangeSaleOrderVo>> GetAllByPage(String sTime, String eTime, String keyword,
            List<String> shipperIdList, List<String> productIdList, List<String> featureIdList,
            List<double> singleVolumeList, List<String> accountIdList, int pageIndex = 1, int pageSize = 30)
        {
            // The filter lists go to the server exactly as given. Null or empty lists are passed
            // on unchanged, and the server decides how to treat them.
            ExchangeSaleOrderScanReqRO scanReq = new ExchangeSaleOrderScanReqRO();
            scanReq.StartTime = sTime;
            scanReq.EndTime = eTime;
            scanReq.Keyword = keyword;
            scanReq.ShipperIdList = shipperIdList;
            scanReq.ProductIdList = productIdList;
            scanReq.FeatureIdList = featureIdList;
            scanReq.SingleVolumeList = singleVolumeList;
            scanReq.AccountIdList = accountIdList;
            scanReq.PageIndex = pageIndex;
            scanReq.PageSize = pageSize;

            var response = this.ExchangeSaleOrderHttpService.List(scanReq);
            // A null response is reported as a network problem with code 1500. The later checks
            // separate HTTP failure, an empty body and a business error. Each method in this class
            // repeats the same order of checks, because each step reads the one before it.
            if (response == null)
            {
                return BizVo.Failure<List<ExchangeSaleOrderVo>>(1500, "您的网络状态异常，请检查后重试！");
            }
            if (response.StatusCode != 200)
            {
                return BizVo.Failure<List<ExchangeSaleOrderVo>>("服务器发生错了");
            }
            var httpRemote = response.Body;

            if (httpRemote == null)
            {
                return BizVo.Failure<List<ExchangeSaleOrderVo>>("服务器发生错了,原因：无效数据");
            }
            // Only business code 1000 counts as success. Any other code is passed to the caller
            // together with the server's Mistake text, so the screen shows the server's own
            // reason.
            if (httpRemote.Code != 1000)
            {
                return BizVo.Failure<List<ExchangeSaleOrderVo>>(httpRemote.Code, httpRemote.Mistake);
            }
            // A null or empty Data list still gives a successful result with an empty list, so
            // callers can tell "no matches" apart from a failure.
            List<ExchangeSaleOrderVo> result = new List<ExchangeSaleOrderVo>();
            var orderList = httpRemote.Data;
            if (orderList != null && orderList.Count > 0)
            {
                foreach (var order in orderList)
                {
                    ExchangeSaleOrderVo exchangeOrderVo = new ExchangeSaleOrderVo();
                    exchangeOrderVo.Id = order.Id;
                    exchangeOrderVo.BuyerId = order.BuyerId;
                    exchangeOrderVo.BuyerName = order.BuyerName;
                    exchangeOrderVo.BuyerPhone = order.BuyerPhone;
                    exchangeOrderVo.ProductId = order.ProductId;
                    exchangeOrderVo.ProductName = order.ProductName;
                    exchangeOrderVo.AccountId = order.AccountId;
                    exchangeOrderVo.AccountName = order.AccountName;
                    exchangeOrderVo.OrderTime = order.OrderTime;
                    exchangeOrderVo.Sn = order.Sn;
                    exchangeOrderVo.Source = order.Source;
                    exchangeOrderVo.ClearingMode = order.ClearingMode;
                    exchangeOrderVo.ShipperId = order.ShipperId;
                    exchangeOrderVo.ShipperName = order.ShipperName;
                    exchangeOrderVo.Remark = order.Remark;
                    exchangeOrderVo.LastUpdateTime = order.LastUpdateTime;
                    exchangeOrderVo.AddTime = order.AddTime;
                    exchangeOrderVo.WorkerId = order.WorkerId;
                    exchangeOrderVo.WorkerName = order.WorkerName;
                    exchangeOrderVo.TotalVolume = order.TotalVolume;
                    // On this listing path a missing total price becomes 0, so the grid never
                    // receives null. GetOrderDetail copies the same field without a default.
                    exchangeOrderVo.TotalPrice = order.TotalPrice ?? 0;
                    // An order with no item list still gets an empty item list, which lets the
                    // view iterate items without a null check.
                    var orderItemList = order.ExchangeOrderItemList;
                    List<ExchangeSaleOrderItemVo> orderItemVoList = new List<ExchangeSaleOrderItemVo>();
                    if (orderItemList != null)
                    {
                        foreach (var orderItem in orderItemList)
                        {
                            ExchangeSaleOrderItemVo itemVo = new ExchangeSaleOrderItemVo();
                            itemVo.Id = orderItem.Id;
                            itemVo.FeatureId = orderItem.FeatureId;
                            itemVo.FeatureName = orderItem.FeatureName;
                            itemVo.FeatureSequence = orderItem.FeatureSequence;
                            // Missing unit price, volume and price become zero in the list view.
                            // Price uses a decimal zero (0M), and the other two use the numeric
                            // default of their own type.
                            itemVo.UnitPrice = orderItem.UnitPrice ?? 0;
                            itemVo.SingleVolume = orderItem.SingleVolume;
                            itemVo.Amount = orderItem.Amount;
                            itemVo.RemnantVolume = orderItem.RemnantVolume;
                            itemVo.OrderId = orderItem.OrderId;
                            itemVo.OrderSn = orderItem.OrderSn;
                            itemVo.Volume = orderItem.Volume ?? 0;
                            itemVo.Price = orderItem.Price ?? 0M;
                            itemVo.LastUpdateTime = orderItem.LastUpdateTime;
                            itemVo.AddTime = orderItem.AddTime;
                            orderItemVoList.Add(itemVo);
                        }
                    }
                    // Each order's items are attached after all of them are converted, so an order
                    // is added to the result only when it is complete.
                    exchangeOrderVo.ExchangeOrderItemList = orderItemVoList;
                    result.Add(exchangeOrderVo);
                }
            }
            return BizVo.Success(result);
        }

        /// <summary>
        /// Asks the server for totals over the same filters as the listing, without paging, and
        /// returns counts, volume, tonnage, price and average price.
        /// </summary>
        public BizVo<ExchangeSaleOrderListSummaryVo> GetSummary(String sTime, String eTime, String keyword,
            List<String> shipperIdList, List<String> productIdList, List<String> featureIdList,
            List<double> singleVolumeList, List<String> accountIdList)
        {
            ExchangeSaleOrderScanReqRO scanReq = new ExchangeSaleOrderScanReqRO();
            scanReq.StartTime = sTime;
            scanReq.EndTime = eTime;
            scanReq.Keyword = keyword;
            scanReq.ShipperIdList = shipperIdList;
            scanReq.ProductIdList = productIdList;
            scanReq.FeatureIdList = featureIdList;
            scanReq.SingleVolumeList = singleVolumeList;
            scanReq.AccountIdList = accountIdList;

            // No page index or size is set here, so the summary covers every matching order rather
            // than one page.
            var response = this.ExchangeSaleOrderHttpService.ListSummary(scanReq);
            if (response == null)
            {
                return BizVo.Failure<ExchangeSaleOrderListSummaryVo>(1500, "您的网络状态异常，请检查后重试！");
            }
            if (response.StatusCode != 200)
            {
                return BizVo.Failure<ExchangeSaleOrderListSummaryVo>("服务器发生错了");
            }
            var httpRemote = response.Body;

            if (httpRemote == null)
            {
                return BizVo.Failure<ExchangeSaleOrderListSummaryVo>("服务器发生错了,原因：无效数据");
            }
            if (httpRemote.Code != 1000)
            {
                return BizVo.Failure<ExchangeSaleOrderListSummaryVo>(httpRemote.Code, httpRemote.Mistake);
            }
            // No Data null check is made before reading the fields below, so a success reply is
            // expected to carry a summary object.
            ExchangeSaleOrderListSummaryRespRO respRO = httpRemote.Data;
            // A null order count, volume or tonnage becomes 0. Total price and average price are
            // passed through as received, so they may stay empty when the server leaves them out.
            return BizVo.Success(new ExchangeSaleOrderListSummaryVo()
            {
                OrderCount = respRO.OrderCount ?? 0,
                TotalVolume = respRO.TotalVolume ?? 0,
                TotalTonnage = respRO.TotalTonnage ?? 0,
                TotalPrice = respRO.TotalPrice,
                TotalAvgPrice = respRO.TotalAvgPrice
            });
        }

        /// <summary>
        /// Loads one order by id and maps it and its items the same way the listing does, with the
        /// small differences noted below.
        /// </summary>
        public BizVo<ExchangeSaleOrderVo> GetOrderDetail(String orderId)
        {
            var response = this.ExchangeSaleOrderHttpService.View(orderId);
            if (response == null)
            {
                return BizVo.Failure<ExchangeSaleOrderVo>(1500, "您的网络状态异常，请检查后重试！");
            }
            if (response.StatusCode != 200)
            {
                return BizVo.Failure<ExchangeSaleOrderVo>("服务器发生错了");
            }
            var httpRemote = response.Body;
            if (httpRemote == null)
            {
                return BizVo.Failure<ExchangeSaleOrderVo>("服务器发生错了,原因：无效数据");
            }
            if (httpRemote.Code != 1000)
            {
                return BizVo.Failure<ExchangeSaleOrderVo>(httpRemote.Code, httpRemote.Mistake);
            }
            // Unlike the listing, a success reply without Data is a failure here, because a detail
            // view has nothing to show without an order.
            if (httpRemote.Data == null)
            {
                return BizVo.Failure<ExchangeSaleOrderVo>("服务器发生错了,原因：无效数据");
            }
            ExchangeSaleOrderRespRO order = httpRemote.Data;
            ExchangeSaleOrderVo exchangeOrderVo = new ExchangeSaleOrderVo();

            exchangeOrderVo.Id = order.Id;
            exchangeOrderVo.BuyerId = order.BuyerId;
            exchangeOrderVo.BuyerName = order.BuyerName;
            exchangeOrderVo.BuyerPhone = order.BuyerPhone;
            exchangeOrderVo.ProductId = order.ProductId;
            exchangeOrderVo.ProductName = order.ProductName;
            exchangeOrderVo.AccountId = order.AccountId;
            exchangeOrderVo.AccountName = order.AccountName;
            exchangeOrderVo.OrderTime = order.OrderTime;
            exchangeOrderVo.Sn = order.Sn;
            exchangeOrderVo.Source = order.Source;
            exchangeOrderVo.ClearingMode = order.ClearingMode;
            exchangeOrderVo.ShipperId = order.ShipperId;
            exchangeOrderVo.ShipperName = order.ShipperName;
            exchangeOrderVo.Remark = order.Remark;
            exchangeOrderVo.LastUpdateTime = order.LastUpdateTime;
            exchangeOrderVo.AddTime = order.AddTime;
            exchangeOrderVo.WorkerId = order.WorkerId;
            exchangeOrderVo.WorkerName = order.WorkerName;
            exchangeOrderVo.TotalVolume = order.TotalVolume;
            // Total price is copied without the zero default used by GetAllByPage.
            exchangeOrderVo.TotalPrice = order.TotalPrice;
            var orderItemList = order.ExchangeOrderItemList;
            List<ExchangeSaleOrderItemVo> orderItemVoList = new List<ExchangeSaleOrderItemVo>();
            if (orderItemList != null)
            {
                foreach (var orderItem in orderItemList)
                {
                    ExchangeSaleOrderItemVo itemVo = new ExchangeSaleOrderItemVo();
                    itemVo.Id = orderItem.Id;
                    itemVo.FeatureId = orderItem.FeatureId;
                    itemVo.FeatureName = orderItem.FeatureName;
                    itemVo.FeatureSequence = orderItem.FeatureSequence;
                    // Unit price is likewise copied as received. Volume and price below still
                    // default to zero, as in the listing.
                    itemVo.UnitPrice = orderItem.UnitPrice;
                    itemVo.SingleVolume = orderItem.SingleVolume;
                    itemVo.Amount = orderItem.Amount;
                    itemVo.RemnantVolume = orderItem.RemnantVolume;
                    itemVo.OrderId = orderItem.OrderId;
                    itemVo.OrderSn = orderItem.OrderSn;
                    itemVo.Volume = orderItem.Volume ?? 0;
                    itemVo.Price = orderItem.Price ?? 0M;
                    itemVo.LastUpdateTime = orderItem.LastUpdateTime;
                    itemVo.AddTime = orderItem.AddTime;
                    orderItemVoList.Add(itemVo);
                }
            }
            exchangeOrderVo.ExchangeOrderItemList = orderItemVoList;
            return BizVo.Success(exchangeOrderVo);
        }

        /// <summary>
        /// Creates a new sale order from the form's view object. On success it returns the server's
        /// Data string and stores the choices just made as defaults for the next sale.
        /// </summary>
        public BizVo<String> AddSaleOrder(SaleOrderVo saleOrderVo)
        {
            ExchangeSaleOrderAddReqRO addReq = new ExchangeSaleOrderAddReqRO();
            addReq.ProductId = saleOrderVo.ProductId;
            addReq.ShipperId = saleOrderVo.ShipperId;
            addReq.AccountId = saleOrderVo.AccountId;
            addReq.ClearingMode = saleOrderVo.ClearingMode;
            addReq.BuyerName = saleOrderVo.BuyerName;
            addReq.BuyerPhone = saleOrderVo.BuyerPhone;
            addReq.OrderTime = saleOrderVo.OrderTime;
            addReq.Remark = saleOrderVo.Remark;

            var saleOrderItems = saleOrderVo.SaleOrderItemList;
            List<ExchangeSaleOrderItemAddReqRO> itemReqList = new List<ExchangeSaleOrderItemAddReqRO>();

            // Collects one record per item with the product id, the feature id and the unit price
            // as text. These records are saved only after the server accepts the order.
            var lastUnitPriceList = new List<ProductFeatureConfigDataVo>();
            // SaleOrderItemList must not be null, because the foreach would throw before any
            // request is sent. An empty list sends an order with no items.
            foreach (var item in saleOrderItems)
            {
                ExchangeSaleOrderItemAddReqRO itemRo = new ExchangeSaleOrderItemAddReqRO();
                itemRo.FeatureId = item.FeatureId;
                itemRo.SingleVolume = item.SingleVolume;
                itemRo.Amount = item.Amount;
                itemRo.RemnantVolume = item.RemnantVolume;
                itemRo.UnitPrice = item.UnitPrice;
                itemReqList.Add(itemRo);

                ProductFeatureConfigDataVo vo = new ProductFeatureConfigDataVo();
                vo.ProductId = saleOrderVo.ProductId;
                vo.Id = item.FeatureId;
                // The unit price is kept as a string through ToStr for the stored last-sale price.
                // Duplicate feature ids produce duplicate records in the order they appear.
                vo.LastSaleUnitPrice = item.UnitPrice.ToStr();
                lastUnitPriceList.Add(vo);
            }
            addReq.ExchangeOrderItemList = itemReqList;

            var response = this.ExchangeSaleOrderHttpService.Add(addReq);
            if (response == null)
            {
                return BizVo.Failure<String>(1500, "您的网络状态异常，请检查后重试！");
            }
            if (response.StatusCode != 200)
            {
                return BizVo.Failure<String>("服务器发生错了");
            }
            var httpRemote = response.Body;

            if (httpRemote == null)
            {
                return BizVo.Failure<String>("服务器发生错了,原因：无效数据");
            }
            if (httpRemote.Code != 1000)
            {
                return BizVo.Failure<String>(httpRemote.Code, httpRemote.Mistake);
            }
            // The remembered shipper, product, account and unit prices are updated only after a
            // code-1000 reply. A rejected or failed add therefore leaves the earlier defaults as
            // they were.
            GBiz.DataConfigService.SetSaleLastShipperId(saleOrderVo.ShipperId);
            GBiz.DataConfigService.SetSaleLastProductId(saleOrderVo.ProductId);
            GBiz.DataConfigService.SetSaleLastAccountId(saleOrderVo.AccountId);
            GBiz.DataConfigService.SetSaleLastUnitPrice(saleOrderVo.ProductId, lastUnitPriceList);
            // The string returned comes straight from the server's Data and is not checked for
            // null here.
            return BizVo.Success(httpRemote.Data);
        }

        /// <summary>
        /// Sends the full edited order, including its complete item list, to the server. Unlike
        /// AddSaleOrder, it does not update any remembered defaults.
        /// </summary>
        public BizVo EditSaleOrder(SaleOrderVo saleOrderVo)
        {
            ExchangeSaleOrderEditReqRO editReq = new ExchangeSaleOrderEditReqRO();
            // The order id tells the server which order to change. The other header fields mirror
            // AddSaleOrder field for field.
            editReq.Id = saleOrderVo.Id;
            editReq.ProductId = saleOrderVo.ProductId;
            editReq.ShipperId = saleOrderVo.ShipperId;
            editReq.AccountId = saleOrderVo.AccountId;
            editReq.ClearingMode = saleOrderVo.ClearingMode;
            editReq.BuyerName = saleOrderVo.BuyerName;
            editReq.BuyerPhone = saleOrderVo.BuyerPhone;
            editReq.OrderTime = saleOrderVo.OrderTime;
            editReq.Remark = saleOrderVo.Remark;

            var saleOrderItems = saleOrderVo.SaleOrderItemList;
            List<ExchangeSaleOrderItemEditReqRO> itemReqList = new List<ExchangeSaleOrderItemEditReqRO>();
            // Every item in the form is sent again, and no item ids are included.
            // SaleOrderItemList must not be null, for the same reason as in AddSaleOrder.
            foreach (var item in saleOrderItems)
            {
                ExchangeSaleOrderItemEditReqRO itemRo = new ExchangeSaleOrderItemEditReqRO();
                itemRo.FeatureId = item.FeatureId;
                itemRo.SingleVolume = item.SingleVolume;
                itemRo.Amount = item.Amount;
                itemRo.RemnantVolume = item.RemnantVolume;
                itemRo.UnitPrice = item.UnitPrice;
                itemReqList.Add(itemRo);
            }
            editReq.ExchangeOrderItemList = itemReqList;

            var response = this.ExchangeSaleOrderHttpService.Edit(editReq);
            if (response == null)
            {
                return BizVo.Failure(1500, "您的网络状态异常，请检查后重试！");
            }
            if (response.StatusCode != 200)
            {
                return BizVo.Failure("服务器发生错了");
            }
            var httpRemote = response.Body;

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
        /// Deletes a whole order through the shared Del endpoint.
        /// </summary>
        public BizVo RemoveSaleOrder(String orderId)
        {
            ExchangeSaleOrderDelReqRO delReq = new ExchangeSaleOrderDelReqRO();
            delReq.Id = orderId;
            // Deleted = 1 on the order itself, with an empty item list, marks the entire order.
            // RemoveSaleOrderItem uses the same request type with the flag the other way round.
            delReq.Deleted = 1;
            delReq.ExchangeOrderItemList = new List<ExchangeSaleOrderItemDelReqRO>();

            var response = this.ExchangeSaleOrderHttpService.Del(delReq);
            if (response == null)
            {
                return BizVo.Failure(1500, "您的网络状态异常，请检查后重试！");
            }
            if (response.StatusCode != 200)
            {
                return BizVo.Failure("服务器发生错了");
            }
            var httpRemote = response.Body;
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
        /// Deletes one item of an order through the same Del endpoint used for whole orders.
        /// </summary>
        public BizVo RemoveSaleOrderItem(String orderId, String orderItemId)
        {
            ExchangeSaleOrderDelReqRO delReq = new ExchangeSaleOrderDelReqRO();
            delReq.Id = orderId;
            // The order-level flag is 0, so the order itself stays. Only the one item in the list
            // carries Deleted = 1.
            delReq.Deleted = 0;
            delReq.ExchangeOrderItemList = new List<ExchangeSaleOrderItemDelReqRO>();

            var orderItemDelReq = new ExchangeSaleOrderItemDelReqRO();
            orderItemDelReq.Id = orderItemId;
            orderItemDelReq.Deleted = 1;
            delReq.ExchangeOrderItemList.Add(orderItemDelReq);


            var response = this.ExchangeSaleOrderHttpService.Del(delReq);
            if (response == null)
            {
                return BizVo.Failure(1500, "您的网络状态异常，请检查后重试！");
            }
            if (response.StatusCode != 200)
            {
                return BizVo.Failure("服务器发生错了");
            }
            var httpRemote = response.Body;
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
        /// Writes an xlsx report of every matching sale item to saveFileName. First it fetches the
        /// summary for the header block, then it pages through List 1000 orders at a time, writing
        /// one row per item and a totals row. downloadingAction receives (done, total, phase).
        /// </summary>
        public BizVo ExportLocal(string sTime, string eTime, string keyword, List<string> shipperIdList,
        List<string> productIdList, List<string> featureIdList, List<double> singleVolumeList, List<string> accountIdList,
         String saveFileName, Action<long, long, int> downloadingAction)
        {
            //------获得摘要------
            ExchangeSaleOrderScanReqRO scanReq = new ExchangeSaleOrderScanReqRO();
            scanReq.StartTime = sTime;
            scanReq.EndTime = eTime;
            scanReq.Keyword = keyword;
            scanReq.ShipperIdList = shipperIdList;
            scanReq.ProductIdList = productIdList;
            scanReq.FeatureIdList = featureIdList;
            scanReq.SingleVolumeList = singleVolumeList;
            scanReq.AccountIdList = accountIdList;

            // The summary is fetched before any paging. Its RecordCount is the progress total, and
            // its figures appear in the info block, so a failure here stops the export before any
            // workbook work.
            var resp0 = this.ExchangeSaleOrderHttpService.ListSummary(scanReq);
            if (resp0 == null)
            {
                return BizVo.Failure(1500, "您的网络状态异常，请检查后重试！");
            }
            if (resp0.StatusCode != 200)
            {
                return BizVo.Failure("服务器发生错了");
            }
            var httpRemote0 = resp0.Body;

            if (httpRemote0 == null)
            {
                return BizVo.Failure("服务器发生错了,原因：无效数据");
            }
            if (httpRemote0.Code != 1000)
            {
                return BizVo.Failure(httpRemote0.Code, httpRemote0.Mistake);
            }
            ExchangeSaleOrderListSummaryRespRO summaryResp = httpRemote0.Data; //摘要
            // Phase 1 reports zero of RecordCount before rows are written. A null RecordCount is
            // reported as 0.
            downloadingAction.Invoke(0, summaryResp.RecordCount.GetValueOrDefault(), 1);

            // One font family and one row height of 31.75 points are used for every row the sheet
            // creates.
            string ff = "宋体";// 字体
            float s = 31.75f;
            XSSFWorkbook workbook = new XSSFWorkbook();
            ISheet sheetAll = workbook.CreateSheet("数据报表");
            // NPOI column widths are in 1/256 of a character. 44 * 64 = 2816 gives about 11
            // characters for the first column, 80 * 64 gives 20, and 120 * 64 gives 30. Column 18
            // gets a width and is inside the merged and filtered ranges, but no header or data is
            // written to it.
            sheetAll.SetColumnWidth(0, 44 * 64); //终端
            sheetAll.SetColumnWidth(1, 80 * 64); // 单据编号
            sheetAll.SetColumnWidth(2, 80 * 64); // 农户名称
            sheetAll.SetColumnWidth(3, 80 * 64); // 农户电话
            sheetAll.SetColumnWidth(4, 80 * 64); // 商品
            sheetAll.SetColumnWidth(5, 80 * 64); // 规格
            sheetAll.SetColumnWidth(6, 80 * 64); // 单价
            sheetAll.SetColumnWidth(7, 80 * 64); // 件数
            sheetAll.SetColumnWidth(8, 80 * 64); // 每件重量
            sheetAll.SetColumnWidth(9, 80 * 64); // 零头
            sheetAll.SetColumnWidth(10, 80 * 64); // 总重量
            sheetAll.SetColumnWidth(11, 80 * 64); // 总金额
            sheetAll.SetColumnWidth(12, 80 * 64); // 收购商
            sheetAll.SetColumnWidth(13, 80 * 64); // 收支方式
            sheetAll.SetColumnWidth(14, 80 * 64); // 操作人员
            sheetAll.SetColumnWidth(15, 80 * 64); // 备注说明
            sheetAll.SetColumnWidth(16, 120 * 64); // 交易时间
            sheetAll.SetColumnWidth(17, 120 * 64); // 最后一次更新时间
            sheetAll.SetColumnWidth(18, 120 * 64);
            // The default height covers rows NPOI creates implicitly. Rows created below also set
            // their own height to the same value.
            sheetAll.DefaultRowHeightInPoints = s;

            // Rows 0–1 across columns 0–18 are merged into one title cell. Only cell (0,0) holds
            // the value and style, as NPOI shows a merged region's top-left cell.
            CellRangeAddress cr0 = new CellRangeAddress(0, 1, 0, 18);
            sheetAll.AddMergedRegion(cr0);
            IRow IRow0 = sheetAll.CreateRow(0);
            IRow IRow1 = sheetAll.CreateRow(1);
            IRow0.HeightInPoints = s;
            IRow1.HeightInPoints = s;

            ICell ICell0cell42 = IRow0.CreateCell(0);
            ICellStyle cell42Style = workbook.CreateCellStyle();
            IFont cell42Font = workbook.CreateFont();
            cell42Font.FontName = ff;
            cell42Font.FontHeightInPoints = 26;
            cell42Font.IsBold = true;
            cell42Style.Alignment = HorizontalAlignment.Center;
            cell42Style.VerticalAlignment = VerticalAlignment.Center;
            cell42Style.SetFont(cell42Font);
            // If the session company name is null or whitespace, a fixed notice that no company
            // name is set is used instead.
            string cell42Value = "暂未设置公司名称";
            if (!string.IsNullOrWhiteSpace(LocalSession.CompanyName))
            {
                cell42Value = LocalSession.CompanyName;
            }
            ICell0cell42.SetCellValue(cell42Value);
            ICell0cell42.CellStyle = cell42Style;

            // Rows 2–7 are merged into one wrapped info block holding the account, time range,
            // export time, operator, summary figures and notes.
            CellRangeAddress cr1 = new CellRangeAddress(2, 7, 0, 18);
            sheetAll.AddMergedRegion(cr1);
            IRow IRow2 = sheetAll.CreateRow(2);
            IRow IRow3 = sheetAll.CreateRow(3);
            IRow IRow4 = sheetAll.CreateRow(4);
            IRow IRow5 = sheetAll.CreateRow(5);
            IRow IRow6 = sheetAll.CreateRow(6);
            IRow IRow7 = sheetAll.CreateRow(7);
            IRow2.HeightInPoints = s;
            IRow3.HeightInPoints = s;
            IRow4.HeightInPoints = s;
            IRow5.HeightInPoints = s;
            IRow6.HeightInPoints = s;
            IRow7.HeightInPoints = s;

            ICell ICell2Cell42 = IRow2.CreateCell(0);
            ICellStyle cell42StyleInfo = workbook.CreateCellStyle();
            IFont cell42FontInfo = workbook.CreateFont();
            cell42FontInfo.FontName = ff;
            // FontHeight is set before FontHeightInPoints, and the points value set next is the
            // one that stays. The same pair appears for the header and body fonts below.
            cell42FontInfo.FontHeight = 11;
            cell42FontInfo.FontHeightInPoints = 11;
            // Wrapping is needed because the info text is one string with line breaks. Without it,
            // Excel would show the lines run together in the merged cell.
            cell42StyleInfo.WrapText = true;
            cell42StyleInfo.Alignment = HorizontalAlignment.Left;
            cell42StyleInfo.VerticalAlignment = VerticalAlignment.Center;
            cell42StyleInfo.SetFont(cell42FontInfo);
            StringBuilder cell42ValueInfo = new StringBuilder();
            cell42ValueInfo.Append("易农无忧出售明细\n");
            cell42ValueInfo.Append("导出账号：[" + LocalSession.Username + "]\n");
            cell42ValueInfo.Append("起始时间：[" + sTime + "] 终止时间：[" + eTime + "]\n");
            cell42ValueInfo.Append("导出类型：[出售列表]\n");
            cell42ValueInfo.Append("导出时间：[" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "]\n");
            cell42ValueInfo.Append("操作人员：[" + LocalSession.WorkerName + "]\n");
            // The record count comes from the server summary, not from the rows written below, so
            // it can differ from the totals row if data changes between calls.
            cell42ValueInfo.Append(String.Format("共{0}笔记录：\n", summaryResp.RecordCount));
            cell42ValueInfo.Append(String.Format("[总重量：{0}斤]  [总金额 {1}元]  [总笔数：{2}笔]  [总吨数：{3}吨]   [平均价：{4}]\n",
                summaryResp.TotalVolume, summaryResp.TotalPrice, summaryResp.OrderCount, summaryResp.TotalTonnage, summaryResp.TotalAvgPrice));
            cell42ValueInfo.Append("\n");
            cell42ValueInfo.Append("注：\n");
            cell42ValueInfo.Append("1. 实际数据以软件中实时明细为准，此表格由于改动性较强，不可作为易农无忧明细凭证。\n");
            cell42ValueInfo.Append("2. 本明细仅展示当前账单中的明细，不包括已删除的记录。\n");
            cell42ValueInfo.Append("更多问题关注示例软件官方网站：WWW.VENDOR.EXAMPLE");
            ICell2Cell42.SetCellValue(cell42ValueInfo.ToString());
            ICell2Cell42.CellStyle = cell42StyleInfo;
            // The auto-filter sits on the header row 8. The freeze pane keeps rows 0–8 visible
            // while data from row 9 scrolls, with no columns frozen.
            sheetAll.SetAutoFilter(new CellRangeAddress(8, 8, 0, 18));
            sheetAll.CreateFreezePane(0, 9);


            // The header row holds 18 labels in columns 0–17, in the same order as the values
            // written for each data row.
            IRow IRow8 = sheetAll.CreateRow(8);
            IRow8.HeightInPoints = s;
            ICell Cell4Cell0 = IRow8.CreateCell(0);
            ICell Cell4Cell1 = IRow8.CreateCell(1);
            ICell Cell4Cell2 = IRow8.CreateCell(2);
            ICell Cell4Cell3 = IRow8.CreateCell(3);
            ICell Cell4Cell4 = IRow8.CreateCell(4);
            ICell Cell4Cell5 = IRow8.CreateCell(5);
            ICell Cell4Cell6 = IRow8.CreateCell(6);
            ICell Cell4Cell7 = IRow8.CreateCell(7);
            ICell Cell4Cell8 = IRow8.CreateCell(8);
            ICell Cell4Cell9 = IRow8.CreateCell(9);
            ICell Cell4Cell10 = IRow8.CreateCell(10);
            ICell Cell4Cell11 = IRow8.CreateCell(11);
            ICell Cell4Cell12 = IRow8.CreateCell(12);
            ICell Cell4Cell13 = IRow8.CreateCell(13);
            ICell Cell4Cell14 = IRow8.CreateCell(14);
            ICell Cell4Cell15 = IRow8.CreateCell(15);
            ICell Cell4Cell16 = IRow8.CreateCell(16);
            ICell Cell4Cell17 = IRow8.CreateCell(17);
            // One bold, centred style is created once and shared by all header cells, so the
            // workbook does not fill up with duplicate styles.
            ICellStyle cell42Styl4 = workbook.CreateCellStyle();
            IFont font42Styl4 = workbook.CreateFont();
            font42Styl4.FontName = ff;
            font42Styl4.FontHeight = 11;
            font42Styl4.FontHeightInPoints = 11;
            font42Styl4.IsBold = true;
            cell42Styl4.Alignment = HorizontalAlignment.Center;
            cell42Styl4.VerticalAlignment = VerticalAlignment.Center;
            cell42Styl4.SetFont(font42Styl4);
            Cell4Cell0.SetCellValue("终端");
            Cell4Cell0.CellStyle = cell42Styl4;
            Cell4Cell1.SetCellValue("单据编号");
            Cell4Cell1.CellStyle = cell42Styl4;
            Cell4Cell2.SetCellValue("农户名称");
            Cell4Cell2.CellStyle = cell42Styl4;
            Cell4Cell3.SetCellValue("农户电话");
            Cell4Cell3.CellStyle = cell42Styl4;
            Cell4Cell4.SetCellValue("商品");
            Cell4Cell4.CellStyle = cell42Styl4;
            Cell4Cell5.SetCellValue("规格");
            Cell4Cell5.CellStyle = cell42Styl4;
            Cell4Cell6.SetCellValue("单价");
            Cell4Cell6.CellStyle = cell42Styl4;
            Cell4Cell7.SetCellValue("件数");
            Cell4Cell7.CellStyle = cell42Styl4;
            Cell4Cell8.SetCellValue("每件重量");
            Cell4Cell8.CellStyle = cell42Styl4;
            Cell4Cell9.SetCellValue("零头");
            Cell4Cell9.CellStyle = cell42Styl4;
            Cell4Cell10.SetCellValue("总重量");
            Cell4Cell10.CellStyle = cell42Styl4;
            Cell4Cell11.SetCellValue("总金额");
            Cell4Cell11.CellStyle = cell42Styl4;
            Cell4Cell12.SetCellValue("收购商");
            Cell4Cell12.CellStyle = cell42Styl4;
            Cell4Cell13.SetCellValue("收支方式");
            Cell4Cell13.CellStyle = cell42Styl4;
            Cell4Cell14.SetCellValue("操作人员");
            Cell4Cell14.CellStyle = cell42Styl4;
            Cell4Cell15.SetCellValue("备注说明");
            Cell4Cell15.CellStyle = cell42Styl4;
            Cell4Cell16.SetCellValue("交易时间");
            Cell4Cell16.CellStyle = cell42Styl4;
            Cell4Cell17.SetCellValue("最后一次更新时间");
            Cell4Cell17.CellStyle = cell42Styl4;

            // Data starts at row 9, right under the frozen header. currentRow goes up by one per
            // item, not per order.
            int currentRow = 9;
            // One body style is created before the loop and reused for every data cell, so each
            // row does not add another style.
            ICellStyle cell42StyleB = workbook.CreateCellStyle(); //表格body
            IFont font42Styl5 = workbook.CreateFont();
            font42Styl5.FontName = ff;
            font42Styl5.FontHeight = 11;
            font42Styl5.FontHeightInPoints = 11;
            cell42StyleB.Alignment = HorizontalAlignment.Center;
            cell42StyleB.VerticalAlignment = VerticalAlignment.Center;
            cell42StyleB.SetFont(font42Styl5);

            // The running totals for the final row are built up item by item while the rows are
            // written.
            long orderCountTotal = 0;
            double remnantVolumeTotal = 0;
            double volumeTotal = 0;
            decimal priceTotal = 0;
            decimal priceAvgTotal = 0;

            // PageIndex starts at 0 because the loop adds one before each request, so the first
            // request asks for page 1.
            scanReq.PageSize = 1000;
            scanReq.PageIndex = 0;
            var exportVoList = new List<ExchangeSaleOrderExcelVo>();
            //开始分页进行写入
            List<ExchangeSaleOrderRespRO> orderList;
            // The loop stops when a page comes back null or empty. For example, if the server
            // returns 1000, 1000 and 500 orders and then an empty page, four List calls are made
            // and the last one only ends the loop.
            do
            {
                scanReq.PageIndex += 1;
                //------开始分页------
                var resp = this.ExchangeSaleOrderHttpService.List(scanReq);
                // A failure on any page returns at once. The workbook built so far is dropped and
                // no file is written.
                if (resp == null)
                {
                    return BizVo.Failure(1500, "您的网络状态异常，请检查后重试！");
                }
                if (resp.StatusCode != 200)
                {
                    return BizVo.Failure("服务器发生错了");
                }
                var httpRemote = resp.Body;
                if (httpRemote == null)
                {
                    return BizVo.Failure("服务器发生错了,原因：无效数据");
                }
                if (httpRemote.Code != 1000)
                {
                    return BizVo.Failure(httpRemote.Code, httpRemote.Mistake);
                }
                orderList = httpRemote.Data;
                if (orderList != null && orderList.Count > 0)
                {
                    foreach (var orderResp in orderList)
                    {
                        // Each order is flattened into one row per item, repeating the order
                        // fields on each row. An order with a null item list adds no rows.
                        var orderItemList = orderResp.ExchangeOrderItemList;
                        if (orderItemList != null)
                        {
                            foreach (var orderItem in orderItemList)
                            {
                                var orderItemVo = new ExchangeSaleOrderExcelVo();
                                // The source value is turned into a display name by EnumNameUtils
                                // for the first column.
                                orderItemVo.SourceName = EnumNameUtils.GetNameFromSource(orderResp.Source);
                                orderItemVo.Sn = orderResp.Sn;
                                orderItemVo.BuyerName = orderResp.BuyerName;
                                orderItemVo.BuyerPhone = orderResp.BuyerPhone;
                                orderItemVo.ProductId = orderResp.ProductId;
                                orderItemVo.ProductName = orderResp.ProductName;
                                orderItemVo.FeatureId = orderItem.FeatureId;
                                orderItemVo.FeatureName = orderItem.FeatureName;
                                orderItemVo.UnitPrice = orderItem.UnitPrice;
                                orderItemVo.Amount = orderItem.Amount;
                                orderItemVo.SingleVolume = orderItem.SingleVolume;
                                orderItemVo.RemnantVolume = orderItem.RemnantVolume;
                                orderItemVo.Volume = orderItem.Volume ?? 0;
                                orderItemVo.Price = orderItem.Price;
                                orderItemVo.ShipperId = orderResp.ShipperId;
                                orderItemVo.ShipperName = orderResp.ShipperName;
                                orderItemVo.AccountId = orderResp.AccountId;
                                orderItemVo.AccountName = orderResp.AccountName;
                                orderItemVo.WorkerId = orderResp.WorkerId;
                                orderItemVo.WorkerName = orderResp.WorkerName;
                                orderItemVo.Remark = orderResp.Remark;
                                orderItemVo.OrderTime = orderResp.OrderTime;
                                orderItemVo.LastUpdateTime = orderResp.LastUpdateTime;
                                // Missing count, per-unit weight, remnant weight and price are set
                                // to 0, so these cells show a zero rather than an empty value.
                                // Volume was already defaulted when it was copied.
                                if (orderItemVo.Amount == null || !orderItemVo.Amount.HasValue)
                                {
                                    orderItemVo.Amount = 0;
                                }
                                if (orderItemVo.SingleVolume == null || !orderItemVo.SingleVolume.HasValue)
                                {
                                    orderItemVo.SingleVolume = 0;
                                }
                                if (orderItemVo.RemnantVolume == null || !orderItemVo.RemnantVolume.HasValue)
                                {
                                    orderItemVo.RemnantVolume = 0;
                                }
                                if (orderItemVo.Price == null || !orderItemVo.Price.HasValue)
                                {
                                    orderItemVo.Price = 0;
                                }
                                // A new row is created for every item at currentRow, below the
                                // rows already written from earlier pages.
                                IRow DataRow = sheetAll.CreateRow(currentRow);
                                DataRow.HeightInPoints = s;

                                ICell cell4Manager0 = DataRow.CreateCell(0);
                                ICell cell4Manager1 = DataRow.CreateCell(1);
                                ICell cell4Manager2 = DataRow.CreateCell(2);
                                ICell cell4Manager3 = DataRow.CreateCell(3);
                                ICell cell4Manager4 = DataRow.CreateCell(4);
                                ICell cell4Manager5 = DataRow.CreateCell(5);
                                ICell cell4Manager6 = DataRow.CreateCell(6);
                                ICell cell4Manager7 = DataRow.CreateCell(7);
                                ICell cell4Manager8 = DataRow.CreateCell(8);
                                ICell cell4Manager9 = DataRow.CreateCell(9);
                                ICell cell4Manager10 = DataRow.CreateCell(10);
                                ICell cell4Manager11 = DataRow.CreateCell(11);
                                ICell cell4Manager12 = DataRow.CreateCell(12);
                                ICell cell4Manager13 = DataRow.CreateCell(13);
                                ICell cell4Manager14 = DataRow.CreateCell(14);
                                ICell cell4Manager15 = DataRow.CreateCell(15);
                                ICell cell4Manager16 = DataRow.CreateCell(16);
                                ICell cell4Manager17 = DataRow.CreateCell(17);
                                cell4Manager0.SetCellValue(orderItemVo.SourceName);
                                cell4Manager0.CellStyle = cell42StyleB;
                                cell4Manager1.SetCellValue(orderItemVo.Sn);
                                cell4Manager1.CellStyle = cell42StyleB;
                                cell4Manager2.SetCellValue(orderItemVo.BuyerName);
                                cell4Manager2.CellStyle = cell42StyleB;
                                cell4Manager3.SetCellValue(orderItemVo.BuyerPhone);
                                cell4Manager3.CellStyle = cell42StyleB;
                                cell4Manager4.SetCellValue(orderItemVo.ProductName);
                                cell4Manager4.CellStyle = cell42StyleB;
                                cell4Manager5.SetCellValue(orderItemVo.FeatureName);
                                cell4Manager5.CellStyle = cell42StyleB;
                                // Numbers are written as text through ToStr, so these data cells
                                // hold strings rather than numeric Excel values.
                                cell4Manager6.SetCellValue(orderItemVo.UnitPrice.ToStr());
                                cell4Manager6.CellStyle = cell42StyleB;
                                cell4Manager7.SetCellValue(orderItemVo.Amount.ToStr());
                                cell4Manager7.CellStyle = cell42StyleB;
                                cell4Manager8.SetCellValue(orderItemVo.SingleVolume.ToStr());
                                cell4Manager8.CellStyle = cell42StyleB;
                                cell4Manager9.SetCellValue(orderItemVo.RemnantVolume.ToStr());
                                cell4Manager9.CellStyle = cell42StyleB;
                                cell4Manager10.SetCellValue(orderItemVo.Volume.ToStr());
                                cell4Manager10.CellStyle = cell42StyleB;
                                cell4Manager11.SetCellValue(orderItemVo.Price.ToStr());
                                cell4Manager11.CellStyle = cell42StyleB;
                                cell4Manager12.SetCellValue(orderItemVo.ShipperName);
                                cell4Manager12.CellStyle = cell42StyleB;
                                cell4Manager13.SetCellValue(orderItemVo.AccountName);
                                cell4Manager13.CellStyle = cell42StyleB;
                                cell4Manager14.SetCellValue(orderItemVo.WorkerName);
                                cell4Manager14.CellStyle = cell42StyleB;
                                cell4Manager15.SetCellValue(orderItemVo.Remark);
                                cell4Manager15.CellStyle = cell42StyleB;
                                cell4Manager16.SetCellValue(orderItemVo.OrderTime);
                                cell4Manager16.CellStyle = cell42StyleB;
                                cell4Manager17.SetCellValue(orderItemVo.LastUpdateTime);
                                cell4Manager17.CellStyle = cell42StyleB;
                                currentRow++;

                                // The totals use the defaulted values. orderCountTotal adds up
                                // item counts (Amount) rather than orders, and priceTotal adds up
                                // each item's total price.
                                remnantVolumeTotal = remnantVolumeTotal + orderItemVo.RemnantVolume.GetValueOrDefault();
                                orderCountTotal = orderCountTotal + orderItemVo.Amount.GetValueOrDefault();
                                volumeTotal = volumeTotal + orderItemVo.Volume.GetValueOrDefault();
                                priceTotal = priceTotal + orderItemVo.Price.GetValueOrDefault();

                                exportVoList.Add(orderItemVo);

                                // Phase 2 reports rows written so far against the summary
                                // RecordCount, once per item row.
                                downloadingAction.Invoke(exportVoList.Count, summaryResp.RecordCount.GetValueOrDefault(), 2);
                            }
                        }
                    }
                }
            } while (orderList != null && orderList.Count > 0);

            // The totals row is written only when at least one item row exists. An empty export
            // keeps just the title, info and header rows.
            if (exportVoList.Count > 0)
            {
                // Distinct values give the per-column counts in the totals row. A null value
                // counts as one distinct entry.
                var buyerNameList = exportVoList.Select(x => x.BuyerName).Distinct().ToList();
                var shipperIdList2 = exportVoList.Select(x => x.ShipperId).Distinct().ToList();
                var productIdList2 = exportVoList.Select(x => x.ProductId).Distinct().ToList();
                var featureIdList2 = exportVoList.Select(x => x.FeatureId).Distinct().ToList();
                var workerIdList2 = exportVoList.Select(x => x.WorkerId).Distinct().ToList();
                var accountIdList2 = exportVoList.Select(x => x.AccountId).Distinct().ToList();

                var recordCountId = exportVoList == null ? 0 : exportVoList.Count;
                var buyerNameCountId = buyerNameList == null ? 0 : buyerNameList.Count();
                var productCountId = productIdList2 == null ? 0 : productIdList2.Count();
                var shipperCountId = shipperIdList2 == null ? 0 : shipperIdList2.Count();
                var featureCountId = featureIdList2 == null ? 0 : featureIdList2.Count();
                var workerCountId = workerIdList2 == null ? 0 : workerIdList2.Count();
                var accountCountId = accountIdList2 == null ? 0 : accountIdList2.Count();
                // Moving currentRow on once more leaves one blank row between the last data row
                // and the totals row.
                currentRow++;

                // The volume totals are passed through CalcUtils.Round with 4 places before
                // display. priceTotal is not rounded here.
                remnantVolumeTotal = CalcUtils.Round(remnantVolumeTotal, 4);
                volumeTotal = CalcUtils.Round(volumeTotal, 4);
                // The average unit price is computed from total price and total volume only when
                // the volume is non-zero. Otherwise it stays 0, which avoids a division by zero.
                if (volumeTotal != 0)
                {
                    priceAvgTotal = CalcUtils.Avg(priceTotal, volumeTotal, 4);
                }

                // The totals row uses its own red, centred style so it stands out from the data
                // rows.
                ICellStyle cell42Style0 = workbook.CreateCellStyle();
                IFont fontH4Style0 = workbook.CreateFont();
                fontH4Style0.FontName = ff;
                fontH4Style0.FontHeight = 11;
                fontH4Style0.FontHeightInPoints = 11;
                fontH4Style0.Color = IndexedColors.Red.Index;
                cell42Style0.Alignment = HorizontalAlignment.Center;
                cell42Style0.VerticalAlignment = VerticalAlignment.Center;
                cell42Style0.SetFont(fontH4Style0);
                IRow IRowf4 = sheetAll.CreateRow(currentRow);
                IRowf4.HeightInPoints = s;

                ICell Cell4Row4Cell0 = IRowf4.CreateCell(0);
                ICell Cell4Row4Cell1 = IRowf4.CreateCell(1);
                ICell Cell4Row4Cell2 = IRowf4.CreateCell(2);
                ICell Cell4Row4Cell3 = IRowf4.CreateCell(3);
                ICell Cell4Row4Cell4 = IRowf4.CreateCell(4);
                ICell Cell4Row4Cell5 = IRowf4.CreateCell(5);
                ICell Cell4Row4Cell6 = IRowf4.CreateCell(6);
                ICell Cell4Row4Cell7 = IRowf4.CreateCell(7);
                ICell Cell4Row4Cell8 = IRowf4.CreateCell(8);
                ICell Cell4Row4Cell9 = IRowf4.CreateCell(9);
                ICell Cell4Row4Cell10 = IRowf4.CreateCell(10);
                ICell Cell4Row4Cell11 = IRowf4.CreateCell(11);
                ICell Cell4Row4Cell12 = IRowf4.CreateCell(12);
                ICell Cell4Row4Cell13 = IRowf4.CreateCell(13);
                ICell Cell4Row4Cell14 = IRowf4.CreateCell(14);
                ICell Cell4Row4Cell15 = IRowf4.CreateCell(15);
                ICell Cell4Row4Cell16 = IRowf4.CreateCell(16);
                ICell Cell4Row4Cell17 = IRowf4.CreateCell(17);
                // The totals row labels each column with a count or sum. Columns without a
                // meaningful total, such as phone, per-unit weight, remark and times, are set to
                // empty strings.
                Cell4Row4Cell0.SetCellValue("合计");
                Cell4Row4Cell0.CellStyle = cell42Style0;
                Cell4Row4Cell1.SetCellValue(recordCountId + "条记录");//单据编号
                Cell4Row4Cell1.CellStyle = cell42Style0;
                Cell4Row4Cell2.SetCellValue(buyerNameCountId + "位");//农户名称
                Cell4Row4Cell2.CellStyle = cell42Style0;
                Cell4Row4Cell3.SetCellValue("");//农户电话
                Cell4Row4Cell3.CellStyle = cell42Style0;
                Cell4Row4Cell4.SetCellValue(productCountId + "种商品");//商品
                Cell4Row4Cell4.CellStyle = cell42Style0;
                Cell4Row4Cell5.SetCellValue(featureCountId + "种规格");//规格
                Cell4Row4Cell5.CellStyle = cell42Style0;
                Cell4Row4Cell6.SetCellValue(priceAvgTotal.ToStr());//单价
                Cell4Row4Cell6.CellStyle = cell42Style0;
                // Count, remnant and volume totals are written as numeric cells, while the average
                // and total price go through ToStr as text.
                Cell4Row4Cell7.SetCellValue(orderCountTotal);//件数
                Cell4Row4Cell7.CellStyle = cell42Style0;
                Cell4Row4Cell8.SetCellValue("");//每件重量
                Cell4Row4Cell8.CellStyle = cell42Style0;
                Cell4Row4Cell9.SetCellValue(remnantVolumeTotal); //零头
                Cell4Row4Cell9.CellStyle = cell42Style0;
                Cell4Row4Cell10.SetCellValue(volumeTotal);//总重量
                Cell4Row4Cell10.CellStyle = cell42Style0;
                Cell4Row4Cell11.SetCellValue(priceTotal.ToStr());//总金额
                Cell4Row4Cell11.CellStyle = cell42Style0;
                Cell4Row4Cell12.SetCellValue(shipperCountId + "位");//收购商
                Cell4Row4Cell12.CellStyle = cell42Style0;
                Cell4Row4Cell13.SetCellValue(accountCountId + "种");//收支方式
                Cell4Row4Cell13.CellStyle = cell42Style0;
                Cell4Row4Cell14.SetCellValue(workerCountId + "位");//操作人员
                Cell4Row4Cell14.CellStyle = cell42Style0;
                Cell4Row4Cell15.SetCellValue("");//备注说明
                Cell4Row4Cell15.CellStyle = cell42Style0;
                Cell4Row4Cell16.SetCellValue("");//交易时间
                Cell4Row4Cell16.CellStyle = cell42Style0;
                Cell4Row4Cell17.SetCellValue("");
                Cell4Row4Cell17.CellStyle = cell42Style0;
            }
            // The target folder is created when missing. FileMode.Create overwrites an existing
            // file, and any I/O exception becomes a failure that carries its message.
            try
            {
                string saveDir = Path.GetDirectoryName(saveFileName);
                if (!Directory.Exists(saveDir))
                {
                    Directory.CreateDirectory(saveDir);
                }
                using (FileStream f1 = new FileStream(saveFileName, FileMode.Create, FileAccess.Write))
                {
                    workbook.Write(f1);
                }
            }
            catch (Exception e)
            {
                return BizVo.Failure("保存本地失败了，原因：" + e.Message);
            }
            return BizVo.Success();
        }

        /// <summary>
        /// Has the server build the export file, then downloads it from the URL the server returns
        /// and saves it to saveFileName. No workbook is built locally.
        /// </summary>
        public BizVo Export(String sTime, String eTime, String keyword,
            List<String> shipperIdList, List<String> productIdList, List<String> featureIdList,
            List<double> singleVolumeList, List<String> accountIdList, Boolean isDisplayAll, String saveFileName)
        {
            ExchangeSaleOrderScanReqRO scanReq = new ExchangeSaleOrderScanReqRO();
            scanReq.StartTime = sTime;
            scanReq.EndTime = eTime;
            scanReq.Keyword = keyword;
            scanReq.ShipperIdList = shipperIdList;
            scanReq.ProductIdList = productIdList;
            scanReq.FeatureIdList = featureIdList;
            scanReq.SingleVolumeList = singleVolumeList;
            scanReq.AccountIdList = accountIdList;
            // The display-all choice goes to the server as 1 or 0.
            scanReq.DisplayAll = isDisplayAll ? 1 : 0;

            var resp = this.ExchangeSaleOrderHttpService.ListExport(scanReq);
            if (resp == null)
            {
                return BizVo.Failure(1500, "您的网络状态异常，请检查后重试！");
            }
            if (resp.StatusCode != 200)
            {
                return BizVo.Failure("服务器发生错了");
            }
            var httpRemote = resp.Body;

            if (httpRemote == null)
            {
                return BizVo.Failure("服务器发生错了,原因：无效数据");
            }
            if (httpRemote.Code != 1000)
            {
                return BizVo.Failure(httpRemote.Code, httpRemote.Mistake);
            }
            // Data is used as the download URL. The request is made inside the try, so a bad or
            // unreachable URL becomes a failure rather than an exception.
            string url = httpRemote.Data;
            try
            {
                // The download uses HttpWebRequest. GetResponse throws on an HTTP error status,
                // and that is caught below.
                var httpWebRemote = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(url);
                var httpWebResponse = (System.Net.HttpWebResponse)httpWebRemote.GetResponse();
                //开始读取流  
                using (System.IO.Stream responseStream = httpWebResponse.GetResponseStream())
                {
                    //创建本地文件写入流  
                    using (System.IO.Stream stream = new System.IO.FileStream(saveFileName, System.IO.FileMode.Create))
                    {
                        // The body is copied in 1024-byte chunks until Read returns 0. A file that
                        // already exists at saveFileName is overwritten.
                        byte[] bArr = new byte[1024];
                        int size = responseStream.Read(bArr, 0, (int)bArr.Length);
                        while (size > 0)
                        {
                            stream.Write(bArr, 0, size);
                            size = responseStream.Read(bArr, 0, (int)bArr.Length);
                        }
                        // The streams, the response and the request are closed before returning
                        // success, and the enclosing using blocks then dispose the two streams
                        // again.
                        stream.Close();
                        responseStream.Close();
                        httpWebResponse.Close();
                        httpWebRemote.Abort();
                        return BizVo.Success();
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception during download or write becomes a failure with its message. A
                // partly written file may be left on disk.
                return BizVo.Failure("保存文件失败。原因：" + e.Message);
            }
        }

        /// <summary>
        /// Prints a sale slip on the configured small printer from the order data the caller passes
        /// in. The layout is a header line, a seven-column table padded to six item rows, a sum
        /// row, optional contact lines and an optional business card.
        /// </summary>
        public BizVo PrintExchangeSaleOrder(ExchangeSaleOrderPrintVo exchangeSaleOrderPrintVo)
        {
            // Printer settings must load, and both a printer name and a printer driver must be
            // set, before anything else is done.
            BizVo<PurchaserConfigPrinterVo> printConfigResp = GBiz.PurchaserConfigService.GetPrinter();
            if (printConfigResp.Flag == false)
            {
                return BizVo.Failure(printConfigResp.Code, printConfigResp.Mistake);
            }
            PurchaserConfigPrinterVo printerConfig = printConfigResp.Data;
            if (string.IsNullOrWhiteSpace(printerConfig.SmallPrinterName))
            {
                return BizVo.Failure("请在“设置”-“打印设置”中选择打印机。");
            }
            if (string.IsNullOrWhiteSpace(printerConfig.PrinterDriver))
            {
                return BizVo.Failure("还未设置打印机类型，请设置打印机类型");
            }

            //构建“业务名片”
            EnterpriseCardVo myBizCard = null;
            // The business card is added only when its ConfigValue, split on commas, has an entry
            // exactly equal to "SALE". Any failure to load the card just leaves it out.
            BizVo<EnterpriseCardVo> bizCardResp = GBiz.EnterpriseCardService.Get();
            if (bizCardResp.Flag && bizCardResp.Data != null)
            {
                String configValue = bizCardResp.Data.ConfigValue;
                if (!string.IsNullOrWhiteSpace(configValue))
                {
                    String[] configValueYn = configValue.Split(',');
                    if (configValueYn.Contains("SALE"))
                    {
                        myBizCard = bizCardResp.Data;
                    }
                }
            }

            // The server Print call runs with the order id, and its reply is used only for the
            // success checks. The printed contents come from exchangeSaleOrderPrintVo, not from
            // the reply.
            var exchangeSaleOrderResp = this.ExchangeSaleOrderHttpService.Print(exchangeSaleOrderPrintVo.Id, null);
            if (exchangeSaleOrderResp == null)
            {
                return BizVo.Failure(1500, "您的网络状态异常，请检查后重试！");
            }
            if (exchangeSaleOrderResp.StatusCode != 200)
            {
                return BizVo.Failure("服务器发生错了");
            }
            var exchangeSaleOrderRemote = exchangeSaleOrderResp.Body;
            if (exchangeSaleOrderRemote == null)
            {
                return BizVo.Failure("服务器发生错了,原因：无效数据");
            }
            if (exchangeSaleOrderRemote.Code != 1000)
            {
                return BizVo.Failure(exchangeSaleOrderRemote.Code, exchangeSaleOrderRemote.Mistake);
            }

            // The initial values are overwritten at once from the printer configuration.
            String printerName = "";
            String printerDriver = "";
            int printPageType = 1;
            float printPageLeftMargin = 0;
            float printPageTopMargin = 0;
            printerName = printerConfig.SmallPrinterName;
            printerDriver = printerConfig.PrinterDriver;
            printPageType = printerConfig.SmallPageType;
            printPageLeftMargin = printerConfig.SmallLeftMargin.GetValueOrDefault();
            printPageTopMargin = printerConfig.SmallTopMargin.GetValueOrDefault();

            // The stored page type is cast to PaperWidth, so it must hold a value of that enum.
            Printer printer = PrinterFactory.GetPrinter(printerName, printPageTopMargin, printPageLeftMargin, (PaperWidth)printPageType);
            printer.PrintDocument.DefaultPageSettings.Landscape = true;
            printer.PaperActualWidth = 850;
            printer.DefaultPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
            // Only the "SmallPrinter" driver uses the configured copy count. Every other driver
            // prints one copy.
            if (printerDriver == "SmallPrinter")
            {
                printer.PageCount = (short)printerConfig.SmallPrinterCount;
            }
            else
            {
                printer.PageCount = 1;
            }
            // If any footer line is enabled, the table cells get side padding of 3 instead of 4.
            bool printInfo = (printerConfig.SmallPrintContactChecked || printerConfig.SmallPrintPhoneChecked
                || printerConfig.SmallPrintAddressChecked || printerConfig.SmallPrintOrderRemarkChecked);

            // Buyer, title and date with order number go on one header row, aligned left, centre
            // and right.
            Boundary headerMargin = new Boundary(0);
            String headerBuyerInfo = exchangeSaleOrderPrintVo.BuyerName + " " + exchangeSaleOrderPrintVo.BuyerPhone;
            printer.PrintText("买货方: " + headerBuyerInfo, "*", headerMargin, Align.Left);
            String headTitle = LocalSession.CompanyName + " " + exchangeSaleOrderPrintVo.ProductName + "出售单";
            printer.PrintText(headTitle, "auto", headerMargin, Align.Center);
            // OrderTime must be convertible by Convert.ToDateTime. This line is outside any try,
            // so a conversion error leaves the method as an exception.
            printer.PrintText(DateUtils.FormatYmh(Convert.ToDateTime(exchangeSaleOrderPrintVo.OrderTime)) + "   " + exchangeSaleOrderPrintVo.Sn, "*", headerMargin, Align.Right);
            printer.NewRow();

            Boundary perMargin = null;
            if (printInfo)
            {
                perMargin = new Boundary(0, 3, 0, 3);
            }
            else
            {
                perMargin = new Boundary(0, 4, 0, 4);
            }
            // Each table row draws a vertical line before each of the seven cells and after the
            // last one, followed by a horizontal rule. The item and sum rows below use the same
            // pattern, so the columns line up.
            printer.PrintHorizontalLineWidthPen();
            printer.NewRow();
            printer.PrintVerticalLineWidthPen();
            printer.PrintText("规格", "*", perMargin);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText("单价", "*", perMargin);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText("件数", "*", perMargin);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText("每件重量", "*", perMargin);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText("零头", "*", perMargin);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText("总重量", "*", perMargin);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText("总金额", "*", perMargin);
            printer.PrintVerticalLineWidthPen();
            printer.NewRow();
            printer.PrintHorizontalLineWidthPen();

            // ExchangeOrderItemList must not be null. A null feature name prints as a space so the
            // cell keeps its border layout.
            foreach (var purchaserItem in exchangeSaleOrderPrintVo.ExchangeOrderItemList)
            {
                printer.NewRow();
                printer.PrintVerticalLineWidthPen();
                printer.PrintText(StringUtils.DefaultOfNull(purchaserItem.FeatureName, " "), "*", perMargin);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText(Convert.ToString(purchaserItem.UnitPrice), "*", perMargin);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText(Convert.ToString(purchaserItem.Amount), "*", perMargin);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText(Convert.ToString(purchaserItem.SingleVolume), "*", perMargin);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText(Convert.ToString(purchaserItem.RemnantVolume), "*", perMargin);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText(Convert.ToString(purchaserItem.Volume), "*", perMargin);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText(Convert.ToString(purchaserItem.Price), "*", perMargin);
                printer.PrintVerticalLineWidthPen();
                printer.NewRow();
                printer.PrintHorizontalLineWidthPen();
            }
            // Blank rows pad the table to at least six item rows. For example, with 2 items the
            // loop runs for 2 to 5 and adds 4 blank rows. With six or more items it adds none.
            for (int ppp = exchangeSaleOrderPrintVo.ExchangeOrderItemList.Count; ppp < 6; ppp++)
            {
                printer.NewRow();
                printer.PrintVerticalLineWidthPen();
                printer.PrintText("   ", "*", perMargin);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText("   ", "*", perMargin);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText("   ", "*", perMargin);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText("   ", "*", perMargin);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText("   ", "*", perMargin);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText("   ", "*", perMargin);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText("   ", "*", perMargin);
                printer.PrintVerticalLineWidthPen();
                printer.NewRow();
                printer.PrintHorizontalLineWidthPen();
            }

            // The sum row uses the caller-supplied ExchangeSaleOrderItemSum, which must not be
            // null. The per-unit weight cell is left blank because that column has no total.
            var itemSum = exchangeSaleOrderPrintVo.ExchangeSaleOrderItemSum;
            printer.NewRow();
            printer.PrintVerticalLineWidthPen();
            printer.PrintText(itemSum.FeatureName, "*", perMargin);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText(Convert.ToString(itemSum.UnitPrice), "*", perMargin);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText(Convert.ToString(itemSum.Amount), "*", perMargin);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText(" ", "*", perMargin);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText(Convert.ToString(itemSum.RemnantVolume), "*", perMargin);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText(Convert.ToString(itemSum.Volume), "*", perMargin);
            printer.PrintVerticalLineWidthPen();
            printer.PrintText(Convert.ToString(itemSum.Price), "*", perMargin);
            printer.PrintVerticalLineWidthPen();
            printer.NewRow();
            printer.PrintHorizontalLineWidthPen();
            printer.NewRow();

            // Each enabled footer option prints a label and then its value at font size 11, in the
            // fixed order contact, phone, address, remark.
            Boundary footMargin = new Boundary(0, 4, 0, 0);
            int footFont = 11;
            if (printerConfig.SmallPrintContactChecked)
            {
                printer.PrintText("联系人:", "auto", "auto", footMargin, footFont);
                printer.PrintText(LocalSession.CompanyContact, "100", "auto", footMargin, footFont, Align.Left);
            }
            if (printerConfig.SmallPrintPhoneChecked)
            {
                printer.PrintText("联系电话:", "auto", "auto", footMargin, footFont);
                printer.PrintText(LocalSession.CompanyPhone, "130", "auto", footMargin, footFont, Align.Left);
            }
            if (printerConfig.SmallPrintAddressChecked)
            {
                printer.PrintText("公司地址:", "auto", "auto", footMargin, footFont);
                // The address value width is "auto" when a remark follows and "*" when the address
                // is the last footer item.
                printer.PrintText(LocalSession.AuthUser.CompanyFullAddress, (printerConfig.SmallPrintOrderRemarkChecked ? "auto" :
                    "*"), "auto", footMargin, footFont, Align.Left);
            }
            if (printerConfig.SmallPrintOrderRemarkChecked)
            {
                printer.PrintText("备注:", "auto", "auto", footMargin, footFont);
                printer.PrintText(exchangeSaleOrderPrintVo.Remark, "*", "auto", footMargin,
                    footFont, Align.Left);
            }
            printer.NewRow();
            // When a card was loaded, its paint zone is added to the printer before Start runs.
            if (myBizCard != null)
            {
                printer.AddExtendPaintZone(PrinterUtils.GetBizCardPaintZone(printer, myBizCard));
            }
            // Only Start is guarded. An exception from printing becomes a failure carrying its
            // message, and success is returned once Start completes.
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
