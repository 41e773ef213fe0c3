/*
 * Loads the stock-order trace for the order type and keyword held by the parent tracker page and
 * shows it as a timeline in this control's view model. The keyword is checked on the UI thread,
 * StockList runs on a background work item, and Dispatcher calls then hide the busy indicator,
 * report a failure, or rebuild OrderTraceDataList. Each returned record becomes an
 * OrderTraceDataViewModel, and a stock order attached to it is copied with its items and per-field
 * change flags into that entry's StockOrder. The list is emptied when the control loads and again
 * before each rebuild.
 */
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using Valnetia.Skin.Helper;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;
using Valnetia.ViewModels.MyApp.Order;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Action = Valnetia.SDK.Future.Action;
using Future = Valnetia.SDK.Future;

namespace Valnetia.Pages.MyApp.Order
{
    /// <summary>
    /// OrderTraceStockBoxPage.xaml 的交互逻辑
    /// </summary>
    public partial class OrderTraceStockBoxPage : Border
    {
        /// <summary>
        /// Parent page supplied at construction; its view model supplies OrderType and Keyword for
        /// the query.
        /// </summary>
        private OrderTrackerMainPage _orderTrackerMainPage;

        public OrderTraceStockBoxPage(OrderTrackerMainPage orderTrackerMainPage)
        {
            InitializeComponent();
            _orderTrackerMainPage = orderTrackerMainPage;
        }

