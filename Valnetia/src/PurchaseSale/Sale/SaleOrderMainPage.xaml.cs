/*
 * Code-behind for a WPF page that lists sale orders, filters them, pages through them and exports
 * them. A date range, a keyword and the selections in five check drop-downs (products, product
 * features, shippers, accounts, single volumes) become id lists. These are passed to
 * GBiz.ExchangeSaleOrderService, and the results are mapped into SaleOrderDescViewModel rows: one
 * row per order item, or one summed row per order. Drop-down options load on background work items
 * and are applied to the view model on the dispatcher, and each selected option is mirrored as a
 * removable tag in TagParts, kept in step in both directions. RefreshData restarts at page 1 and
 * also fetches the totals, while scrolling to the bottom calls RefreshPageData to append later
 * pages until an empty page comes back. The add, edit, info and delete dialogs are created on
 * first use and then reused, and the Excel export reports its progress into the view model while
 * swapping the visible download controls.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Valnetia.Pages.Common;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using SeldaTro.Utils;
using Valnetia.Skin.Helper;
using Valnetia.Skin.Windows.Controls;
using Valnetia.ViewModels;
using Valnetia.ViewModels.Common;
using Valnetia.ViewModels.PurchaseSale.Sale;
using Valnetia.SDK.Future;
using Valnetia.Support;
using Microsoft.Win32;

namespace Valnetia.Pages.PurchaseSale.Sale
{
    /// <summary>
    /// SaleOrderMainPage.xaml 的交互逻辑
    /// </summary>
    public partial class SaleOrderMainPage : Border, IPage
    {
        /// <summary>
        /// Each dialog field here stays null until its button or Show method first needs it. It is
        /// then created with this page as its argument and kept, so later openings reuse the same
        /// instance and only reload its data.
        /// </summary>
        private SaleExportExcelCancelConfirmDialog _saleExportExcelCancelConfirmDialog;
        private SaleOrderDetailAddDialog saleOrderDetailAddDialog;
        private SaleOrderDetailEditDialog saleOrderDetailEditDialog;
        private SaleOrderInfoDialog saleOrderInfoDialog;
        private SaleOrderDeleteDialog saleOrderDeleteDialog;
        private SaleOrderConfirmDeleteDataDialog saleOrderConfirmDeleteDataDialog;
        /// <summary>
        /// Recomputed from the current filters by RefreshData and RefreshPageData. When true, every
        /// order becomes one summed row; when false, one row is shown per order item.
        /// BtnDelete_Click reads it to decide which delete dialog fits the kind of row currently
        /// shown.
        /// </summary>
        private bool isDisplayAll = true;

        /// <summary>
        /// Read by BtnSearch_Click, which only starts RefreshData while it is false, and reset to
        /// false when that refresh's page task ends.
        /// </summary>
        private bool searching = false;
        /// <summary>
        /// Cached by GetDataGridScrollViewer after the first successful lookup inside DgSaleOrders.
        /// </summary>
        private ScrollViewer dataGridScrollViewer;

        /// <summary>
        /// While true, DateRangePicker_OnStartDateTimeChanged ignores change events from the
        /// picker; RefreshDrpOrderTime sets it and clears it again.
        /// </summary>
        private bool drpLoopBreak = false;
        /// <summary>
        /// Gate for scroll paging. RefreshData sets it to true. RefreshPageData sets it to false
        /// once a page comes back empty, and after that DataGrid_OnScrollChanged stops asking for
        /// pages until the next RefreshData.
        /// </summary>
        private bool canRefreshPage = true;

        /// <summary>
        /// Static, so it is shared by every instance of the page. OnNavigatedTo runs its first-time
        /// load only while this is false and sets it to true, so a later instance skips that load.
        /// </summary>
        public static bool FirstRendered = false;

        public SaleOrderMainPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns the cached ScrollViewer, searching the visual children of DgSaleOrders only when
        /// the cache is still null; a null search result is not cached, so the search is tried
        /// again on the next call.
        /// </summary>
        private ScrollViewer GetDataGridScrollViewer()
        {
            if (dataGridScrollViewer == null)
            {
                dataGridScrollViewer = VisualHelper.GetChild<ScrollViewer>(DgSaleOrders);
            }
            return dataGridScrollViewer;
        }

        private void RioBtnToDay_OnClick(object sender, RoutedEventArgs e)
        {
            // Sets both ends of the range to the current moment. The queries format dates as
            // yyyy-MM-dd, so only the day counts. Only the single-volume options are reloaded for
            // the new range; the order list is not refreshed until a search.
            SaleOrderMainViewModel viewModel = this.DataContext as SaleOrderMainViewModel;
            viewModel.StartDateTime = DateTime.Now;
            viewModel.EndDateTime = DateTime.Now;
            RefreshSearchSingleVolumes();
        }


        private void RioBtnYesterday_OnClick(object sender, RoutedEventArgs e)
        {
            // Same as the Today button, but both ends are moved back one day from the current
            // moment.
            SaleOrderMainViewModel viewModel = this.DataContext as SaleOrderMainViewModel;
            viewModel.StartDateTime = DateTime.Now.AddDays(-1);
            viewModel.EndDateTime = DateTime.Now.AddDays(-1);
            RefreshSearchSingleVolumes();
        }

        private void RioBtnMonth_OnClick(object sender, RoutedEventArgs e)
        {
            SaleOrderMainViewModel viewModel = this.DataContext as SaleOrderMainViewModel;
            DateTime now = DateTime.Now;
            // The start is the first of the month at the current time of day, and the end is the
            // last second of the month. Example: on the 15th at 10:30, AddDays(-14) gives the 1st
            // at 10:30; taking .Date, adding one month and subtracting one second gives the
            // month's last day at 23:59:59.
            viewModel.StartDateTime = now.AddDays(1 - now.Day);
            viewModel.EndDateTime = now.AddDays(1 - DateTime.Now.Day).Date.AddMonths(1).AddSeconds(-1);
            RefreshSearchSingleVolumes();
        }

        private void RioBtnYear_OnClick(object sender, RoutedEventArgs e)
        {
            SaleOrderMainViewModel viewModel = this.DataContext as SaleOrderMainViewModel;
            DateTime now = DateTime.Now;
            // The start is midnight on January 1 of this year. The end is one second before the
            // next January 1, which is December 31 at 23:59:59.
            viewModel.StartDateTime = new DateTime(now.Year, 1, 1);
            viewModel.EndDateTime = new DateTime(now.Year, 1, 1).AddYears(1).AddSeconds(-1);
            RefreshSearchSingleVolumes();
        }


        //刷新下拉菜单
        private void RefreshDrpOrderTime()
        {
            // Toggles drpLoopBreak on and straight back off. It is called after code sets the date
            // range directly, as OnNavigatedTo and ResetSearch do.
            SaleOrderMainViewModel viewModel = this.DataContext as SaleOrderMainViewModel;
            drpLoopBreak = true;
            drpLoopBreak = false;
        }
        
        /// <summary>
        /// 接收账户选项数据，并将数据转化为列表的形式
        /// </summary>
        /// <returns></returns>
        private List<string> GetSearchAccountIdList()
        {
            // OfType keeps only AccountViewModel items and ignores anything else in SelectedItems;
            // when nothing is selected the result is an empty list, not null.
            return ChkCboAccounts.SelectedItems.OfType<AccountViewModel>().Select(a => a.Id).ToList();
        }

        /// <summary>
        /// 接收产品选项数据，并将数据转化为列表的形式
        /// </summary>
        /// <returns></returns>
        private List<string> GetSearchProductIdList()
        {
            // Product ids of the checked products, or an empty list when none are checked; this
            // list also drives RefreshProductFeature.
            return ChkCboProducts.SelectedItems.OfType<ProductViewModel>().Select(p => p.Id).ToList();
        }

        /// <summary>
        /// 接收等级选项数据，并将数据转化为列表的形式
        /// </summary>
        /// <returns></returns>
        private List<string> GetSearchProductFeatureIdList()
        {
            // Uses FeatureId, the id field of ProductFeatureViewModel, rather than an Id property.
            return ChkCboProductFeatures.SelectedItems.OfType<ProductFeatureViewModel>().Select(pf => pf.FeatureId).ToList();
        }

        /// <summary>
        /// 接收货主选项数据，并将数据转化为列表的形式
        /// </summary>
        /// <returns></returns>
        private List<string> GetSearchShipperIdList()
        {
            // Shipper ids of the checked shippers, or an empty list when none are checked.
            return ChkCboShippers.SelectedItems.OfType<ShipperViewModel>().Select(s => s.Id).ToList();
        }

        /// <summary>
        /// 接收单量选项数据，并将数据转化为列表的形式
        /// </summary>
        /// <returns></returns>
        private List<double> GetSearchSingleVolumeList()
        {
            return ChkCboSingleVolumes.SelectedItems.OfType<DataValueViewModel>().Select(s => Convert.ToDouble(s.DataValue)).ToList();
        }

        public Task<BizVo<List<ExchangeSaleOrderVo>>> RefreshData()
        {
            // Starts a fresh search. It runs two background queries with the same captured
            // filters, GetAllByPage for the first page and GetSummary for the totals, and returns
            // only the page task.
            SaleOrderMainViewModel viewModel = this.DataContext as SaleOrderMainViewModel;
            // Reset to 1 here; RefreshPageData increments the index before querying, so the first
            // scroll after a search asks for page 2.
            viewModel.PageIndex = 1;
            int pageIndex = viewModel.PageIndex;
            int pageSize = viewModel.PageSize;

            // Null dates stay null and are passed as null; only the date part is sent, so the time
            // of day set by the quick buttons is dropped.
            var sTime = viewModel.StartDateTime?.ToString("yyyy-MM-dd");
            var eTime = viewModel.EndDateTime?.ToString("yyyy-MM-dd");
            var keyword = viewModel.Keyword;

            // Turns scroll paging back on after an earlier empty page turned it off.
            canRefreshPage = true;
            // Filters are read here on the UI thread, before Task.Run, because the drop-downs and
            // the view model belong to that thread; the lambdas only use these captured lists.
            var productIdList = GetSearchProductIdList();
            var productFeatureIdList = GetSearchProductFeatureIdList();
            var shipperIdList = GetSearchShipperIdList();
            var accountIdList = GetSearchAccountIdList();
            var singleVolumeList = GetSearchSingleVolumeList();
            // The summed view applies when the feature filter is empty or selects every loaded
            // feature, and the same holds for single volumes. Example: with 3 features loaded and
            // 2 checked, displayAllRankOrSingleVolume is false, so isDisplayAll is false and rows
            // are listed per order item.
            var displayAllRankOrSingleVolume = productFeatureIdList == null || productFeatureIdList.Count == 0 || productFeatureIdList.Count == viewModel.ProductFeatures.Count;
            var displayAllSingleVolume = singleVolumeList == null || singleVolumeList.Count == 0 || singleVolumeList.Count == viewModel.SingleVolumes.Count;
            isDisplayAll = displayAllRankOrSingleVolume && displayAllSingleVolume;

            // The GBiz call blocks while it runs, so it is moved to a thread-pool thread to keep
            // the UI responsive.
            Task<BizVo<List<ExchangeSaleOrderVo>>> mainTask = Task.Run(() =>
            {
                return GBiz.ExchangeSaleOrderService.GetAllByPage(sTime, eTime, keyword, shipperIdList, productIdList, productFeatureIdList, singleVolumeList, accountIdList, pageIndex, pageSize);
            });
            // TaskScheduler.FromCurrentSynchronizationContext makes this continuation run on the
            // UI thread, where SaleOrders and the grid may be changed.
            mainTask.ContinueWith((task) =>
            {
                if (task.IsCompleted)
                {
                    BizVo<List<ExchangeSaleOrderVo>> vo = task.Result;
                    // A failed page query leaves the current rows as they are; the error message
                    // is shown by the WhenAll continuation further down, not here.
                    if (!vo.Flag)
                    {
                        return;
                    }
                    List<ExchangeSaleOrderVo> dataList = vo.Data;

                    // Page 1 replaces all rows, whereas RefreshPageData only appends.
                    viewModel.SaleOrders.Clear();
                    // Per-item mode: order-level fields are copied from the order, and the
                    // feature, volume, prices, item id and single volume come from each item. A
                    // null item Volume becomes 0.
                    if (!isDisplayAll)
                    {
                        foreach (var d in dataList)
                        {
                            foreach (var item in d.ExchangeOrderItemList)
                            {
                                // OrderTime is parsed with DateTime.Parse and reformatted as a
                                // date only; a string that does not parse throws inside this
                                // continuation.
                                SaleOrderDescViewModel m = new SaleOrderDescViewModel()
                                {
                                    Id = d.Id,
                                    Sn = d.Sn,
                                    BuyerId = d.BuyerId,
                                    BuyerName = d.BuyerName,
                                    BuyerPhone = d.BuyerPhone,
                                    ShipperId = d.ShipperId,
                                    ShipperName = d.ShipperName,
                                    AccountId = d.AccountId,
                                    AccountName = d.AccountName,
                                    ProductId = d.ProductId,
                                    ProductName = d.ProductName,
                                    Source = d.Source ?? 0,
                                    FeatureId = item.FeatureId,
                                    FeatureName = item.FeatureName,
                                    OrderItemId = item.Id,
                                    OrderTime = DateTime.Parse(d.OrderTime).ToString("yyyy-MM-dd"),
                                    Volume = item.Volume ?? 0,
                                    Price = item.Price,
                                    UnitPrice = item.UnitPrice,
                                    SingleVolume = Convert.ToString(item.SingleVolume),
                                };
                                viewModel.SaleOrders.Add(m);
                            }
                        }
                    }
                    else
                    {
                        // Summed mode: one row per order, with the values of all its items added
                        // together.
                        foreach (var d in dataList)
                        {
                            var itemList = d.ExchangeOrderItemList;
                            // Null volumes and prices count as 0. The average unit price is the
                            // total price divided by the total volume through
                            // CalcUtils.DivideRoundValue, and 0 when the volume is 0 so no
                            // division by zero happens. Example: items (volume 2, price 10) and
                            // (volume 3, price null) give volume 5, price 10 and the rounded
                            // result of 10 divided by 5.
                            var volume = itemList.Sum(x => x.Volume ?? 0);
                            var totalPrice = itemList.Sum(x => x.Price ?? 0);
                            var totalAvgPrice = volume != 0 ? CalcUtils.DivideRoundValue(totalPrice, volume) : 0;
                            // FeatureId and OrderItemId are empty, and FeatureName and
                            // SingleVolume carry a fixed label, because this row stands for the
                            // whole order rather than one item.
                            SaleOrderDescViewModel m = new SaleOrderDescViewModel()
                            {
                                Id = d.Id,
                                Sn = d.Sn,
                                BuyerId = d.BuyerId,
                                BuyerName = d.BuyerName,
                                BuyerPhone = d.BuyerPhone,
                                ShipperId = d.ShipperId,
                                ShipperName = d.ShipperName,
                                AccountId = d.AccountId,
                                AccountName = d.AccountName,
                                ProductId = d.ProductId,
                                ProductName = d.ProductName,
                                Source = d.Source ?? 0,
                                FeatureId = "",
                                FeatureName = "全部",
                                OrderItemId = "",
                                OrderTime = DateTime.Parse(d.OrderTime).ToString("yyyy-MM-dd"),
                                Volume = volume,
                                Price = totalPrice,
                                UnitPrice = totalAvgPrice,
                                SingleVolume = "全部"
                            };
                            viewModel.SaleOrders.Add(m);
                        }
                    }
                    // Moves the grid back to the top so the newly loaded first page is what the
                    // user sees.
                    GetDataGridScrollViewer().ScrollToTop();
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());

            // Runs at the same time as the page query; the totals cover every match and take no
            // page index or size.
            Task<BizVo<ExchangeSaleOrderListSummaryVo>> summaryTask = Task.Run(() =>
            {
                return GBiz.ExchangeSaleOrderService.GetSummary(sTime, eTime, keyword, shipperIdList, productIdList, productFeatureIdList, singleVolumeList, accountIdList);
            });
            summaryTask.ContinueWith((task) =>
            {
                if (task.IsCompleted)
                {
                    BizVo<ExchangeSaleOrderListSummaryVo> vo = task.Result;
                    if (!vo.Flag)
                    {
                        return;
                    }
                    var data = vo.Data;

                    // A successful result with no data is shown as a default summary object
                    // instead of failing on null.
                    data = data ?? new ExchangeSaleOrderListSummaryVo();

                    viewModel.TotalPrice = data.TotalPrice;
                    viewModel.TotalAvgPrice = data.TotalAvgPrice;
                    viewModel.TotalVolume = data.TotalVolume;
                    viewModel.TotalOrderCount = data.OrderCount;
                    viewModel.TotalTunnage = data.TotalTonnage;
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());

            // The busy indicator is tied to the page query only: WhenAll is given mainTask alone,
            // so the indicator is hidden when that query ends, whatever state the summary is in.
            BusyIndicator.Show();
            Task.WhenAll(mainTask).ContinueWith((task) =>
            {
                // Hidden first, so the indicator goes away on the error paths too.
                BusyIndicator.Hide();
                if (task.IsCompleted)
                {
                    // A page error is reported and takes precedence: in that case the summary
                    // result is never checked, so at most one message is shown.
                    BizVo<List<ExchangeSaleOrderVo>> vo = mainTask.Result;
                    if (!vo.Flag)
                    {
                        UIHelper.HandleRemoteResult(vo);
                        return;
                    }

                    // Reached only after the page query succeeded; a failed summary is reported
                    // here, while the rows already loaded stay on screen.
                    BizVo<ExchangeSaleOrderListSummaryVo> sVo = summaryTask.Result;
                    if (!sVo.Flag)
                    {
                        UIHelper.HandleRemoteResult(sVo);
                        return;
                    }
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());

            // Callers such as BtnSearch_Click chain their work on this page task, not on the
            // summary.
            return mainTask;
        }

        public void RefreshDateTimeButton()
        {
            // Clears all four quick-range buttons and then checks the one whose range matches the
            // current start and end, comparing whole days. The start is formatted with 00:00:00
            // and the end with 23:59:59, so the time of day never matters. If either date is
            // unset, or no range matches, all four stay unchecked.
            SaleOrderMainViewModel viewModel = this.DataContext as SaleOrderMainViewModel;
            RioBtnToDay.IsChecked = false;
            RioBtnMonth.IsChecked = false;
            RioBtnYear.IsChecked = false;
            RioBtnYesterday.IsChecked = false;

            if (viewModel.StartDateTime.HasValue)
            {
                if (viewModel.EndDateTime.HasValue)
                {
                    var sTime = viewModel.StartDateTime.Value.ToString("yyyy-MM-dd 00:00:00");
                    var eTime = viewModel.EndDateTime.Value.ToString("yyyy-MM-dd 23:59:59");

                    DateTime now = DateTime.Now;
                    var nowStartTime = now.ToString("yyyy-MM-dd 00:00:00");
                    var nowEndTime = now.ToString("yyyy-MM-dd 23:59:59");

                    // Today matches only when the start and the end both fall on the current day.
                    if (nowStartTime == sTime && eTime == nowEndTime)
                    {
                        RioBtnToDay.IsChecked = true;
                        return;
                    }

                    // Yesterday is one day back from now; both ends are formatted from that same
                    // shifted date.
                    var nowDate = now.AddDays(-1);
                    var yesterDayStartTime = nowDate.ToString("yyyy-MM-dd 00:00:00");
                    var yesterDayEndTime = now.AddDays(-1).ToString("yyyy-MM-dd 23:59:59");

                    if (yesterDayStartTime == sTime && eTime == yesterDayEndTime)
                    {
                        RioBtnYesterday.IsChecked = true;
                        return;
                    }

                    // The month end is built the same way as in RioBtnMonth_OnClick and then
                    // forced to 23:59:59 by the format. Example: in a 30-day month it reads day 30
                    // 23:59:59, which matches a picker end on day 30.
                    var thisMonthStartTime = now.AddDays(1 - now.Day).ToString("yyyy-MM-dd 00:00:00");
                    var thisMonthEndTime = now.AddDays(1 - DateTime.Now.Day).Date.AddMonths(1).AddSeconds(-1).ToString("yyyy-MM-dd 23:59:59");

                    if (thisMonthStartTime == sTime && eTime == thisMonthEndTime)
                    {
                        RioBtnMonth.IsChecked = true;
                        return;
                    }

                    // The year range matches only when the start is January 1 and the end is
                    // December 31 of the current year.
                    var thisYearStartTime = new DateTime(now.Year, 1, 1).ToString("yyyy-MM-dd 00:00:00");
                    var thisYearEndTime = new DateTime(now.Year, 1, 1).AddYears(1).AddSeconds(-1).ToString("yyyy-MM-dd 23:59:59");

                    if (thisYearStartTime == sTime && eTime == thisYearEndTime)
                    {
                        RioBtnYear.IsChecked = true;
                        return;
                    }
                }
            }
        }

        private void DateRangePicker_OnStartDateTimeChanged(object sender, DateRangeChangeEventArgs e)
        {
            // Skipped while drpLoopBreak is set. Otherwise the picker's new range is copied into
            // the view model and the quick buttons are synced; the order list is not reloaded.
            if (!drpLoopBreak)
            {

                SaleOrderMainViewModel viewModel = this.DataContext as SaleOrderMainViewModel;

                if (viewModel != null)
                {
                    viewModel.StartDateTime = e.NewStartDateTime;
                    viewModel.EndDateTime = e.NewEndDateTime;
                }
                RefreshDateTimeButton();
            }
        }

        private void ChkCboFeatures_OnDropDownOpened(object sender, EventArgs e)
        {
            // The feature options are fetched again each time this drop-down opens, so they follow
            // whatever products are checked at that moment.
            RefreshProductFeature();
        }

        public void RefreshProductFeature()
        {
            // Fetches the features of the checked products on a work item.
            // viewModel.ProductFeatures is replaced only when the set of ids differs, so an
            // unchanged list keeps its current selection.
            SaleOrderMainViewModel viewModel = this.DataContext as SaleOrderMainViewModel;

            // The ids are read on the UI thread before queuing; an empty list is sent when no
            // product is checked.
            var productIdList = GetSearchProductIdList();
            ChkCboProductFeatures.IsLoading = true;
            FutureUtils.QueueWorkItem(() =>
            {

                BizVo<List<ProductFeatureVo>> vo = GBiz.ProductFeatureService.GetListByProductIdList(productIdList);

                // The loading flag is cleared on the dispatcher before the result is checked, so
                // it is cleared on failure as well.
                Dispatcher.Invoke(() => ChkCboProductFeatures.IsLoading = false);


                // On failure the existing options are left as they are.
                if (!vo.Flag)
                {
                    return;
                }
                List<ProductFeatureVo> productFeatureVoList = vo.Data;
                bool dataChanged = false;
                // An empty or null result counts as a change, which clears every option.
                if (productFeatureVoList == null || productFeatureVoList.Count == 0)
                {
                    dataChanged = true;
                }

                // The comparison and the rebuild run on the UI thread because ProductFeatures is
                // the collection the drop-down is bound to.
                this.Dispatcher.Invoke(() =>
                {

                    if (!dataChanged)
                    {
                        // The sets differ when a returned feature is missing from the options.
                        // Example: options {a,b} and result {a,b,c} make c new, so the list is
                        // rebuilt.
                        foreach (ProductFeatureVo productFeatureVo in productFeatureVoList)
                        {
                            var exist = viewModel.ProductFeatures.Any(x => x.FeatureId == productFeatureVo.Id);
                            if (!exist)
                            {
                                dataChanged = true;
                                break;
                            }
                        }

                        // They also differ when an option's FeatureId matches no returned Id.
                        // Example: options {a,b,c} and result {a,b} leave c stale. A change of
                        // order alone triggers neither pass.
                        foreach (var productFeatureViewModel in viewModel.ProductFeatures)
                        {
                            var existInData = productFeatureVoList.All(x => x.Id != productFeatureViewModel.FeatureId);
                            if (existInData)
                            {
                                dataChanged = true;
                                break;
                            }
                        }
                    }
                    if (dataChanged)
                    {
                        // Rebuilt from scratch, which also drops the current selections.
                        // FixSinglePrice and RankDifferPrice are copied along with the names.
                        viewModel.ProductFeatures.Clear();
                        if (productFeatureVoList != null && productFeatureVoList.Count > 0)
                        {
                            foreach (var productFeatureVo in productFeatureVoList)
                            {
                                ProductFeatureViewModel productFeatureViewModel = new ProductFeatureViewModel();
                                productFeatureViewModel.FeatureId = productFeatureVo.Id;
                                productFeatureViewModel.FeatureName = productFeatureVo.Name;
                                // The product name is added in parentheses, so features with the
                                // same name under different products appear as separate entries.
                                productFeatureViewModel.DisplayName = productFeatureVo.Name + "(" + productFeatureVo.ProductName + ")";
                                productFeatureViewModel.FixSinglePrice = productFeatureVo.FixSinglePrice;
                                productFeatureViewModel.RankDifferPrice = productFeatureVo.RankDifferPrice;
                                viewModel.ProductFeatures.Add(productFeatureViewModel);

                            }

                        }
                    }
                });

            }, WorkItemPriority.Normal);
        }

        private void ChkCboProductFeatures_OnSelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            // A check adds a tag and an uncheck removes it. The item itself is passed as the tag
            // parameter, so TagParts_OnRemoveTags can later find it and uncheck it. Events with a
            // null item are ignored.
            if (e.Item != null)
            {
                if (e.IsSelected)
                {
                    AddSearchTags(((ProductFeatureViewModel)e.Item).FeatureName, e.Item);
                }
                else
                {
                    RemoveSearchTags(e.Item);
                }
            }
        }


        private void ChkCboShippers_OnDropDownOpened(object sender, EventArgs e)
        {
            // Loads every shipper on a work item and compares ids with a ToList snapshot of the
            // current options. The bound list is rebuilt on the dispatcher only when the two
            // differ.
            var checkComboBox = sender as CheckDropDown;
            SaleOrderMainViewModel viewModel = this.DataContext as SaleOrderMainViewModel;
            checkComboBox.IsLoading = true;
            FutureUtils.QueueWorkItem(() =>
            {
                BizVo<List<ShipperVo>> vo = GBiz.ShipperService.GetSimpleList();
                // Cleared before Flag is checked, so a failed load does not leave the drop-down
                // spinning.
                this.Dispatcher.Invoke(() => checkComboBox.IsLoading = false);
                if (!vo.Flag)
                {
                    return;
                }
                List<ShipperVo> ShipperVoList = vo.Data;
                List<ShipperViewModel> ShipperViewModels = viewModel.Shippers.ToList();

                bool dataChanged = false;
                // The lists differ when a returned id is new, when an existing option is no longer
                // returned, or when the result is empty while options exist. An empty result with
                // no options counts as no change.
                if (ShipperVoList != null && ShipperVoList.Count > 0)
                {
                    foreach (ShipperVo shipperVo in ShipperVoList)
                    {
                        var exist = ShipperViewModels.Any(x => x.Id == shipperVo.Id);
                        if (!exist)
                        {
                            dataChanged = true;
                            break;
                        }
                    }
                    foreach (ShipperViewModel delSV in ShipperViewModels)
                    {
                        var existInData = ShipperVoList.All(x => x.Id != delSV.Id);
                        if (existInData)
                        {
                            dataChanged = true;
                            break;
                        }
                    }
                }
                else if (ShipperViewModels != null && ShipperViewModels.Count > 0)
                {
                    dataChanged = true;
                }
                if (dataChanged)
                {
                    // Each old option's tag is removed before clearing, because the rebuilt list
                    // holds new objects; a tag keyed to an old object could no longer be matched
                    // to an item.
                    this.Dispatcher.BeginInvoke(new System.Action(() =>
                    {
                        foreach (ShipperViewModel model in viewModel.Shippers)
                        {
                            RemoveSearchTags(model);
                        }
                        viewModel.Shippers.Clear();
                        if (ShipperVoList != null && ShipperVoList.Count > 0)
                        {
                            foreach (ShipperVo shipperVo in ShipperVoList)
                            {
                                ShipperViewModel shipperViewModel = new ShipperViewModel();
                                shipperViewModel.Id = shipperVo.Id;
                                shipperViewModel.Name = shipperVo.Name;
                                viewModel.Shippers.Add(shipperViewModel);
                            }

                        }
                    }));
                }
            }, WorkItemPriority.Normal);

        }

        private void ChkCboShippers_OnSelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            // Same tag mirroring as for features, using the shipper's Name as the tag text.
            if (e.Item != null)
            {
                if (e.IsSelected)
                {
                    AddSearchTags(((ShipperViewModel)e.Item).Name, e.Item);
                }
                else
                {
                    RemoveSearchTags(e.Item);
                }
            }
        }

        // 单量的下拉框打开时
        private void ChkCboSingleVolumes_OnDropDownOpened(object sender, EventArgs e)
        {
            // Single volumes are merged in place rather than rebuilt: new values are appended, and
            // values no longer returned are removed together with their tags, so surviving options
            // keep their selection. The query uses the current date range.
            SaleOrderMainViewModel viewModel = this.DataContext as SaleOrderMainViewModel;

            var sTime = viewModel.StartDateTime?.ToString("yyyy-MM-dd");
            var eTime = viewModel.EndDateTime?.ToString("yyyy-MM-dd");

            // Cleared again inside the dispatcher callback, whatever the result turns out to be.
            ChkCboSingleVolumes.IsLoading = true;

            FutureUtils.QueueWorkItem(() =>
            {
                BizVo<List<double>> vo = GBiz.CommonService.GetSaleSingleVolumeList(sTime, eTime);

                this.Dispatcher.BeginInvoke(new System.Action(() =>
                {
                    ChkCboSingleVolumes.IsLoading = false;
                    if (!vo.Flag)
                    {
                        return;
                    }
                    List<double> singleVolumeList = vo.Data;
                    // An empty or null result leaves the current options unchanged.
                    if (singleVolumeList != null && singleVolumeList.Count > 0)
                    {
                        foreach (var singleVolume in singleVolumeList)
                        {
                            // Values are matched by the text Convert.ToString makes from the
                            // double.
                            bool exist = viewModel.SingleVolumes.Any(x => x.DataValue == Convert.ToString(singleVolume));
                            if (!exist)
                            {
                                DataValueViewModel dataValueViewModel = new DataValueViewModel();
                                var singleVolumeStr = Convert.ToString(singleVolume);
                                dataValueViewModel.DataValue = singleVolumeStr;
                                dataValueViewModel.DataName = singleVolumeStr;
                                viewModel.SingleVolumes.Add(dataValueViewModel);
                            }
                        }
                        foreach (var dvv in viewModel.SingleVolumes.ToList())
                        {
                            bool existInData = singleVolumeList.Any(x => x == Convert.ToDouble(dvv.DataValue));
                            if (!existInData)
                            {
                                viewModel.SingleVolumes.Remove(dvv);
                                RemoveSearchTags(dvv);
                            }
                        }
                    }
                }));
            }, WorkItemPriority.Normal);

        }

        private void ChkCboSingleVolumes_OnSelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            // Same tag mirroring, using DataName, which holds the same text as DataValue.
            if (e.Item != null)
            {
                if (e.IsSelected)
                {
                    AddSearchTags(((DataValueViewModel)e.Item).DataName, e.Item);
                }
                else
                {
                    RemoveSearchTags(e.Item);
                }
            }
        }

        private void ChkCboAccounts_OnDropDownOpened(object sender, EventArgs e)
        {
            var checkComboBox = sender as CheckDropDown;
            // Follows the shipper drop-down's flow, with accounts from AccountService.
            SaleOrderMainViewModel viewModel = this.DataContext as SaleOrderMainViewModel;
            checkComboBox.IsLoading = true;
            FutureUtils.QueueWorkItem(() =>
            {
                BizVo<List<AccountVo>> vo = GBiz.AccountService.GetSimpleList();
                this.Dispatcher.Invoke(() => checkComboBox.IsLoading = false);
                if (!vo.Flag)
                {
                    return;
                }
                List<AccountVo> accountVoList = vo.Data;
                // A snapshot taken on the worker thread, used only for the id comparison.
                List<AccountViewModel> accountViewModels = viewModel.Accounts.ToList();

                bool dataChanged = false;
                if (accountVoList != null && accountVoList.Count > 0)
                {
                    foreach (AccountVo accountVo in accountVoList)
                    {
                        var exist = accountViewModels.Any(x => x.Id == accountVo.Id);
                        if (!exist)
                        {
                            dataChanged = true;
                            break;
                        }
                    }
                    foreach (AccountViewModel delAV in accountViewModels)
                    {
                        var existInData = accountVoList.All(x => x.Id != delAV.Id);
                        if (existInData)
                        {
                            dataChanged = true;
                            break;
                        }
                    }
                }
                else if (accountViewModels != null && accountViewModels.Count > 0)
                {
                    dataChanged = true;
                }
                if (dataChanged)
                {
                    // Old tags are removed first, because the account objects are replaced by new
                    // instances.
                    this.Dispatcher.BeginInvoke(new System.Action(() =>
                    {
                        foreach (AccountViewModel model in viewModel.Accounts)
                        {
                            RemoveSearchTags(model);
                        }
                        viewModel.Accounts.Clear();
                        if (accountVoList != null && accountVoList.Count > 0)
                        {
                            foreach (AccountVo accountVo in accountVoList)
                            {
                                AccountViewModel accountViewModel = new AccountViewModel();
                                accountViewModel.Id = accountVo.Id;
                                accountViewModel.Name = accountVo.Name;
                                viewModel.Accounts.Add(accountViewModel);
                            }

                        }
                    }));
                }
            }, WorkItemPriority.Normal);

        }

        private void ChkCboAccounts_OnSelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            // Same tag mirroring, using the account's Name as the tag text.
            if (e.Item != null)
            {
                if (e.IsSelected)
                {
                    AddSearchTags(((AccountViewModel)e.Item).Name, e.Item);
                }
                else
                {
                    RemoveSearchTags(e.Item);
                }
            }
        }

        private void ChkCboProducts_OnDropDownOpened(object sender, EventArgs e)
        {
            var checkComboBox = sender as CheckDropDown;
            // Follows the shipper drop-down's flow for products. The rebuilt products carry only
            // an id and a name, with no ProductFeatures, unlike those built by
            // RefreshSearchProducts.
            SaleOrderMainViewModel viewModel = this.DataContext as SaleOrderMainViewModel;
            checkComboBox.IsLoading = true;
            FutureUtils.QueueWorkItem(() =>
            {
                BizVo<List<ProductVo>> vo = GBiz.ProductService.GetSimpleList();
                this.Dispatcher.Invoke(() => checkComboBox.IsLoading = false);
                if (!vo.Flag)
                {
                    return;
                }
                List<ProductVo> productVoList = vo.Data;
                List<ProductViewModel> productViewModels = viewModel.Products.ToList();

                bool dataChanged = false;
                if (productVoList != null && productVoList.Count > 0)
                {
                    foreach (ProductVo productVo in productVoList)
                    {
                        var exist = productViewModels.Any(x => x.Id == productVo.Id);
                        if (!exist)
                        {
                            dataChanged = true;
                            break;
                        }
                    }
                    foreach (ProductViewModel productViewModel in productViewModels)
                    {
                        var existInData = productVoList.All(x => x.Id != productViewModel.Id);
                        if (existInData)
                        {
                            dataChanged = true;
                            break;
                        }
                    }
                }
                else if (productViewModels != null && productViewModels.Count > 0)
                {
                    dataChanged = true;
                }
                if (dataChanged)
                {
                    // Old product tags are removed before the options are replaced by new objects.
                    this.Dispatcher.BeginInvoke(new System.Action(() =>
                    {
                        foreach (ProductViewModel model in viewModel.Products)
                        {
                            RemoveSearchTags(model);
                        }
                        viewModel.Products.Clear();
                        if (productVoList != null && productVoList.Count > 0)
                        {
                            foreach (ProductVo productVo in productVoList)
                            {
                                ProductViewModel productViewModel = new ProductViewModel();
                                productViewModel.Id = productVo.Id;
                                productViewModel.Name = productVo.Name;
                                viewModel.Products.Add(productViewModel);
                            }

                        }
                    }));
                }
            }, WorkItemPriority.Normal);

        }

        private void ChkCboProducts_OnSelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            // Mirrors the change into the tags, then reloads the feature options, because they
            // depend on the checked product ids. The reload runs even when the item is null.
            if (e.Item != null)
            {
                if (e.IsSelected)
                {
                    AddSearchTags(((ProductViewModel)e.Item).Name, e.Item);
                }
                else
                {
                    RemoveSearchTags(e.Item);
                }
            }
            RefreshProductFeature();

        }

        private void TagParts_OnRemoveTags(List<TagDataViewModel> tagDataViewModels)
        {
            // Each removed tag's Parameter is the item it was added with, and the item's type
            // picks the drop-down to uncheck it from. Parameters of any other type are ignored.
            foreach (var tagDataViewModel in tagDataViewModels)
            {
                if (tagDataViewModel.Parameter is ProductViewModel)
                {
                    ChkCboProducts.SelectedItems.Remove(tagDataViewModel.Parameter);
                }
                else if (tagDataViewModel.Parameter is ProductFeatureViewModel)
                {
                    ChkCboProductFeatures.SelectedItems.Remove(tagDataViewModel.Parameter);
                }
                else if (tagDataViewModel.Parameter is ShipperViewModel)
                {
                    ChkCboShippers.SelectedItems.Remove(tagDataViewModel.Parameter);
                }
                else if (tagDataViewModel.Parameter is AccountViewModel)
                {
                    ChkCboAccounts.SelectedItems.Remove(tagDataViewModel.Parameter);
                }
                else if(tagDataViewModel.Parameter is DataValueViewModel)
                {
                    ChkCboSingleVolumes.SelectedItems.Remove(tagDataViewModel.Parameter);
                }
            }
        }

        public void AddSearchTags(string tagName, object mv)
        {
            // The item object serves as the tag's key, so RemoveSearchTags has to be given the
            // same instance that was added.
            TagParts.AddTagByParameter(tagName, mv);
        }

        public void RemoveSearchTags(object mv)
        {
            TagParts.RemoveTagByParameter(mv);
        }

        private void SaleOrderMainPage_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Registers the F1 hot key each time the page raises Loaded.
            UIHotKey.RegisterF1();
        }

        public void OnFragmentNavigation(FragmentNavigationEventArgs e)
        {
        }

        public void OnNavigatedFrom(NavigationEventArgs e)
        {
        }

        public void OnSelfNavigated(NavigationEventArgs e)
        {
        }

        public void OnNavigatedTo(NavigationEventArgs e)
        {
            // The first-time setup runs only once while the static flag is false: it loads the
            // product options, sets the range to today, checks the Today button and loads the
            // first page. The shipper, account and single-volume options are not loaded here; they
            // fill in when their drop-downs open.
            if (!FirstRendered)
            {
                FirstRendered = true;
                RefreshSearchProducts();
                SaleOrderMainViewModel viewModel = this.DataContext as SaleOrderMainViewModel;
                viewModel.StartDateTime = DateTime.Now;
                viewModel.EndDateTime = DateTime.Now;
                RioBtnToDay.IsChecked = true;
                RefreshDrpOrderTime();
                RefreshData();
            }
        }

        public void OnNavigatingFrom(NavigatingCancelEventArgs e)
        {
        }

        public void RefreshSearchProducts()
        {
            // Replaces the product options with the full list, each product carrying its features
            // with their sequence and display name. On failure the existing options stay.
            SaleOrderMainViewModel viewModel = this.DataContext as SaleOrderMainViewModel;

            FutureUtils.QueueWorkItem(() =>
            {
                BizVo<List<ProductVo>> vo = GBiz.ProductService.GetSimpleList();
                if (!vo.Flag)
                {
                    return;
                }
                List<ProductVo> productVoList = vo.Data;
                this.Dispatcher.Invoke(() =>
                {
                    viewModel.Products.Clear();
                    if (productVoList != null && productVoList.Count > 0)
                    {
                        foreach (ProductVo productVo in productVoList)
                        {
                            ProductViewModel productViewModel = new ProductViewModel();
                            productViewModel.Id = productVo.Id;
                            productViewModel.Name = productVo.Name;
                            // productVo.ProductFeatures is iterated without a null check, so the
                            // service must return a list for every product.
                            foreach (ProductFeatureVo productFeatureVo in productVo.ProductFeatures)
                            {
                                ProductFeatureViewModel productFeatureViewModel = new ProductFeatureViewModel();
                                productFeatureViewModel.FeatureId = productFeatureVo.Id;
                                productFeatureViewModel.FeatureName = productFeatureVo.Name;
                                productFeatureViewModel.Sequence = productFeatureVo.Sequence;
                                productFeatureViewModel.DisplayName = productFeatureVo.Name + "(" + productViewModel.Name + ")";
                                productViewModel.ProductFeatures.Add(productFeatureViewModel);
                            }
                            viewModel.Products.Add(productViewModel);
                        }
                    }
                });
            }, WorkItemPriority.Normal);
        }

        public Task<List<ProductFeatureVo>> RefreshSearchProductFeatures()
        {
            // Replaces ProductFeatures with every feature the service knows about. GetSimpleList
            // returns a plain list rather than a BizVo, so there is no Flag to check, and a null
            // result simply leaves the options empty.
            SaleOrderMainViewModel viewModel = this.DataContext as SaleOrderMainViewModel;

            Task<List<ProductFeatureVo>> task = Task.Run(() =>
            {
                return GBiz.ProductFeatureService.GetSimpleList();
            });
            task.ContinueWith((t) =>
            {
                // Runs on the UI thread through the scheduler passed below; IsCompleted is checked
                // before Result is read.
                if (t.IsCompleted)
                {
                    List<ProductFeatureVo> productFeatureVoList = t.Result;
                    viewModel.ProductFeatures.Clear();
                    if (productFeatureVoList != null && productFeatureVoList.Count > 0)
                    {
                        foreach (ProductFeatureVo productFeatureVo in productFeatureVoList)
                        {
                            ProductFeatureViewModel productFeatureViewModel = new ProductFeatureViewModel();
                            productFeatureViewModel.FeatureId = productFeatureVo.Id;
                            productFeatureViewModel.FeatureName = productFeatureVo.Name;
                            productFeatureViewModel.DisplayName = productFeatureVo.Name + "(" + productFeatureVo.ProductName + ")";
                            viewModel.ProductFeatures.Add(productFeatureViewModel);
                        }
                    }
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
            return task;
        }

        public Task<BizVo<List<AccountVo>>> RefreshSearchAccounts()
        {
            // Replaces the account options on the UI thread. A failed result leaves the existing
            // options untouched, and the task is returned so callers can wait for the load.
            SaleOrderMainViewModel viewModel = this.DataContext as SaleOrderMainViewModel;
            Task<BizVo<List<AccountVo>>> task = Task.Run(() =>
            {
                return GBiz.AccountService.GetSimpleList();
            });
            task.ContinueWith((t) =>
            {
                if (t.IsCompleted)
                {
                    BizVo<List<AccountVo>> vo = t.Result;
                    if (!vo.Flag)
                    {
                        return;
                    }
                    List<AccountVo> accountVoList = vo.Data;
                    viewModel.Accounts.Clear();
                    if (accountVoList != null && accountVoList.Count > 0)
                    {
                        foreach (AccountVo accountVo in accountVoList)
                        {
                            AccountViewModel accountViewModel = new AccountViewModel();
                            accountViewModel.Id = accountVo.Id;
                            accountViewModel.Name = accountVo.Name;
                            viewModel.Accounts.Add(accountViewModel);
                        }
                    }
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
            return task;
        }

        public Task<BizVo<List<ShipperVo>>> RefreshSearchShippers()
        {
            // Replaces the shipper options on the UI thread, using the same steps as
            // RefreshSearchAccounts.
            SaleOrderMainViewModel viewModel = this.DataContext as SaleOrderMainViewModel;
            Task<BizVo<List<ShipperVo>>> task = Task.Run(() =>
            {
                return GBiz.ShipperService.GetSimpleList();
            });
            task.ContinueWith((t) =>
            {
                if (t.IsCompleted)
                {
                    BizVo<List<ShipperVo>> vo = t.Result;
                    if (!vo.Flag)
                    {
                        return;
                    }
                    List<ShipperVo> ShipperVoList = vo.Data;
                    viewModel.Shippers.Clear();
                    if (ShipperVoList != null && ShipperVoList.Count > 0)
                    {
                        foreach (ShipperVo shipperVo in ShipperVoList)
                        {
                            ShipperViewModel shipperViewModel = new ShipperViewModel();
                            shipperViewModel.Id = shipperVo.Id;
                            shipperViewModel.Name = shipperVo.Name;
                            viewModel.Shippers.Add(shipperViewModel);
                        }
                    }
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
            return task;
        }

        public Task<BizVo<List<double>>> RefreshSearchSingleVolumes()
        {
            // Clears and rebuilds the single-volume options for the current date range. It is
            // called by the quick date buttons and by ResetSearch. Old option objects, and any
            // selection on them, go away with the rebuild.
            SaleOrderMainViewModel viewModel = this.DataContext as SaleOrderMainViewModel;
            var sTime = viewModel.StartDateTime?.ToString("yyyy-MM-dd");
            var eTime = viewModel.EndDateTime?.ToString("yyyy-MM-dd");
            Task<BizVo<List<double>>> task = Task.Run(() =>
            {
                return GBiz.CommonService.GetSaleSingleVolumeList(sTime, eTime);
            });
            task.ContinueWith((t) =>
            {
                if (t.IsCompleted)
                {
                    BizVo<List<double>> vo = t.Result;
                    if (!vo.Flag)
                    {
                        return;
                    }
                    List<double> singleVolumeList = vo.Data;
                    // Cleared only after a successful result; a failure keeps the previous
                    // options.
                    viewModel.SingleVolumes.Clear();
                    if (singleVolumeList != null && singleVolumeList.Count > 0)
                    {
                        foreach (var singleVolume in singleVolumeList)
                        {
                            // Each double is cast to decimal before formatting, so the text
                            // follows decimal's rules: 2.5 becomes 2.5 and 3.0 becomes 3. A double
                            // outside decimal's range makes the cast throw OverflowException.
                            decimal singleVolumeStr = (decimal)singleVolume;
                            DataValueViewModel dataValueViewModel = new DataValueViewModel();
                            var volumeStr = Convert.ToString(singleVolumeStr);
                            dataValueViewModel.DataValue = volumeStr;
                            dataValueViewModel.DataName = volumeStr;
                            viewModel.SingleVolumes.Add(dataValueViewModel);
                        }
                    }
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
            return task;
        }

        public void ShowEditDetailDialog(string orderId)
        {
            // The edit dialog is built once with this page, then loaded with the order before it
            // is shown.
            if (saleOrderDetailEditDialog == null)
            {
                saleOrderDetailEditDialog = new SaleOrderDetailEditDialog(this);
            }
            saleOrderDetailEditDialog.PrepareEditSaleOrder(orderId);
            DialogHost.Show(saleOrderDetailEditDialog);
        }

        public void ShowInfoDialog(string orderId)
        {
            // Reuses a single info dialog; LoadOrder is called before Show, so the dialog opens
            // with the chosen order loaded.
            if (saleOrderInfoDialog == null)
            {
                saleOrderInfoDialog = new SaleOrderInfoDialog(this);
            }
            saleOrderInfoDialog.LoadOrder(orderId);
            DialogHost.Show(saleOrderInfoDialog);
        }

        public void ShowDeleteDialog(string orderId, string orderItemId, Action<string, string, bool> postDeleteAction = null)
        {
            // The callback is assigned on every call, so passing null also clears one left over
            // from an earlier call. A null orderItemId is passed when the whole order is the
            // target.
            if (saleOrderDeleteDialog == null)
            {
                saleOrderDeleteDialog = new SaleOrderDeleteDialog(this);
            }
            saleOrderDeleteDialog.OnPostDeleteAction = postDeleteAction;
            saleOrderDeleteDialog.LoadOrder(orderId, orderItemId);
            DialogHost.Show(saleOrderDeleteDialog);
        }

        //点击 添加订单的按钮
        private void BtnCreateSaleOrder_Click(object sender, RoutedEventArgs e)
        {
            // Delegates to AddOrder, which does the permission and order-power checks.
            AddOrder();
        }

        /// <summary>
        /// 添加订单
        /// </summary>
        public void AddOrder()
        {
            //权限检查
            if (!UI.CheckPerms("purchaserSale:sale:add"))
            {
                return;
            }

            // Shown while CheckOrderPower runs on a work item; it is hidden on the dispatcher
            // before the result is examined, so it disappears on both paths.
            BusyIndicator.Show();

            FutureUtils.QueueWorkItem(() =>
            {
                BizVo vo = GBiz.CommonService.CheckOrderPower();

                this.Dispatcher.Invoke((() => BusyIndicator.Hide()));
                if (!vo.Flag)
                {
                    this.Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(vo));
                    // Result code 20303 also opens the main form's ShowOpenMember, after the error
                    // has been shown.
                    if (vo.Code == 20303)
                    {
                        this.Dispatcher.Invoke(() => UI.MainForm.ShowOpenMember());
                    }
                    return;
                }

                // The dialog is created and shown on the UI thread only once the check has passed;
                // PrepareAddSaleOrder runs before Show each time.
                this.Dispatcher.Invoke(() =>
                {
                    if (saleOrderDetailAddDialog == null)
                    {
                        saleOrderDetailAddDialog = new SaleOrderDetailAddDialog(this);
                    }
                    saleOrderDetailAddDialog.PrepareAddSaleOrder();
                    DialogHost.Show(saleOrderDetailAddDialog);
                });
            }, WorkItemPriority.Normal);
        }





        private void BtnSearch_Click(object sender, RoutedEventArgs e)
        {
            // RefreshData starts only while searching is false, and the flag is set back to false
            // when the returned page task finishes.
            if (!searching)
            {
                RefreshData().ContinueWith((task) =>
                {
                    searching = false;
                }, TaskScheduler.FromCurrentSynchronizationContext());
            }
        }

        private void BtnInfo_Click(object sender, RoutedEventArgs e)
        {
            // Row buttons take their order from the row's DataContext, which is the
            // SaleOrderDescViewModel of that row.
            Button sourceButton = sender as Button;
            SaleOrderDescViewModel mv = sourceButton.DataContext as SaleOrderDescViewModel;
            ShowInfoDialog(mv.Id);
        }

        private void BtnEdit_Click(object sender, RoutedEventArgs e)
        {
            // Same permission and CheckOrderPower sequence as AddOrder; after that it opens the
            // edit dialog for the row's order id.
            if (!UI.CheckPerms("purchaserSale:sale:update"))
            {
                return;
            }

            // The row is read on the UI thread before queuing, because the work item must not
            // touch the button.
            Button sourceButton = sender as Button;
            SaleOrderDescViewModel sourceMV = sourceButton.DataContext as SaleOrderDescViewModel;
            BusyIndicator.Show();
            FutureUtils.QueueWorkItem(() =>
            {
                BizVo vo = GBiz.CommonService.CheckOrderPower();

                this.Dispatcher.Invoke((() => BusyIndicator.Hide()));
                if (!vo.Flag)
                {
                    this.Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(vo));
                    if (vo.Code == 20303)
                    {
                        this.Dispatcher.Invoke(() => UI.MainForm.ShowOpenMember());
                    }
                    return;
                }
                this.Dispatcher.Invoke(() => { ShowEditDetailDialog(sourceMV.Id); });
            }, WorkItemPriority.Normal);
        }

        private void BtnDelete_Click(object sender, RoutedEventArgs e)
        {
            // Requires the delete permission before anything else is done.
            if (!UI.CheckPerms("purchaserSale:sale:delete"))
            {
                return;
            }

            Button sourceButton = sender as Button;
            SaleOrderDescViewModel mv = sourceButton.DataContext as SaleOrderDescViewModel;

            // In per-item mode the row is a single order item, so the confirm dialog gets both the
            // order id and the item id. In summed mode the row stands for the whole order, and
            // ShowDeleteDialog gets no item id and no callback.
            if (!isDisplayAll)
            {
                if (saleOrderConfirmDeleteDataDialog == null)
                {
                    saleOrderConfirmDeleteDataDialog = new SaleOrderConfirmDeleteDataDialog(this);
                }
                saleOrderConfirmDeleteDataDialog.LoadOrder(mv.Id, mv.OrderItemId);
                DialogHost.Show(saleOrderConfirmDeleteDataDialog);
            }
            else
            {
                ShowDeleteDialog(mv.Id, null, null);
            }
        }

        private void BtnReset_OnClick(object sender, RoutedEventArgs e)
        {
            ResetSearch();
        }

        public void ResetSearch()
        {
            // Restores today's range and an empty keyword and clears all five drop-down
            // selections. It then reloads the single-volume options for today; the order list
            // itself is not reloaded here.
            SaleOrderMainViewModel viewModel = this.DataContext as SaleOrderMainViewModel;
            viewModel.Keyword = null;
            viewModel.StartDateTime = DateTime.Now;
            viewModel.EndDateTime = DateTime.Now;
            RioBtnToDay.IsChecked = true;

            ChkCboProducts.SelectedItems.Clear();
            ChkCboShippers.SelectedItems.Clear();
            ChkCboAccounts.SelectedItems.Clear();
            ChkCboProductFeatures.SelectedItems.Clear();
            ChkCboSingleVolumes.SelectedItems.Clear();
            RefreshDrpOrderTime();
            RefreshSearchSingleVolumes();
        }

        // 导出
        private void BtnExport_OnClick(object sender, RoutedEventArgs e)
        {
            //权限检查
            if (!UI.CheckPerms("purchaserSale:sale:export"))
            {
                return;
            }

            // Asks for a target .xlsx path. The default name is a fixed prefix followed by a
            // yyyyMMddHHmmss timestamp, so exports started in different seconds get different
            // names.
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Filter = "files(*.xlsx)|*.xlsx";
            saveFileDialog.FileName = "禾悦出售单" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".xlsx";
            if (saveFileDialog.ShowDialog() == true)
            {
                // Filters are read on the UI thread in the same way as in RefreshData. No page
                // index or size is passed to the export.
                var viewModel = this.DataContext as SaleOrderMainViewModel;

                var sTime = viewModel.StartDateTime?.ToString("yyyy-MM-dd");
                var eTime = viewModel.EndDateTime?.ToString("yyyy-MM-dd");
                var keyword = viewModel.Keyword;
                var saveFileName = saveFileDialog.FileName;
                var productIdList = GetSearchProductIdList();
                var productFeatureIdList = GetSearchProductFeatureIdList();
                var shipperIdList = GetSearchShipperIdList();
                var accountIdList = GetSearchAccountIdList();
                var singleVolumeList = GetSearchSingleVolumeList();
                // Stored so BtnExcelDownloaded_OnClick can later show the saved file in Explorer.
                viewModel.SaveFilePath = saveFileName;
                // The work item handle is kept so CancelExcelDownloading can cancel the export
                // while it runs.
                _downloadExcelWir = FutureUtils.QueueWorkItem(() =>
                {
                    BizVo vo = GBiz.ExchangeSaleOrderService.ExportLocal(sTime, eTime, keyword, shipperIdList, productIdList, productFeatureIdList, singleVolumeList, accountIdList, saveFileName, (downloadSize, downloadMaxSize, step) =>
                    {
                        // Each progress report is marshalled to the UI thread. Step 1 sets both
                        // sizes and swaps the export button for the progress panel; every other
                        // step only moves the current size.
                        this.Dispatcher.Invoke(() =>
                        {
                            if (step == 1)
                            {
                                viewModel.ExcelDownLoadSize = downloadSize;
                                viewModel.ExcelDownLoadMaxSize = downloadMaxSize;
                                BtnExportExcel.Visibility = Visibility.Hidden;
                                GrdExcelDownload.Visibility = Visibility.Visible;
                                GridExcelDownLoading.Visibility = Visibility.Visible;
                                BtnExcelDownloaded.Visibility = Visibility.Hidden;
                            }
                            else
                            {
                                viewModel.ExcelDownLoadSize = downloadSize;
                            }
                        });
                    });

                    // On failure the progress is zeroed, the export button comes back, the
                    // progress panel is hidden and the error is reported.
                    if (!vo.Flag)
                    {
                        this.Dispatcher.Invoke(() =>
                        {
                            viewModel.ExcelDownLoadSize = 0;
                            viewModel.ExcelDownLoadMaxSize = 0;
                            BtnExportExcel.Visibility = Visibility.Visible;
                            GrdExcelDownload.Visibility = Visibility.Hidden;
                            GridExcelDownLoading.Visibility = Visibility.Hidden;
                            BtnExcelDownloaded.Visibility = Visibility.Visible;
                            UIHelper.HandleRemoteResult(vo);
                        });
                    }
                    else
                    {
                        // On success the panel stays visible with the loading part hidden and the
                        // downloaded button shown, until the user clicks that button.
                        this.Dispatcher.Invoke(() =>
                        {
                            Growl.Success("导出成功");

                            BtnExportExcel.Visibility = Visibility.Hidden;
                            GrdExcelDownload.Visibility = Visibility.Visible;
                            GridExcelDownLoading.Visibility = Visibility.Hidden;
                            BtnExcelDownloaded.Visibility = Visibility.Visible;
                        });
                    }
                }, WorkItemPriority.Normal);
            }
        }

        private void DataGrid_OnScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // Only vertical changes are considered. A page load is requested when the offset lands
            // exactly on ScrollableHeight, which means the grid is scrolled to the bottom, and
            // only while canRefreshPage allows it.
            ScrollViewer scrollViewer = e.OriginalSource as ScrollViewer;
            if (e.VerticalChange != 0)
            {
                //垂直滚动位置
                double offset = e.VerticalOffset;
                //大值为垂直滚动范围
                double large = scrollViewer.ScrollableHeight;
                if (offset == large)
                {
                    //滚到底
                    if (canRefreshPage)
                    {
                        RefreshPageData();
                    }
                }
            }
        }

        private void RefreshPageData()
        {
            // Appends the next page. PageIndex is incremented before the query, so right after
            // RefreshData the first scroll asks for page 2. The filters and isDisplayAll are
            // recomputed from the current selections.
            SaleOrderMainViewModel viewModel = this.DataContext as SaleOrderMainViewModel;

            viewModel.PageIndex += 1;
            int pageIndex = viewModel.PageIndex;
            int pageSize = viewModel.PageSize;

            var sTime = viewModel.StartDateTime?.ToString("yyyy-MM-dd");
            var eTime = viewModel.EndDateTime?.ToString("yyyy-MM-dd");
            var keyword = viewModel.Keyword;

            var productIdList = GetSearchProductIdList();
            var productFeatureIdList = GetSearchProductFeatureIdList();
            var shipperIdList = GetSearchShipperIdList();
            var accountIdList = GetSearchAccountIdList();
            var singleVolumeList = GetSearchSingleVolumeList();

            var displayAllRankOrSingleVolume = productFeatureIdList == null || productFeatureIdList.Count == 0 || productFeatureIdList.Count == viewModel.ProductFeatures.Count;
            var displayAllSingleVolume = singleVolumeList == null || singleVolumeList.Count == 0 || singleVolumeList.Count == viewModel.SingleVolumes.Count;
            isDisplayAll = displayAllRankOrSingleVolume && displayAllSingleVolume;

            Task.Run(() =>
            {
                return GBiz.ExchangeSaleOrderService.GetAllByPage(sTime, eTime, keyword, shipperIdList, productIdList, productFeatureIdList, singleVolumeList, accountIdList, pageIndex, pageSize);

            }).ContinueWith((task) =>
            {
                if (task.IsCompleted)
                {
                    BizVo<List<ExchangeSaleOrderVo>> vo = task.Result;
                    // Unlike RefreshData, a failure here is reported directly by this
                    // continuation.
                    if (!vo.Flag)
                    {
                        UIHelper.HandleRemoteResult(vo);
                        return;
                    }
                    List<ExchangeSaleOrderVo> dataList = vo.Data;
                    // Rows are built by the same per-item and summed rules as in RefreshData, but
                    // they are added after the existing rows instead of replacing them.
                    if (!isDisplayAll)
                    {
                        foreach (var d in dataList)
                        {
                            foreach (var item in d.ExchangeOrderItemList)
                            {
                                SaleOrderDescViewModel m = new SaleOrderDescViewModel()
                                {
                                    Id = d.Id,
                                    Sn = d.Sn,
                                    BuyerId = d.BuyerId,
                                    BuyerName = d.BuyerName,
                                    BuyerPhone = d.BuyerPhone,
                                    ShipperId = d.ShipperId,
                                    ShipperName = d.ShipperName,
                                    AccountId = d.AccountId,
                                    AccountName = d.AccountName,
                                    ProductId = d.ProductId,
                                    ProductName = d.ProductName,
                                    Source = d.Source ?? 0,
                                    FeatureId = item.FeatureId,
                                    FeatureName = item.FeatureName,
                                    OrderItemId = item.Id,
                                    OrderTime = DateTime.Parse(d.OrderTime).ToString("yyyy-MM-dd"),
                                    Volume = item.Volume ?? 0,
                                    Price = item.Price,
                                    UnitPrice = item.UnitPrice,
                                    SingleVolume = Convert.ToString(item.SingleVolume),
                                };
                                viewModel.SaleOrders.Add(m);
                            }
                        }
                    }
                    else
                    {
                        foreach (var d in dataList)
                        {
                            var itemList = d.ExchangeOrderItemList;
                            var volume = itemList.Sum(x => x.Volume ?? 0);
                            var totalPrice = itemList.Sum(x => x.Price ?? 0);
                            var totalAvgPrice = volume != 0 ? CalcUtils.DivideRoundValue(totalPrice, volume) : 0;
                            SaleOrderDescViewModel m = new SaleOrderDescViewModel()
                            {
                                Id = d.Id,
                                Sn = d.Sn,
                                BuyerId = d.BuyerId,
                                BuyerName = d.BuyerName,
                                BuyerPhone = d.BuyerPhone,
                                ShipperId = d.ShipperId,
                                ShipperName = d.ShipperName,
                                AccountId = d.AccountId,
                                AccountName = d.AccountName,
                                ProductId = d.ProductId,
                                ProductName = d.ProductName,
                                Source = d.Source ?? 0,
                                FeatureId = "",
                                FeatureName = "全部",
                                OrderItemId = "",
                                OrderTime = DateTime.Parse(d.OrderTime).ToString("yyyy-MM-dd"),
                                Volume = volume,
                                Price = totalPrice,
                                UnitPrice = totalAvgPrice,
                                SingleVolume = "全部"
                            };
                            viewModel.SaleOrders.Add(m);
                        }
                    }

                    // An empty page turns paging off until the next RefreshData. PageIndex keeps
                    // its incremented value.
                    if (dataList == null || dataList.Count == 0)
                    {
                        canRefreshPage = false;
                    }
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        private void BtnExcelDownloaded_OnClick(object sender, RoutedEventArgs e)
        {
            // Puts the export controls back into their idle state first. It then starts Explorer
            // with /select so the saved file is shown highlighted in its folder; the path is
            // quoted so spaces survive.
            SaleOrderMainViewModel viewModel = this.DataContext as SaleOrderMainViewModel;
            viewModel.ExcelDownLoadSize = 0;
            viewModel.ExcelDownLoadMaxSize = 0;
            BtnExportExcel.Visibility = Visibility.Visible;
            GrdExcelDownload.Visibility = Visibility.Hidden;
            GridExcelDownLoading.Visibility = Visibility.Hidden;
            BtnExcelDownloaded.Visibility = Visibility.Visible;
            try
            {
                Process openFile = new Process();
                openFile.StartInfo.FileName = "explorer";
                openFile.StartInfo.Arguments = "/select, \"" + viewModel.SaveFilePath + "\"";
                openFile.Start();
            }
            catch (Exception exception)
            {
                // If Explorer cannot be started, an error toast shows the exception message.
                Growl.Error("打不开目标文件夹。原因:" + exception.Message);
            }
        }

        /// <summary>
        /// Handle of the running export work item; it stays null until the first export starts.
        /// </summary>
        IWorkItemResult _downloadExcelWir;
        private void BtnDownloadCancel_OnClick(object sender, RoutedEventArgs e)
        {
            // Only shows the confirmation dialog, created once with this page; clicking this
            // button does not cancel the export by itself.
            if (_saleExportExcelCancelConfirmDialog == null)
            {
                _saleExportExcelCancelConfirmDialog = new SaleExportExcelCancelConfirmDialog(this);
            }
            DialogHost.Show(_saleExportExcelCancelConfirmDialog);
        }

        public void CancelExcelDownloading()
        {
            // Cancels the work item only while it is neither completed nor already canceled. The
            // progress and the buttons are then reset to idle whether or not a cancel took place.
            if (_downloadExcelWir != null && !_downloadExcelWir.IsCompleted && !_downloadExcelWir.IsCanceled)
            {
                _downloadExcelWir.Cancel();
            }
            SaleOrderMainViewModel viewModel = this.DataContext as SaleOrderMainViewModel;
            viewModel.ExcelDownLoadSize = 0;
            viewModel.ExcelDownLoadMaxSize = 0;
            BtnExportExcel.Visibility = Visibility.Visible;
            GrdExcelDownload.Visibility = Visibility.Hidden;
            GridExcelDownLoading.Visibility = Visibility.Hidden;
            BtnExcelDownloaded.Visibility = Visibility.Visible;
        }
    }
}
