/*
 * Loads the exchange-order trace for the order type and keyword held by the parent tracker page
 * and shows it as a timeline in this control's view model. RefreshData checks the keyword on the
 * UI thread and runs the service call on a background work item. It then uses the Dispatcher to
 * hide the busy indicator, report a failed result, or rebuild OrderTraceDataList from the returned
 * records. Each record becomes an OrderTraceDataViewModel, and any attached exchange order is
 * copied with its items and per-field change flags into that entry's ExchangeOrder.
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
    /// OrderTraceExchangeBoxPage.xaml 的交互逻辑
    /// </summary>
    public partial class OrderTraceExchangeBoxPage : Border
    {
        /// <summary>
        /// Parent page supplied at construction; its DataContext provides the order type and
        /// keyword that RefreshData queries with.
        /// </summary>
        private OrderTrackerMainPage _orderTrackerMainPage;

        public OrderTraceExchangeBoxPage(OrderTrackerMainPage orderTrackerMainPage)
        {
            InitializeComponent();
            _orderTrackerMainPage = orderTrackerMainPage;
        }

        public void RefreshData()
        {
            // Both view models are read here on the UI thread before the work item starts; the
            // background lambda touches searchData only inside Dispatcher.Invoke.
            var searchData = this.DataContext as OrderTraceExchangeBoxViewModel;
            var vm = _orderTrackerMainPage.DataContext as OrderTrackerMainViewModel;
            var orderType = vm.OrderType;
            var keyword = vm.Keyword;
            // A blank or whitespace-only keyword returns before the busy indicator appears, so
            // nothing is queued and the current timeline stays as it is.
            if (string.IsNullOrWhiteSpace(keyword) )
            {
                Growl.Error("订单编号不能为空!");
                return;
            }

            BusyIndicator.Show();
            Future.FutureUtils.QueueWorkItem((() =>
            {
                var r = GBiz.OrderTraceService.ExchangeList(orderType, keyword);
                // Hidden in its own Invoke straight after the call returns, so the indicator goes
                // away on both the failure and the success path. Dispatcher.Invoke is synchronous,
                // so the worker waits for each UI step before continuing.
                this.Dispatcher.Invoke((() =>
                {
                    BusyIndicator.Hide();
                }));
                if (!r.Flag)
                {
                    // On failure the displayed list is left untouched and the result goes to
                    // UIHelper.HandleRemoteResult on the UI thread.
                    this.Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(r) );
                    return;
                }

                var list = r.Data;
                this.Dispatcher.Invoke((() =>
                {
                    // Clearing first means a successful call that returns null or no records
                    // leaves an empty timeline rather than the previous search's entries.
                    searchData.OrderTraceDataList.Clear();
                    if (list != null)
                    {
                        // The counter is 1-based and marks the timeline ends: with three records
                        // the first gets FirstIndex and the third LastIndex, and a single record
                        // gets both.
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
                            // A blank AddTime leaves the new model's AddTime unset; otherwise the
                            // string is parsed with DateTime.Parse under the current culture.
                            if (!string.IsNullOrWhiteSpace(vo.AddTime))
                            {
                                model.AddTime = DateTime.Parse(vo.AddTime);
                            }
                            var exchangeOrderVo = vo.ExchangeOrder;
                            if (exchangeOrderVo != null)
                            {
                                // Fills the ExchangeOrder object the new OrderTraceDataViewModel
                                // already holds instead of assigning a new one.
                                var orderModel = model.ExchangeOrder;
                                orderModel.OrderId = exchangeOrderVo.Id;
                                orderModel.OrderSn = exchangeOrderVo.Sn;
                                orderModel.TraderId = exchangeOrderVo.TraderId;
                                orderModel.TraderName = exchangeOrderVo.TraderName;
                                orderModel.TraderPhone= exchangeOrderVo.TraderPhone;
                                orderModel.ProductId = exchangeOrderVo.ProductId;
                                orderModel.ProductName= exchangeOrderVo.ProductName;
                                orderModel.AccountId = exchangeOrderVo.AccountId;
                                orderModel.AccountName= exchangeOrderVo.AccountName;
                                orderModel.OrderTime = exchangeOrderVo.OrderTime;
                                orderModel.ShipperId= exchangeOrderVo.ShipperId;
                                orderModel.ShipperName= exchangeOrderVo.ShipperName;
                                orderModel.Remark= exchangeOrderVo.Remark;
                                orderModel.WorkerId = exchangeOrderVo.WorkerId;
                                orderModel.WorkerName= exchangeOrderVo.WorkerName;
                                // The change flags are nullable numbers; GetValueOrDefault turns
                                // null into 0, so only exactly 1 marks a field as changed and
                                // null, 0 or 2 all read as unchanged.
                                orderModel.TraderNameChanged = exchangeOrderVo.TraderNameChanged.GetValueOrDefault() == 1;
                                orderModel.TraderPhoneChanged = exchangeOrderVo.TraderPhoneChanged.GetValueOrDefault() == 1;
                                orderModel.ProductNameChanged = exchangeOrderVo.ProductNameChanged.GetValueOrDefault() == 1;
                                orderModel.AccountNameChanged = exchangeOrderVo.AccountNameChanged.GetValueOrDefault() == 1;
                                orderModel.OrderTimeChanged = exchangeOrderVo.OrderTimeChanged.GetValueOrDefault() == 1;
                                orderModel.ShipperNameChanged = exchangeOrderVo.ShipperNameChanged.GetValueOrDefault() == 1;
                                orderModel.RemarkChanged = exchangeOrderVo.RemarkChanged.GetValueOrDefault() == 1;
                                orderModel.TotalVolumeChanged = exchangeOrderVo.TotalVolumeChanged.GetValueOrDefault() == 1;
                                orderModel.TotalPriceChanged = exchangeOrderVo.TotalPriceChanged.GetValueOrDefault() == 1;

                                var exchangeOrderItemVoList = exchangeOrderVo.ExchangeOrderItemList;
                                if (exchangeOrderItemVoList != null)
                                {
                                    foreach (var exchangeOrderItemVo in exchangeOrderItemVoList)
                                    {
                                        // Volume falls back to 0 when the record has none; the
                                        // other item fields are copied as they are.
                                        var exchangeOrderItemModel = new OrderTraceExchangeOrderItemViewModel()
                                        {
                                            Id = exchangeOrderItemVo.Id,
                                            FeatureId = exchangeOrderItemVo.FeatureId,
                                            FeatureName = exchangeOrderItemVo.FeatureName,
                                            UnitPrice = exchangeOrderItemVo.UnitPrice,
                                            SingleVolume= exchangeOrderItemVo.SingleVolume,
                                            Amount = exchangeOrderItemVo.Amount,
                                            RemnantVolume = exchangeOrderItemVo.RemnantVolume,
                                            Volume = exchangeOrderItemVo.Volume.GetValueOrDefault(),
                                            Price = exchangeOrderItemVo.Price
                                        };
                                        
                                        // Same rule as the order-level flags: only a value of 1
                                        // counts as changed.
                                        exchangeOrderItemModel.FeatureNameChanged = exchangeOrderItemVo.FeatureNameChanged.GetValueOrDefault() == 1;
                                        exchangeOrderItemModel.AmountChanged = exchangeOrderItemVo.AmountChanged.GetValueOrDefault() == 1;
                                        exchangeOrderItemModel.UnitPriceChanged = exchangeOrderItemVo.UnitPriceChanged.GetValueOrDefault() == 1;
                                        exchangeOrderItemModel.AmountChanged = exchangeOrderItemVo.AmountChanged.GetValueOrDefault() == 1;
                                        exchangeOrderItemModel.RemnantVolumeChanged = exchangeOrderItemVo.RemnantVolumeChanged.GetValueOrDefault() == 1;
                                        exchangeOrderItemModel.SingleVolumeChanged = exchangeOrderItemVo.SingleVolumeChanged.GetValueOrDefault() == 1;
                                        exchangeOrderItemModel.VolumeChanged = exchangeOrderItemVo.VolumeChanged.GetValueOrDefault() == 1;
                                        exchangeOrderItemModel.PriceChanged = exchangeOrderItemVo.PriceChanged.GetValueOrDefault() == 1;
                                        orderModel.OrderItemList.Add(exchangeOrderItemModel);
                                    }
                                }
                                // Runs after every item is added, so the summary covers the
                                // complete item list.
                                orderModel.RefreshSummary();
                            }
                            // Entries keep the order the service returned them in, which is the
                            // order the timeline shows.
                            searchData.OrderTraceDataList.Add(model);
                        }
                    }
                }) );
            }), Future.WorkItemPriority.Highest);
        }

        /// <summary>
        /// Empties the list whenever the control is loaded, so entries from an earlier search do
        /// not reappear.
        /// </summary>
        private void OrderTraceExchangeBoxPage_OnLoaded(object sender, RoutedEventArgs e)
        {
            Clear();
        }

        public void Clear()
        {
            var orderTraceExchangeBoxViewModel = this.DataContext as OrderTraceExchangeBoxViewModel;
            // DataContext is cast without a check, so an OrderTraceExchangeBoxViewModel must be
            // set before this runs.
            orderTraceExchangeBoxViewModel.OrderTraceDataList.Clear();
        }
    }
}