        public void RefreshData()
        {
            // Read on the UI thread before queuing; the worker uses searchData only inside
            // Dispatcher.Invoke.
            var searchData = this.DataContext as OrderTraceStockBoxViewModel;
            var vm = _orderTrackerMainPage.DataContext as OrderTrackerMainViewModel;
            var orderType = vm.OrderType;
            var keyword = vm.Keyword;
            // Whitespace-only keywords are rejected too, before any work is queued or the busy
            // indicator shown.
            if (string.IsNullOrWhiteSpace(keyword))
            {
                Growl.Error("订单编号不能为空!");
                return;
            }

            BusyIndicator.Show();
            Future.FutureUtils.QueueWorkItem((() =>
            {
                var r = GBiz.OrderTraceService.StockList(orderType, keyword);
                // Dispatcher.Invoke blocks the worker until the UI has run the lambda, so the
                // indicator is hidden before either the failure or the success branch proceeds.
                this.Dispatcher.Invoke((() =>
                {
                    BusyIndicator.Hide();
                }));
                if (!r.Flag)
                {
                    // A failed result leaves the previously shown entries in place.
                    this.Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(r) );
                    return;
                }

                var list = r.Data;
                this.Dispatcher.Invoke((() =>
                {
                    // Cleared before the null check, so an empty or null result still removes old
                    // entries.
                    searchData.OrderTraceDataList.Clear();
                    if (list != null)
                    {
                        // With two records, the first gets FirstIndex true and the second
                        // LastIndex true; one record gets both, since index 1 equals Count 1.
                        var index = 0;
                        foreach (var vo in list)
                        {
                            index++;

                            var model = new OrderTraceDataViewModel();
                            model.ContentType = vo.ContentType;
                            model.Title = vo.Title;
                            model.Description = vo.Description;
                            model.FirstIndex = index == 1;
                            model.LastIndex = list.Count == index;
                            // Unparsed blank times leave AddTime unset; DateTime.Parse reads the
                            // string with the current culture.
                            if (!string.IsNullOrWhiteSpace(vo.AddTime))
                            {
                                model.AddTime = DateTime.Parse(vo.AddTime);
                            }
                            var stockOrderVo = vo.StockOrder;
                            if (stockOrderVo != null)
                            {
                                // Populates the StockOrder instance already held by the entry
                                // model.
                                var orderModel = model.StockOrder;
                                orderModel.Id = stockOrderVo.Id;
                                orderModel.Sn= stockOrderVo.Sn;
                                orderModel.StockId = stockOrderVo.StockId;
                                orderModel.StockName = stockOrderVo.StockName;
                                orderModel.StockCustomerId= stockOrderVo.StockCustomerId;
                                orderModel.StockCustomerName = stockOrderVo.StockCustomerName;
                                orderModel.StockCustomerPhone= stockOrderVo.StockCustomerPhone;
                                orderModel.AccountId= stockOrderVo.AccountId;
                                orderModel.AccountName= stockOrderVo.AccountName;
                                orderModel.OrderTime= stockOrderVo.OrderTime;
                                // A missing OtherPrice becomes 0.
                                orderModel.OtherPrice= stockOrderVo.OtherPrice.GetValueOrDefault();
                                orderModel.Remark= stockOrderVo.Remark;
                                orderModel.WorkerId= stockOrderVo.WorkerId;
                                orderModel.WorkerName= stockOrderVo.WorkerName;
                                // GetValueOrDefault maps null to 0, so a field is marked changed
                                // only when its flag is exactly 1.
                                orderModel.StockNameChanged = stockOrderVo.StockNameChanged.GetValueOrDefault() == 1;
                                orderModel.StockCustomerNameChanged = stockOrderVo.StockCustomerNameChanged.GetValueOrDefault() == 1;
                                orderModel.StockCustomerPhoneChanged = stockOrderVo.StockCustomerPhoneChanged.GetValueOrDefault() == 1;
                                orderModel.AccountNameChanged = stockOrderVo.AccountNameChanged.GetValueOrDefault() == 1;
                                orderModel.RemarkChanged = stockOrderVo.RemarkChanged.GetValueOrDefault() == 1;
                                orderModel.OrderTimeChanged = stockOrderVo.OrderTimeChanged.GetValueOrDefault() == 1;
                                orderModel.OtherPriceChanged = stockOrderVo.OtherPriceChanged.GetValueOrDefault() == 1;
                                var stockOrderItemVoList = stockOrderVo.StockOrderItemList;
                                if (stockOrderItemVoList != null)
                                {
                                    foreach (var stockOrderItemVo in stockOrderItemVoList)
                                    {
                                        // Volume defaults to 0 when absent; the remaining item
                                        // fields are copied directly.
                                        var stockOrderItemModel = new OrderTraceStockOrderItemViewModel()
                                        {
                                            Id= stockOrderItemVo.Id,
                                            ProductId= stockOrderItemVo.ProductId,
                                            ProductName= stockOrderItemVo.ProductName,
                                            ProductFeatureId= stockOrderItemVo.ProductFeatureId,
                                            ProductFeatureName= stockOrderItemVo.ProductFeatureName,
                                            SingleVolume= stockOrderItemVo.SingleVolume,
                                            Amount= stockOrderItemVo.Amount,
                                            Volume= stockOrderItemVo.Volume.GetValueOrDefault()
                                        };

                                        // Item flags follow the same rule: only 1 means changed.
                                        stockOrderItemModel.ProductNameChanged = stockOrderItemVo.ProductNameChanged.GetValueOrDefault() == 1;
                                        stockOrderItemModel.ProductFeatureNameChanged = stockOrderItemVo.ProductFeatureNameChanged.GetValueOrDefault() == 1;
                                        stockOrderItemModel.SingleVolumeChanged = stockOrderItemVo.SingleVolumeChanged.GetValueOrDefault() == 1;
                                        stockOrderItemModel.AmountChanged = stockOrderItemVo.AmountChanged.GetValueOrDefault() == 1;
                                        stockOrderItemModel.VolumeChanged = stockOrderItemVo.VolumeChanged.GetValueOrDefault() == 1;
                                        orderModel.OrderItemList.Add(stockOrderItemModel);
                                    }
                                }
                                // Called once after the item loop so the summary reflects every
                                // added item.
                                orderModel.RefreshSummary();
                            }
                            searchData.OrderTraceDataList.Add(model);
                        }
                    }
                }) );
            }), Future.WorkItemPriority.Highest);
        }

        private void OrderTraceStockBoxPage_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Each load empties the list, so a reloaded control starts with no entries.
            Clear();
        }

        public void Clear()
        {
            // Cast without a check, so the DataContext must already be an
            // OrderTraceStockBoxViewModel.
            var orderTraceStockBoxViewModel = this.DataContext as OrderTraceStockBoxViewModel;
            orderTraceStockBoxViewModel.OrderTraceDataList.Clear();
        }
    }
}
