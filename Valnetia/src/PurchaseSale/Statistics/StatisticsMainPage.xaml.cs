/*
 * Shows purchase (collect) and sale figures per product feature for one product and a date range,
 * and prints either table on a small-format printer. Filter options (products, features, shippers,
 * per-piece volumes) come from GBiz services on FutureUtils work items. They are pushed into
 * StatisticsMainViewModel through the Dispatcher, because bound collections and controls belong to
 * the UI thread. Checked feature, shipper and volume items are mirrored as TagParts tags keyed by
 * the view model object itself, so removing a tag unchecks the item and unchecking an item removes
 * its tag. RefreshData captures the filters, fetches both tables in one call, rebuilds them and
 * stores the product id, which the first navigation reads back to preselect a product. The print
 * handlers lay out whatever rows the view model holds at that moment, so they reflect the last
 * completed query.
 */
using SeldaTro.Model.Lite;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using Valnetia.Framework.Stamp;
using Valnetia.Pages.PurchaseSale.Remain;
using Attach = Valnetia.Skin.Windows.Attach;
using Valnetia.Skin.Windows.Controls;
using Valnetia.SDK.Future;
using Valnetia.Support;
using Valnetia.ViewModels;
using Valnetia.ViewModels.Common;
using Valnetia.ViewModels.PurchaseSale;
using Valnetia.ViewModels.PurchaseSale.Remain;
using Valnetia.ViewModels.PurchaseSale.Statistics;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SeldaTro.Utils;
using SeldaTro.Model.Vo.MyApp;
using System.Drawing.Drawing2D;
using System.Threading.Tasks;

namespace Valnetia.Pages.PurchaseSale.Statistics
{
    /// <summary>
    /// StatisticsMainPage.xaml 的交互逻辑
    /// </summary>
    public partial class StatisticsMainPage : Border, IPage
    {
        #region Field...

        /// <summary>
        /// Static, so it is shared by every instance of this page. The first-load work in
        /// OnNavigatedTo therefore runs once per process, not once per page object.
        /// </summary>
        public static bool FirstRendered = false;
        /// <summary>
        /// While true, DateRangePicker_OnStartDateTimeChanged ignores picker changes. That handler
        /// is the only reader in this class.
        /// </summary>
        private bool drpLoopBreak;
        /// <summary>
        /// Static lock object. The second check-and-set of _searching in RefreshData is serialised
        /// across all page instances, although _searching itself belongs to each instance.
        /// </summary>
        private static readonly object _lockSearch = new object();
        /// <summary>
        /// True from the moment RefreshData queues a query until its worker has the remote result.
        /// While it is true, further RefreshData calls are dropped rather than queued.
        /// StatisticsMainPage_OnLoaded forces it back to false.
        /// </summary>
        private bool _searching = false;

        #endregion

        #region constructor...
        public StatisticsMainPage()
        {
            this.InitializeComponent();
        }

        #endregion

        #region IPage implement...
        /// <summary>
        /// Of the navigation callbacks, only OnNavigatedTo has a body; the others are empty.
        /// </summary>
        public void OnFragmentNavigation(FragmentNavigationEventArgs e)
        {

        }

        public void OnNavigatedFrom(NavigationEventArgs e)
        {

        }

        public void OnSelfNavigated(NavigationEventArgs e)
        {
        }

        /// <summary>
        /// On the first navigation only, it sets today's range and ticks the Today button. It then
        /// queues two independent work items, one for company details and one for products. Only
        /// the product item ends by calling RefreshData, so the first statistics query runs after a
        /// product id may have been chosen. The company details can arrive before or after that
        /// query.
        /// </summary>
        public void OnNavigatedTo(NavigationEventArgs e)
        {
            if (!FirstRendered)
            {
                FirstRendered = true;
                // Cast without a null check: DataContext must already be a StatisticsMainViewModel
                // when the page is first navigated to.
                var vm = this.DataContext as StatisticsMainViewModel;

                vm.StartDateTime = DateTime.Now;
                vm.EndDateTime = DateTime.Now;
                // Setting IsChecked from code does not raise the button's Click event, so
                // RioBtnToDay_OnClick and its volume reload do not run here.
                RioBtnToDay.IsChecked = true;//默认选中当天

                // 加载公司信息
                FutureUtils.QueueWorkItem(() =>
                {
                    // LocalSession is read on the worker thread. Only the assignments into the
                    // view model are marshalled back with Dispatcher.Invoke.
                    AuthUserLite authUser = LocalSession.AuthUser;
                    this.Dispatcher.Invoke(() =>
                    {
                        // A null, empty or whitespace company name becomes string.Empty. Contact
                        // name and phone are copied as they are.
                        vm.CompanyName = string.IsNullOrWhiteSpace(authUser.CompanyName) ? string.Empty : authUser.CompanyName;
                        vm.ContactName = authUser.CompanyContact;
                        vm.ContactPhone = authUser.CompanyContactPhone;
                    });
                }, WorkItemPriority.Normal);

                // 加载商品
                FutureUtils.QueueWorkItem(() =>
                {
                    // Same simple product list that ChkCboProducts_OnDropDownOpened fetches later.
                    // Here the list is always rebuilt rather than compared with the current one.
                    BizVo<List<ProductVo>> listRemoteVo = GBiz.ProductService.GetSimpleList();
                    // When the call fails, the result goes to UIHelper.HandleRemoteResult on the
                    // UI thread and the work item stops. RefreshData is then not called, so the
                    // tables stay as they were until the user searches.
                    if (!listRemoteVo.Flag)
                    {
                        this.Dispatcher.Invoke(() =>
                        {
                            return UIHelper.HandleRemoteResult(listRemoteVo);
                        });
                        return;
                    }
                    var voList = listRemoteVo.Data;
                    // Reads the product id stored by the last successful RefreshData. The lookup
                    // runs on this worker thread, before the switch to the UI thread.
                    string lastProductId = GBiz.DataConfigService.GetDataConfigValue("UsedStatisticsProduct");
                    this.Dispatcher.Invoke(() =>
                    {
                        // The product collection is rebuilt on the UI thread; RefreshData runs at
                        // the end of this same Invoke whether or not any product was returned.
                        vm.ProductList.Clear();
                        if (voList != null && voList.Count > 0)
                        {
                            foreach (var v in voList)
                            {
                                var pv = new ProductViewModel();
                                pv.Id = v.Id;
                                pv.Name = v.Name;
                                vm.ProductList.Add(pv);
                            }
                            // Preselection order is the stored id if it appears in the new list,
                            // otherwise the first product. For example, a stored id that is not in
                            // the returned list falls back to the list's first entry.
                            var lpv = null as ProductViewModel;
                            if (!string.IsNullOrWhiteSpace(lastProductId))
                            {
                                lpv = vm.ProductList.FirstOrDefault(p => p.Id == lastProductId);
                            }
                            if (lpv == null)
                            {
                                lpv = vm.ProductList.FirstOrDefault();
                            }
                            // With an empty or null product list none of this runs and
                            // SearchProductId keeps whatever value it had. The RefreshData call
                            // that follows still queries with that value.
                            if (lpv != null)
                            {
                                vm.SearchProductId = lpv.Id;
                            }
                        }

                        // 数据加载完成后，加载统计数据
                        RefreshData();
                    });
                }, WorkItemPriority.Normal);
            }
        }

        public void OnNavigatingFrom(NavigatingCancelEventArgs e)
        {

        }
        #endregion

        #region UI event processor...
        /// <summary>
        /// 时间区间选择变更事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DateRangePicker_OnStartDateTimeChanged(object sender, DateRangeChangeEventArgs e)
        {
            // While drpLoopBreak is false, the picker's new start and end are copied into the view
            // model and the quick-range buttons are re-evaluated. For example, choosing today on
            // both ends ticks Today again.
            if (!this.drpLoopBreak)
            {
                var vm = this.DataContext as StatisticsMainViewModel;
                // The only handler here that tolerates a DataContext of another type; the others
                // cast and use the view model directly.
                if (vm != null)
                {
                    vm.StartDateTime = e.NewStartDateTime;
                    vm.EndDateTime = e.NewEndDateTime;
                }
                // Unlike the quick-range buttons, this path does not reload the per-piece volume
                // options and does not run a query.
                RefreshDateTimeButton();
            }
        }
        /// <summary>
        /// 标签删除事件
        /// </summary>
        /// <param name="tagDataViewModels"></param>
        private void TagParts_OnRemoveTags(List<TagDataViewModel> tagDataViewModels)
        {
            // Each tag carries the view model it was created for, and its runtime type decides
            // which combo box loses the item. Parameters of any other type are ignored.
            foreach (var tagData in tagDataViewModels)
            {
                if (tagData.Parameter is ProductFeatureViewModel)
                {
                    this.ChkCboProductFeatures.SelectedItems.Remove(tagData.Parameter);
                }
                else if (tagData.Parameter is ShipperViewModel)
                {
                    this.ChkCboShippers.SelectedItems.Remove(tagData.Parameter);
                }
                else if (tagData.Parameter is DataValueViewModel)
                {
                    this.ChkCboSingleVolumes.SelectedItems.Remove(tagData.Parameter);
                }
            }
 
        }
        /// <summary>
        /// 根据时间区间刷新时间按钮
        /// </summary>
        public void RefreshDateTimeButton()
        {
            // Clears all four quick-range buttons, then ticks at most one whose range matches the
            // view model's range by calendar day. The checks run as today, yesterday, month, year,
            // and the first match returns.
            StatisticsMainViewModel vm = this.DataContext as StatisticsMainViewModel;

            RioBtnToDay.IsChecked = false;
            RioBtnMonth.IsChecked = false;
            RioBtnYear.IsChecked = false;
            RioBtnYesterday.IsChecked = false;
            // If either end is null, or no preset matches (for example a custom three-day span),
            // all four buttons stay unchecked.
            if (vm.StartDateTime.HasValue)
            {
                if (vm.EndDateTime.HasValue)
                {
                    // The time part of each pattern is fixed characters rather than hour or minute
                    // specifiers, so every string built this way varies only by date. Two values
                    // on the same day compare equal whatever their clock time.
                    string sDateTime = vm.StartDateTime.Value.ToString("yyyy-MM-dd 00:00:00");
                    string eDateTime = vm.EndDateTime.Value.ToString("yyyy-MM-dd 23:59:59");
                    DateTime now = DateTime.Now;
                    string todayStart = now.ToString("yyyy-MM-dd 00:00:00");
                    string todayEnd = now.ToString("yyyy-MM-dd 23:59:59"); ;
                    if (todayStart == sDateTime && eDateTime == todayEnd)
                    {
                        RioBtnToDay.IsChecked = true;
                        return;
                    }

                    // Yesterday is matched only when both ends fall on the previous calendar day.
                    DateTime yesterday = now.AddDays(-1);
                    string yesterdayStart = yesterday.ToString("yyyy-MM-dd 00:00:00");
                    string yesterdayEnd = yesterday.ToString("yyyy-MM-dd 23:59:59");
                    if (yesterdayStart == sDateTime && eDateTime == yesterdayEnd)
                    {
                        RioBtnYesterday.IsChecked = true;
                        return;
                    }


                    // Day 1 of the current month is AddDays(1 - Day); on day 15 this is
                    // AddDays(-14). The end is that day's midnight plus one month minus one
                    // second, which is the last day of the month at 23:59:59. These are the same
                    // bounds RioBtnMonth_OnClick stores.
                    var monthStart = now.AddDays(1 - now.Day).ToString("yyyy-MM-dd 00:00:00");
                    var monthEnd = now.AddDays(1 - DateTime.Now.Day).Date.AddMonths(1).AddSeconds(-1).ToString("yyyy-MM-dd 23:59:59");
                    if (monthStart == sDateTime && eDateTime == monthEnd)
                    {
                        RioBtnMonth.IsChecked = true;
                        return;
                    }

                    // January 1 of this year and one second before the next January 1: the same
                    // bounds RioBtnYear_OnClick stores.
                    DateTime yearStart = new DateTime(now.Year, 1, 1);
                    var yearStartStr = yearStart.ToString("yyyy-MM-dd 00:00:00");
                    DateTime yearEnd = new DateTime(now.Year, 1, 1).AddYears(1).AddSeconds(-1);
                    var yearEndStr = yearEnd.ToString("yyyy-MM-dd 23:59:59");
                    if (yearStartStr == sDateTime && eDateTime == yearEndStr)
                    {
                        RioBtnYear.IsChecked = true;
                        return;
                    }
                }
            }




        }
        /// <summary>
        /// 查询当天销售情况
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RioBtnToDay_OnClick(object sender, RoutedEventArgs e)
        {
            // Both ends are set to the current moment. Only the date part is used later, because
            // queries format the range as yyyy-MM-dd. The click only changes the range and reloads
            // volume options; statistics reload when the search button is pressed.
            StatisticsMainViewModel vm = this.DataContext as StatisticsMainViewModel;
            vm.StartDateTime = DateTime.Now;
            vm.EndDateTime = DateTime.Now;
            RefreshSearchSingleVolumes();
        }
        /// <summary>
        /// 查询昨日销售情况
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RioBtnYesterday_OnClick(object sender, RoutedEventArgs e)
        {
            // AddDays(-1) on both ends gives exactly the previous calendar day once formatted.
            StatisticsMainViewModel vm = this.DataContext as StatisticsMainViewModel;
            vm.StartDateTime = DateTime.Now.AddDays(-1);
            vm.EndDateTime = DateTime.Now.AddDays(-1);
            RefreshSearchSingleVolumes();
        }
        /// <summary>
        /// 查询当月的销售情况
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RioBtnMonth_OnClick(object sender, RoutedEventArgs e)
        {
            StatisticsMainViewModel vm = this.DataContext as StatisticsMainViewModel;
            DateTime now = DateTime.Now;
            // The start keeps the current time of day but moves to day 1. For example, on day 15
            // of a 30-day month the range becomes day 1 through day 30 at 23:59:59.
            vm.StartDateTime = now.AddDays(1 - now.Day);
            vm.EndDateTime = now.AddDays(1 - DateTime.Now.Day).Date.AddMonths(1).AddSeconds(-1);
            RefreshSearchSingleVolumes();
        }
        /// <summary>
        /// 查询今年的销售情况
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RioBtnYear_OnClick(object sender, RoutedEventArgs e)
        {
            StatisticsMainViewModel vm = this.DataContext as StatisticsMainViewModel;
            DateTime now = DateTime.Now;
            // Whole current year: midnight on January 1 to 23:59:59 on December 31.
            vm.StartDateTime = new DateTime(now.Year, 1, 1);
            vm.EndDateTime = new DateTime(now.Year, 1, 1).AddYears(1).AddSeconds(-1);
            RefreshSearchSingleVolumes();
        }

        #endregion

        #region Ajax search

        /// <summary>
        /// 异步刷新页面数据
        /// </summary>
        public void RefreshData()
        {
            // The unlocked test skips the lock while a query is already running. The second test
            // under _lockSearch ensures that only one caller sets _searching and queues work. A
            // call made while a query is in flight is dropped, not deferred.
            if (!_searching)
            {
                lock (_lockSearch)
                {
                    if (!_searching)
                    {
                        _searching = true;
                        StatisticsMainViewModel vm = this.DataContext as StatisticsMainViewModel;
                        // Filters are captured here on the calling thread, which has to be the UI
                        // thread because the Get...List helpers read combo box selections. The
                        // worker then uses only these copies. A null start or end is passed to the
                        // service as null.
                        string sTime = vm.StartDateTime?.ToString("yyyy-MM-dd");
                        string eTime = vm.EndDateTime?.ToString("yyyy-MM-dd");
                        var productId = vm.SearchProductId;
                        var productFeatureIdList = GetSearchProductFeatureIdList();
                        var shipperIdList = GetSearchShipperIdList();
                        var singleVolumeList = GetSearchSingleVolumeList();

                        // The busy indicator is shown before queuing. It is hidden once the
                        // service returns, on success and failure alike.
                        BusyIndicator.Show();
                        FutureUtils.QueueWorkItem(() =>
                        {
                            var statisticsOrderVoList = GBiz.ExchangeStatisticsService.GetAllBy(sTime, eTime, productId, 
                                                                                                shipperIdList,
                                                                                                productFeatureIdList,
                                                                                                singleVolumeList);
                            this.Dispatcher.Invoke(() =>
                            {
                                BusyIndicator.Hide();
                            });
                            // _searching is cleared as soon as the remote call returns, before the
                            // tables are rebuilt. A new RefreshData may therefore start while
                            // these dispatcher updates are still pending.
                            _searching = false;
                            // On failure it returns before the tables or the stored product id are
                            // touched, so the previous figures remain visible.
                            if (!statisticsOrderVoList.Flag)
                            {
                                this.Dispatcher.Invoke(() =>
                                {
                                    return UIHelper.HandleRemoteResult(statisticsOrderVoList);
                                });
                                return;
                            }
                            // CollectFeatureList feeds CollectStatisticsInfos and SaleFeatureList
                            // feeds SaleStatisticsInfos. Each table is cleared, rebuilt and
                            // summarised in its own Dispatcher.Invoke.
                            var pickOrderVo = statisticsOrderVoList.Data;
                            var collectList = pickOrderVo.CollectFeatureList;
                            var saleList = pickOrderVo.SaleFeatureList;
                            this.Dispatcher.Invoke(() =>
                            {
                                // 收购统计列表
                                vm.CollectStatisticsInfos.Clear();
                                // Collect rows copy eight feature fields. Unlike sale rows, they
                                // carry no product id or name.
                                foreach (var s in collectList)
                                {
                                    var si = new StatisticsInfoViewModel();
                                    si.FeatureId = s.FeatureId;
                                    si.FeatureName = s.FeatureName;
                                    si.Volume = s.Volume;
                                    si.Price = s.Price;
                                    si.AvgPrice = s.AvgPrice;
                                    si.RemnantVolume = s.RemnantVolume;
                                    si.Tonnage = s.Tonnage;
                                    si.Amount = s.Amount;
                                    vm.CollectStatisticsInfos.Add(si);
                                }
                                // Called once, after every collect row has been added.
                                vm.RefreshCollectSummary();
                            });

                            this.Dispatcher.Invoke(() =>
                            {
                                vm.SaleStatisticsInfos.Clear();
                                // A null or empty sale list leaves the sale table empty, and
                                // RefreshSaleSummary still runs.
                                if (saleList != null && saleList.Count > 0)
                                {
                                    foreach (var s in saleList)
                                    {
                                        var si = new StatisticsInfoViewModel();
                                        si.FeatureId = s.FeatureId;
                                        si.FeatureName = s.FeatureName;
                                        si.ProductId = s.ProductId;
                                        si.ProductName = s.ProductName;
                                        si.Volume = s.Volume;
                                        si.Price = s.Price;
                                        si.AvgPrice = s.AvgPrice;
                                        si.RemnantVolume = s.RemnantVolume;
                                        si.Tonnage = s.Tonnage;
                                        si.Amount = s.Amount;
                                        vm.SaleStatisticsInfos.Add(si);
                                    }
                                }
                                vm.RefreshSaleSummary();
                            });

                            // Stores the queried product id only after a successful query.
                            // OnNavigatedTo reads this key on first navigation to preselect the
                            // product.
                            GBiz.DataConfigService.SetDataConfig("UsedStatisticsProduct", productId);
                        }, WorkItemPriority.Normal);
                    }
                }

            }

        }

        /// <summary>
        /// Replaces vm.ProductFeatures with the features of one product, setting only FeatureId and
        /// FeatureName. Both product selection handlers call it. RefreshProductFeature fills the
        /// same collection with more fields, so whichever update reaches the UI thread last decides
        /// what the list holds.
        /// </summary>
        public void RefreshSearchProductFeatures(ProductViewModel productViewModel)
        {
            var vm = this.DataContext as StatisticsMainViewModel;
            FutureUtils.QueueWorkItem(() =>
            {
                BizVo<List<ProductFeatureVo>> listRemoteVo = GBiz.ProductFeatureService.GetSimpleListByProductId(productViewModel.Id);
                // On failure the result is reported through UIHelper on the UI thread and the
                // current feature list is left as it is.
                if (!listRemoteVo.Flag)
                {
                    this.Dispatcher.Invoke(() =>
                    {
                        return UIHelper.HandleRemoteResult(listRemoteVo);
                    });
                    return;
                }
                var voList = listRemoteVo.Data;
                this.Dispatcher.Invoke(() =>
                {
                    vm.ProductFeatures.Clear();
                    if (voList != null && voList.Count > 0)
                    {
                        foreach (var v in voList)
                        {
                            var pfv = new ProductFeatureViewModel();
                            pfv.FeatureId = v.Id;
                            pfv.FeatureName = v.Name;
                            vm.ProductFeatures.Add(pfv);
                        }
                    }
                });
            }, WorkItemPriority.Normal);
        }
        /// <summary>
        /// Reloads the per-piece volume options for the current date range after a quick-range
        /// button. A failed call returns silently and keeps the old options. On success the
        /// collection is cleared and rebuilt in full.
        /// </summary>
        public void RefreshSearchSingleVolumes()
        {
            var vm = this.DataContext as StatisticsMainViewModel;
            // The range is formatted on the UI thread before queuing, so the worker never reads
            // the view model.
            string sTime = vm.StartDateTime?.ToString("yyyy-MM-dd");
            string eTime = vm.EndDateTime?.ToString("yyyy-MM-dd");
            FutureUtils.QueueWorkItem(() =>
            {
                BizVo<List<Double>> listRemoteVo = GBiz.CommonService.GetSingleVolumeList(sTime, eTime);
                if (!listRemoteVo.Flag)
                {
                    return;
                }
                var singleVolumeList = listRemoteVo.Data;
                this.Dispatcher.Invoke(() =>
                {
                    vm.SingleVolumes.Clear();
                    if (singleVolumeList != null && singleVolumeList.Count > 0)
                    {
                        foreach (var singleVolume in singleVolumeList)
                        {
                            // Each double passes through decimal before becoming text: 25.0
                            // becomes "25" and 2.5 becomes "2.5", using the current culture's
                            // separator. The same text serves as value and display name, and
                            // GetSearchSingleVolumeList parses DataValue back to double.
                            var dv = Convert.ToDecimal(singleVolume);
                            var dvv = new DataValueViewModel();
                            var value = Convert.ToString(dv);
                            dvv.DataValue = value;
                            dvv.DataName = value;
                            vm.SingleVolumes.Add(dvv);
                        }
                    }
                });
            }, WorkItemPriority.Normal);
        }

        /// <summary>
        /// 添加到标签集
        /// </summary>
        /// <param name="tagName"></param>
        /// <param name="mv"></param>
        public void AddSearchTags(string tagName, object mv)
        {
            // The view model object itself is stored as the tag's parameter. RemoveSearchTags must
            // be given that same object to find the tag.
            this.TagParts.AddTagByParameter(tagName, mv);
        }
        /// <summary>
        /// 从标签集中移除
        /// </summary>
        /// <param name="mv"></param>
        public void RemoveSearchTags(object mv)
        {
            this.TagParts.RemoveTagByParameter(mv);
        }

        private void ChkCboProductFeatures_OnDropDownOpened(object sender, EventArgs e)
        {
            // Each opening of the feature drop-down queries features again for the product
            // selected in ChkCboProducts.
            RefreshProductFeature();
        }

        /// <summary>
        /// Fetches features for the selected product and replaces vm.ProductFeatures only if the
        /// set of feature ids changed. An unchanged list keeps its objects, and with them the
        /// user's checked items. IsLoading is turned off as soon as the call returns; a failed call
        /// leaves the list untouched.
        /// </summary>
        public void RefreshProductFeature()
        {
            var vm = this.DataContext as StatisticsMainViewModel;
            var productIdList = GetSearchProductIdList();
            ChkCboProductFeatures.IsLoading = true;
            FutureUtils.QueueWorkItem(() =>
            {
                BizVo<List<ProductFeatureVo>> listRemoteVo = GBiz.ProductFeatureService.GetListByProductIdList(productIdList);
                this.Dispatcher.Invoke(() => ChkCboProductFeatures.IsLoading = false);
                if (!listRemoteVo.Flag)
                {
                    return;
                }
                var productFeatureVoList = listRemoteVo.Data;
                var dataChanged = false;
                // A null or empty result counts as a change, and the block below then clears the
                // list.
                if (productFeatureVoList == null || productFeatureVoList.Count == 0)
                {
                    dataChanged = true;
                }
                this.Dispatcher.Invoke(() =>
                {
                    // The two scans set dataChanged when any returned id is absent from the list,
                    // or any listed id is absent from the result. For a list {A,B} and a result
                    // {A,C}, C sets the flag in the first scan and the second scan stops at B.
                    if (!dataChanged)
                    {
                        foreach (var productFeatureVo in productFeatureVoList)
                        {
                            if (!vm.ProductFeatures.Any(x => x.FeatureId == productFeatureVo.Id))
                            {
                                if (dataChanged)
                                {
                                    break;
                                }
                                dataChanged = true;
                            }
                        }
                        foreach (var productFeatureViewModel in vm.ProductFeatures)
                        {
                            if (productFeatureVoList.All(x => x.Id != productFeatureViewModel.FeatureId))
                            {
                                if (dataChanged)
                                {
                                    break;
                                }
                                dataChanged = true;
                            }
                        }
                    }
                    if (dataChanged)
                    {
                        // On a change the list is rebuilt with DisplayName as Name(ProductName)
                        // plus the two price fields. The check-box items that were checked are new
                        // objects afterwards.
                        vm.ProductFeatures.Clear();
                        if (productFeatureVoList != null && productFeatureVoList.Count > 0)
                        {
                            foreach (var v in productFeatureVoList)
                            {
                                var pfv = new ProductFeatureViewModel();
                                pfv.FeatureId = v.Id;
                                pfv.FeatureName = v.Name;
                                pfv.DisplayName = v.Name + "(" + v.ProductName + ")";
                                pfv.FixSinglePrice = v.FixSinglePrice;
                                pfv.RankDifferPrice = v.RankDifferPrice;
                                vm.ProductFeatures.Add(pfv);
                            }
                        }
                    }
                });
            }, WorkItemPriority.Normal);
        }
        /// <summary>
        /// Returns zero or one id: the single SelectedItem of ChkCboProducts if it is a
        /// ProductViewModel, otherwise an empty list, which is sent to the service as is.
        /// </summary>
        private List<String> GetSearchProductIdList()
        {
            List<string> productIdList = new List<string>();
            if(this.ChkCboProducts.SelectedItem != null)
            {
                var pv = this.ChkCboProducts.SelectedItem as ProductViewModel;
                if(pv != null)
                {
                    productIdList.Add(pv.Id);
                }
            }
            return productIdList;
        }
        /// <summary>
        /// Keeps tags in step with the check boxes: checking adds a tag labelled with FeatureName
        /// and unchecking removes it. The cast assumes every item is a ProductFeatureViewModel.
        /// </summary>
        private void ChkCboProductFeatures_OnSelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            if (e.Item != null)
            {
                if (e.IsSelected)
                {
                    AddSearchTags((e.Item as ProductFeatureViewModel).FeatureName, e.Item);
                }
                else
                {
                    RemoveSearchTags(e.Item);
                }
            }
        }
        /// <summary>
        /// 加载收购商列表
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ChkCboShippers_OnDropDownOpened(object sender, EventArgs e)
        {
            // The sender is cast to CheckDropDown, and its IsLoading flag stays on until
            // GBiz.ShipperService.GetSimpleList returns.
            CheckDropDown checkComboBox = sender as CheckDropDown;
            StatisticsMainViewModel vm = this.DataContext as StatisticsMainViewModel;
            checkComboBox.IsLoading = true;
            FutureUtils.QueueWorkItem(() =>
            {
                BizVo<List<ShipperVo>> listRemoteVo = GBiz.ShipperService.GetSimpleList();
                this.Dispatcher.Invoke(() => checkComboBox.IsLoading = false);
                if (!listRemoteVo.Flag)
                {
                    return;
                }
                var voList = listRemoteVo.Data;
                // 避免正在加载时清空用户的数据
                var oldShipperViewModels = vm.Shippers.ToList();
                // needUpdate becomes true when a returned id is missing locally, a local id is
                // missing from the result, or the result is empty while the list is not. Equal id
                // sets leave the collection and its checked items alone.
                var needUpdate = false;
                if (voList != null && voList.Count > 0)
                {
                    foreach (var newSV in voList)
                    {
                        if (!oldShipperViewModels.Any(x => x.Id == newSV.Id))
                        {
                            needUpdate = true;
                            break;
                        }
                    }
                    foreach (var delSV in oldShipperViewModels)
                    {
                        if (voList.All(x => x.Id != delSV.Id))
                        {
                            needUpdate = true;
                            break;
                        }
                    }
                }
                else if (oldShipperViewModels != null && oldShipperViewModels.Count > 0)
                {
                    needUpdate = true;
                }
                if (needUpdate)
                {
                    // Before clearing, each old shipper's tag is removed, because tags reference
                    // the view model objects that are about to be dropped. BeginInvoke queues the
                    // rebuild without blocking the worker.
                    this.Dispatcher.BeginInvoke(new System.Action(() =>
                    {
                        foreach (var s in vm.Shippers)
                        {
                            RemoveSearchTags(s);
                        }
                        vm.Shippers.Clear();
                        if (voList != null && voList.Count > 0)
                        {
                            foreach (var v in voList)
                            {
                                var sv = new ShipperViewModel();
                                sv.Id = v.Id;
                                sv.Name = v.Name;
                                vm.Shippers.Add(sv);
                            }
                        }
                    }));
                }
            }, WorkItemPriority.Normal);
        }
        /// <summary>
        /// Tag upkeep for shippers. The tag is labelled with the shipper's Name and keyed by the
        /// ShipperViewModel.
        /// </summary>
        private void ChkCboShippers_OnSelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            if (e.Item != null)
            {
                if (e.IsSelected)
                {
                    AddSearchTags((e.Item as ShipperViewModel).Name, e.Item);
                }
                else
                {
                    RemoveSearchTags(e.Item);
                }
            }
        }

        /// <summary>
        /// Merges rather than replaces. Values for the current range that are not yet listed are
        /// appended, and listed values missing from the result are removed along with their tags,
        /// so surviving entries keep their check state. A failed call or an empty result changes
        /// nothing.
        /// </summary>
        private void ChkCboSingleVolumes_OnDropDownOpened(object sender, EventArgs e)
        {
            StatisticsMainViewModel vm = this.DataContext as StatisticsMainViewModel;
            string sTime = vm.StartDateTime?.ToString("yyyy-MM-dd");
            string eTime = vm.EndDateTime?.ToString("yyyy-MM-dd");
            ChkCboSingleVolumes.IsLoading = true;
            FutureUtils.QueueWorkItem(() =>
            {
                BizVo<List<Double>> listRemoteVo = GBiz.CommonService.GetSingleVolumeList(sTime, eTime);
                this.Dispatcher.BeginInvoke(new System.Action(() =>
                {
                    ChkCboSingleVolumes.IsLoading = false;
                    if (!listRemoteVo.Flag)
                    {
                        return;
                    }
                    var singleVolumeList = listRemoteVo.Data;

                    if (singleVolumeList != null && singleVolumeList.Count > 0)
                    {
                        // 判断原始的数据中是否存在新增的数据
                        foreach (var singleVolume in singleVolumeList)
                        {
                            // Matching is by text, comparing Convert.ToString of the double with
                            // DataValue; for example 2.5 matches "2.5".
                            if (!vm.SingleVolumes.Any(x => x.DataValue == Convert.ToString(singleVolume)))
                            {
                                var dvv = new DataValueViewModel();
                                var value = Convert.ToString(singleVolume);
                                dvv.DataValue = value;
                                dvv.DataName = value;
                                vm.SingleVolumes.Add(dvv);
                            }
                        }

                        // 删除在现有数据中 不存在 的数据
                        foreach (var dvv in vm.SingleVolumes.ToList())
                        {
                            // Removal compares numbers by parsing DataValue back to double. The
                            // loop walks a ToList copy so that items can be removed from
                            // vm.SingleVolumes during iteration.
                            if (!singleVolumeList.Any(x => x == Convert.ToDouble(dvv.DataValue)))
                            {
                                vm.SingleVolumes.Remove(dvv);
                                RemoveSearchTags(dvv);
                            }
                        }
                    }
                }));
            }, WorkItemPriority.Normal);
        }
        /// <summary>
        /// Besides tag upkeep, every volume check change runs RefreshProductFeature again, even
        /// when e.Item is null.
        /// </summary>
        private void ChkCboSingleVolumes_OnSelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            if (e.Item != null)
            {
                if (e.IsSelected)
                {
                    AddSearchTags((e.Item as DataValueViewModel).DataName, e.Item);
                }
                else
                {
                    RemoveSearchTags(e.Item);
                }
            }
            RefreshProductFeature();
        }

        /// <summary>
        /// The loading state goes through the attached DropDownAttach.IsLoading property. The
        /// compare-then-rebuild rule is the same as for shippers, but here the comparison runs on
        /// the UI thread inside Dispatcher.Invoke.
        /// </summary>
        private void ChkCboProducts_OnDropDownOpened(object sender, EventArgs e)
        {
            StatisticsMainViewModel vm = this.DataContext as StatisticsMainViewModel;
            this.ChkCboProducts.SetValue(Attach.DropDownAttach.IsLoadingProperty, true);
            FutureUtils.QueueWorkItem(() =>
            {
                BizVo<List<ProductVo>> listRemoteVo = GBiz.ProductService.GetSimpleList();
                this.Dispatcher.Invoke(() => this.ChkCboProducts.SetValue(Attach.DropDownAttach.IsLoadingProperty, false));
                if (!listRemoteVo.Flag)
                {
                    return;
                }
                var voList = listRemoteVo.Data;
                this.Dispatcher.Invoke(() =>
                {
                    // 避免正在加载时清空用户的数据
                    var oldProducts = vm.ProductList.ToList();
                    var needUpdate = false;
                    if (voList != null && voList.Count > 0)
                    {
                        foreach (var v in voList)
                        {
                            if (!oldProducts.Any(x => x.Id == v.Id))
                            {
                                needUpdate = true;
                                break;
                            }
                        }
                        foreach (var pv in oldProducts)
                        {
                            if (voList.All(x => x.Id != pv.Id))
                            {
                                needUpdate = true;
                                break;
                            }
                        }
                    }
                    else if (oldProducts != null && oldProducts.Count > 0)
                    {
                        needUpdate = true;
                    }
                    // Old products' tags are removed before the collection is cleared, so no tag
                    // keeps a reference to a discarded ProductViewModel.
                    if (needUpdate)
                    {
                        foreach (var p in vm.ProductList)
                        {
                            RemoveSearchTags(p);
                        }

                        vm.ProductList.Clear();
                        if (voList != null && voList.Count > 0)
                        {
                            foreach (var v in voList)
                            {
                                var pv = new ProductViewModel();
                                pv.Id = v.Id;
                                pv.Name = v.Name;
                                vm.ProductList.Add(pv);
                            }
                        }
                    }
                });
            }, WorkItemPriority.Normal);
        }
        #endregion

        //页面跳转进来默认加载的事件
        private void StatisticsMainPage_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Runs each time the page is loaded. It clears _searching so that a query left pending
            // earlier does not block new searches. It then zeroes the figures in every existing
            // row and in the first summary row of both tables, leaving names and ids. Rows are
            // kept until the next RefreshData rebuilds them.
            StatisticsMainViewModel vm = this.DataContext as StatisticsMainViewModel;
            _searching = false;
            foreach (var si in vm.CollectStatisticsInfos)
            {
                si.Amount = 0;
                si.Price = (Decimal)0;
                si.Volume = 0;
                si.RemnantVolume = 0;
                si.Tonnage = 0;
                si.AvgPrice = (Decimal)0;

            }
            // Only the first entry of each summary collection is reset. FirstOrDefault gives null
            // for an empty collection, hence the check.
            var scsi = vm.SumCollectStatisticsInfos.FirstOrDefault();
            if (scsi != null)
            {
                scsi.Amount = 0;
                scsi.AvgPrice = (Decimal)0;
                scsi.Price = (Decimal)0;
                scsi.Volume = 0;
                scsi.RemnantVolume = 0;
                scsi.Tonnage = 0;

            }
            foreach (var si in vm.SaleStatisticsInfos)
            {
                si.Amount = 0;
                si.Price = (Decimal)0;
                si.Volume = 0;
                si.RemnantVolume = 0;
                si.Tonnage = 0;
                si.AvgPrice = (Decimal)0;
            }
            var ssi = vm.SumSaleStatisticsInfos.FirstOrDefault();
            if (ssi != null)
            {
                ssi.Amount = 0;
                ssi.AvgPrice = (Decimal)0;
                ssi.Price = (Decimal)0;
                ssi.Volume = 0;
                ssi.RemnantVolume = 0;
                ssi.Tonnage = 0;

            }
        }
        private List<string> GetSearchProductFeatureIdList()
        {
            // These selection helpers read combo box SelectedItems and so must run on the UI
            // thread. OfType skips any entry of another type.
            return this.ChkCboProductFeatures.SelectedItems.OfType<ProductFeatureViewModel>().Select(pf => pf.FeatureId).ToList();
        }
        private List<string> GetSearchShipperIdList()
        {
            return this.ChkCboShippers.SelectedItems.OfType<ShipperViewModel>().Select(s => s.Id).ToList();
        }
        /// <summary>
        /// Names rather than ids, used by the print handlers for the shipper header.
        /// </summary>
        private List<string> GetSearchShipperNameList()
        {
            return this.ChkCboShippers.SelectedItems.OfType<ShipperViewModel>().Select(s => s.Name).ToList();
        }
        private List<double> GetSearchSingleVolumeList()
        {
            return this.ChkCboSingleVolumes.SelectedItems.OfType<DataValueViewModel>().Select(s => Convert.ToDouble(s.DataValue)).ToList();
        }

        /// <summary>
        /// A product id is required: without one an error toast is shown and no query runs. The
        /// other filters may be empty.
        /// </summary>
        private void BtnSearch_Click(object sender, RoutedEventArgs e)
        {
            var vm = this.DataContext as StatisticsMainViewModel;
            if (string.IsNullOrWhiteSpace(vm.SearchProductId))
            {
                Growl.Error("请选择一个商品");
                return;
            }
            RefreshData();
        }
        private void DataGrid_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Sends the wheel to the outer ScrollViewer. One notch with Delta 120 moves the offset
            // by 120 / 3 = 40 units, toward the top for positive Delta.
            this.ScrollViewer.ScrollToVerticalOffset(ScrollViewer.VerticalOffset - e.Delta / 3);
        }

        /// <summary>
        /// Restores today's range and ticks Today, then clears shipper, feature and volume
        /// selections. The product, the tables and the volume options stay as they are, and no
        /// query runs.
        /// </summary>
        private void BtnReset_OnClick(object sender, RoutedEventArgs e)
        {
            var vm = this.DataContext as StatisticsMainViewModel;
            vm.StartDateTime = DateTime.Now;
            vm.EndDateTime = DateTime.Now;

            RioBtnToDay.IsChecked = true;
            ChkCboShippers.SelectedItems.Clear();
            ChkCboProductFeatures.SelectedItems.Clear();
            ChkCboSingleVolumes.SelectedItems.Clear();
        }

        /// <summary>
        /// Handles the item-level selection event: only a newly selected ProductViewModel reloads
        /// the feature list, and deselection is ignored.
        /// </summary>
        private void ChkCboProducts_SelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            if (e.Item != null && e.IsSelected)
            {
                var pv = e.Item as ProductViewModel;
                if (pv != null)
                {
                    RefreshSearchProductFeatures(pv);
                }
            }
        }

        /// <summary>
        /// Standard selection event; only the first added item is used when several arrive at once.
        /// </summary>
        private void ChkCboProducts_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems != null && e.AddedItems.Count > 0)
            {
                var pv = e.AddedItems[0] as ProductViewModel;
                if (pv != null)
                {
                    RefreshSearchProductFeatures(pv);
                }
            }
        }

        /// <summary>
        /// Runs entirely on a FutureUtils worker. It loads printer settings and stops with a
        /// message if the printer name or driver type is blank. It then optionally attaches the
        /// enterprise card, lays out a landscape report from CollectStatisticsInfos and starts
        /// printing. Messages and combo box reads go through the Dispatcher; view model values are
        /// read directly.
        /// </summary>
        private void BtnCollectPrint_Click(object sender, RoutedEventArgs e)
        {
            var vm = this.DataContext as StatisticsMainViewModel;
            FutureUtils.QueueWorkItem(() =>
            {
                BizVo<PurchaserConfigPrinterVo> printVo = GBiz.PurchaserConfigService.GetPrinter();
                if (!printVo.Flag)
                {
                    this.Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(printVo));
                    return;
                }
                var printerVo = printVo.Data;
                if (string.IsNullOrWhiteSpace(printerVo.SmallPrinterName))
                {
                    this.Dispatcher.Invoke(() => Growl.Error("请在“设置”-“打印设置”中选择打印机。"));
                    return;
                }
                if (string.IsNullOrWhiteSpace(printerVo.PrinterDriver))
                {
                    this.Dispatcher.Invoke(() => Growl.Error("还未设置打印机类型，请设置打印机类型"));
                    return;
                }

                EnterpriseCardVo enterCard = null;
               
                BizVo<EnterpriseCardVo> enterCardVo = GBiz.EnterpriseCardService.Get();
                // The card is attached only when its ConfigValue, split on commas, contains the
                // exact token STATISTICS. A token with surrounding spaces does not match, and a
                // failed or empty card result just prints without it.
                if (enterCardVo.Flag && enterCardVo.Data != null)
                {
                    var cfgV = enterCardVo.Data.ConfigValue;
                    if (!string.IsNullOrWhiteSpace(cfgV))
                    {
                        if (cfgV.Split(',').Contains("STATISTICS"))
                        {
                            enterCard = enterCardVo.Data;
                        }
                    }
                }
                // .Value requires both ends of the range to be set. Only the date part is printed.
                string sDateTime = vm.StartDateTime.Value.ToString("yyyy-MM-dd");
                string eDateTime = vm.EndDateTime.Value.ToString("yyyy-MM-dd"); ;
                // SelectedItems belong to the UI thread, so both selection lists are built through
                // Dispatcher.Invoke, which hands the result back to this worker.
                var shipperNameList = this.Dispatcher.Invoke(() => GetSearchShipperNameList());
                var singleVolumeList = this.Dispatcher.Invoke(() => GetSearchSingleVolumeList());
                string productName = "";
                // The product name comes from SearchProductId; an id not present in ProductList
                // leaves the name blank.
                var p = vm.ProductList.FirstOrDefault(t => t.Id == vm.SearchProductId);
                if(p != null)
                {
                    productName = p.Name;
                }


                Printer printer;
                var printerName = printerVo.SmallPrinterName;
                var driver = printerVo.PrinterDriver;
                var pageType = printerVo.SmallPageType;
                // Unset margins default to 0. SmallPageType is cast directly to PaperWidth.
                var leftMargin = printerVo.SmallLeftMargin.HasValue ? printerVo.SmallLeftMargin.Value : 0f;
                var topMargin = printerVo.SmallTopMargin.HasValue ? printerVo.SmallTopMargin.Value : 0f;
                printer = PrinterFactory.GetPrinter(printerName, topMargin, leftMargin, (PaperWidth)pageType);
                printer.PrintDocument.DefaultPageSettings.Landscape = true;
                printer.PaperActualWidth = 940;
                printer.DefaultPen.DashStyle = DashStyle.Dash;
                // Only the SmallPrinter driver uses the configured copy count; every other driver
                // prints one copy.
                if (driver == "SmallPrinter")
                {
                    printer.PageCount = (short)printerVo.SmallPrinterCount;
                }
                else
                {
                    printer.PageCount = (short)1;
                }
                var textBoundary = new Boundary(0.0f);
                printer.PrintText(sDateTime + "至" + eDateTime, "220", textBoundary, Align.Left);


                // Shipper header: one checked shipper shows its name, all or none shows the all
                // label, and any other count shows the count. For example, 3 of 5 checked gives "3
                // 个". The text is then cut to at most 6 characters, so a 10-character name prints
                // its first 6.
                var shipperNames = "";
                if (shipperNameList.Count > 0)
                {
                    if (shipperNameList.Count == 1)
                    {
                        shipperNames = string.Join(",", shipperNameList);
                    }
                    else if (shipperNameList.Count == vm.Shippers.Count)
                    {
                        shipperNames = "全部";
                    }
                    else
                    {
                        shipperNames = shipperNameList.Count.ToString() + " 个";
                    }
                }
                else
                {
                    shipperNames = "全部";
                }
                shipperNames = shipperNames.Length > 6 ? shipperNames.Substring(0, 6) : shipperNames;
                printer.PrintText("收购商：" + shipperNames, "*", textBoundary, Align.Left);



                printer.PrintText(LocalSession.CompanyName + " 收购统计表", "auto", textBoundary, Align.Center);
                printer.PrintText("商品:" + productName, "*", textBoundary);
                // Same choice for per-piece volumes: one value prints as text, all or none prints
                // the all label, any other count prints the count. No truncation is applied here.
                var singleVolumes = "";
                if (singleVolumeList.Count > 0)
                {
                    if (singleVolumeList.Count == 1)
                    {
                        singleVolumes = Convert.ToString(singleVolumeList[0]);
                    }
                    else if (singleVolumeList.Count == vm.SingleVolumes.Count)
                    {
                        singleVolumes = "全部";
                    }
                    else
                    {
                        singleVolumes = string.Format("{0} 种", singleVolumeList.Count);
                    }
                }
                else
                {
                    singleVolumes = "全部";
                }
                printer.PrintText("每件重量:" + singleVolumes, "220", textBoundary, Align.Right);
                printer.NewRow();

                // Grid: a horizontal rule, then a header row of seven cells, each preceded by a
                // vertical rule, with a closing vertical rule and another horizontal rule. Data
                // rows below print their values in the same cell order.
                var rowBoundary = new Boundary(0.0f, 4.0f, 0, 4.0f);
                printer.PrintHorizontalLineWidthPen();
                printer.NewRow();
                printer.PrintVerticalLineWidthPen();
                printer.PrintText("规格", "*", rowBoundary);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText("件数", "*", rowBoundary);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText("零头", "*", rowBoundary);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText("总重量", "*", rowBoundary);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText("总金额", "*", rowBoundary);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText("平均价", "*", rowBoundary);
                printer.PrintVerticalLineWidthPen();
                printer.PrintText("总吨数", "*", rowBoundary);
                printer.PrintVerticalLineWidthPen();
                printer.NewRow();
                printer.PrintHorizontalLineWidthPen();

                // Rows with a blank FeatureId or FeatureId "0" are left out of the body. index
                // counts the rows printed.
                int index = 0;
                foreach (var si in vm.CollectStatisticsInfos)
                {
                    if (!string.IsNullOrWhiteSpace(si.FeatureId) && si.FeatureId != "0")
                    {
                        printer.NewRow();
                        printer.PrintVerticalLineWidthPen();
                        printer.PrintText(si.FeatureName, "*", rowBoundary);
                        printer.PrintVerticalLineWidthPen();
                        printer.PrintText(Convert.ToString(si.Amount), "*", rowBoundary);
                        printer.PrintVerticalLineWidthPen();
                        printer.PrintText(Convert.ToString(si.RemnantVolume), "*", rowBoundary);
                        printer.PrintVerticalLineWidthPen();
                        printer.PrintText(Convert.ToString(si.Volume), "*", rowBoundary);
                        printer.PrintVerticalLineWidthPen();
                        printer.PrintText(Convert.ToString(si.Price), "*", rowBoundary);
                        printer.PrintVerticalLineWidthPen();
                        printer.PrintText(Convert.ToString(si.AvgPrice), "*", rowBoundary);
                        printer.PrintVerticalLineWidthPen();
                        printer.PrintText(Convert.ToString(si.Tonnage), "*", rowBoundary);
                        printer.PrintVerticalLineWidthPen();
                        printer.NewRow();
                        printer.PrintHorizontalLineWidthPen();
                        printer.NewRow();

                        index++;
                    }
                }
                // Pads the body with blank rows up to six. Two feature rows get four blank rows,
                // and six or more get none.
                while (index < 6)
                {
                    printer.NewRow();
                    printer.PrintVerticalLineWidthPen();
                    printer.PrintText(" ", "*", rowBoundary);
                    printer.PrintVerticalLineWidthPen();
                    printer.PrintText(" ", "*", rowBoundary);
                    printer.PrintVerticalLineWidthPen();
                    printer.PrintText(" ", "*", rowBoundary);
                    printer.PrintVerticalLineWidthPen();
                    printer.PrintText(" ", "*", rowBoundary);
                    printer.PrintVerticalLineWidthPen();
                    printer.PrintText(" ", "*", rowBoundary);
                    printer.PrintVerticalLineWidthPen();
                    printer.PrintText(" ", "*", rowBoundary);
                    printer.PrintVerticalLineWidthPen();
                    printer.PrintText(" ", "*", rowBoundary);
                    printer.PrintVerticalLineWidthPen();
                    printer.NewRow();
                    printer.PrintHorizontalLineWidthPen();
                    printer.NewRow();
                    index++;
                }
                // The row whose FeatureId is "0" is printed once, after the padding, as the last
                // table row.
                var scsi = vm.CollectStatisticsInfos.FirstOrDefault(x => x.FeatureId == "0");
                if(scsi != null)
                {
                    printer.NewRow();
                    printer.PrintVerticalLineWidthPen();
                    printer.PrintText(scsi.FeatureName, "*", rowBoundary);
                    printer.PrintVerticalLineWidthPen();
                    printer.PrintText(Convert.ToString(scsi.Amount), "*", rowBoundary);
                    printer.PrintVerticalLineWidthPen();
                    printer.PrintText(Convert.ToString(scsi.RemnantVolume), "*", rowBoundary);
                    printer.PrintVerticalLineWidthPen();
                    printer.PrintText(Convert.ToString(scsi.Volume), "*", rowBoundary);
                    printer.PrintVerticalLineWidthPen();
                    printer.PrintText(Convert.ToString(scsi.Price), "*", rowBoundary);
                    printer.PrintVerticalLineWidthPen();
                    printer.PrintText(Convert.ToString(scsi.AvgPrice), "*", rowBoundary);
                    printer.PrintVerticalLineWidthPen();
                    printer.PrintText(Convert.ToString(scsi.Tonnage), "*", rowBoundary);
                    printer.PrintVerticalLineWidthPen();
                    printer.NewRow();
                    printer.PrintHorizontalLineWidthPen();
                    printer.NewRow();
                }

                if (enterCard != null)
                {
                    // The card zone is added after the table and before Start, so it is part of
                    // the same print job.
                    printer.AddExtendPaintZone(PrinterUtils.GetBizCardPaintZone(printer, enterCard));
                }

                // Any exception from Start is caught and replaced by a generic error toast without
                // details.
                try
                {
                    printer.Start();
                }
                catch (Exception)
                {
                    Growl.Error("打印出错了。原因：");
                }

            }, WorkItemPriority.Normal);
        }
        /// <summary>
        /// Same layout as the collect print, but built from SaleStatisticsInfos with the sale
        /// title. Only GetPrinter runs on a pool task. The continuation uses
        /// TaskScheduler.FromCurrentSynchronizationContext captured during the click, so everything
        /// after it runs on the UI thread, including the enterprise card call and printing.
        /// </summary>
        private void BtnSalePrint_Click(object sender, RoutedEventArgs e)
        {
            var vm = this.DataContext as StatisticsMainViewModel;

            Task<BizVo<PurchaserConfigPrinterVo>>.Run(() => GBiz.PurchaserConfigService.GetPrinter()).
                ContinueWith(task =>
                {
                    // A faulted task also counts as completed. In that case task.Result rethrows
                    // the GetPrinter exception wrapped in an AggregateException, which ends this
                    // continuation.
                    if (task.IsCompleted)
                    {
                        var printVo = task.Result;
                        if (!printVo.Flag)
                        {
                            UIHelper.HandleRemoteResult(printVo);
                            return;
                        }
                        var printerVo = printVo.Data;
                        if (string.IsNullOrWhiteSpace(printerVo.SmallPrinterName))
                        {
                            Growl.Error("请在“设置”-“打印设置”中选择打印机。");
                            return;
                        }
                        if (string.IsNullOrWhiteSpace(printerVo.PrinterDriver))
                        {
                            Growl.Error("还未设置打印机类型，请设置打印机类型");
                            return;
                        }

                        EnterpriseCardVo enterCard = null;

                        BizVo<EnterpriseCardVo> enterCardVo = GBiz.EnterpriseCardService.Get();
                        // Same STATISTICS token rule as the collect print for attaching the
                        // enterprise card.
                        if (enterCardVo.Flag && enterCardVo.Data != null)
                        {
                            var cfgV = enterCardVo.Data.ConfigValue;
                            if (!string.IsNullOrWhiteSpace(cfgV))
                            {
                                if (cfgV.Split(',').Contains("STATISTICS"))
                                {
                                    enterCard = enterCardVo.Data;
                                }
                            }
                        }
                        string sDateTime = vm.StartDateTime.Value.ToString("yyyy-MM-dd");
                        string eDateTime = vm.EndDateTime.Value.ToString("yyyy-MM-dd"); ;
                        // Called directly because this continuation already runs on the UI thread.
                        var shipperNameList = GetSearchShipperNameList();
                        var singleVolumeList = GetSearchSingleVolumeList();
                        string productName = "";
                        var p = vm.ProductList.FirstOrDefault(t => t.Id == vm.SearchProductId);
                        if (p != null)
                        {
                            productName = p.Name;
                        }


                        Printer printer;
                        var printerName = printerVo.SmallPrinterName;
                        var driver = printerVo.PrinterDriver;
                        var pageType = printerVo.SmallPageType;
                        // Nullable margins are cast to float and become 0 when unset.
                        var leftMargin = printerVo.SmallLeftMargin == null ? 0f : (float)printerVo.SmallLeftMargin;
                        var topMargin = printerVo.SmallTopMargin == null ? 0f : (float)printerVo.SmallTopMargin;
                        printer = PrinterFactory.GetPrinter(printerName, topMargin, leftMargin, (PaperWidth)pageType);
                        printer.PrintDocument.DefaultPageSettings.Landscape = true;
                        printer.PaperActualWidth = 940;
                        printer.DefaultPen.DashStyle = DashStyle.Dash;
                        // Copy count follows the same driver rule as the collect print.
                        if (driver == "SmallPrinter")
                        {
                            printer.PageCount = (short)printerVo.SmallPrinterCount;
                        }
                        else
                        {
                            printer.PageCount = (short)1;
                        }
                        var textBoundary = new Boundary(0.0f);
                        printer.PrintText(sDateTime + "至" + eDateTime, "220", textBoundary, Align.Left);


                        // Shipper header rule and 6-character cut, as in the collect print.
                        var shipperNames = "";
                        if (shipperNameList.Count > 0)
                        {
                            if (shipperNameList.Count == 1)
                            {
                                shipperNames = string.Join(",", shipperNameList);
                            }
                            else if (shipperNameList.Count == vm.Shippers.Count)
                            {
                                shipperNames = "全部";
                            }
                            else
                            {
                                shipperNames = shipperNameList.Count.ToString() + " 个";
                            }
                        }
                        else
                        {
                            shipperNames = "全部";
                        }
                        shipperNames = shipperNames.Length > 6 ? shipperNames.Substring(0, 6) : shipperNames;
                        printer.PrintText("收购商：" + shipperNames, "*", textBoundary, Align.Left);



                        // Only the title and the source table differ from the collect print.
                        printer.PrintText(LocalSession.CompanyName + " 出售统计表", "auto", textBoundary, Align.Center);
                        printer.PrintText("商品:" + productName, "*", textBoundary);
                        var singleVolumes = "";
                        if (singleVolumeList.Count > 0)
                        {
                            if (singleVolumeList.Count == 1)
                            {
                                singleVolumes = Convert.ToString(singleVolumeList[0]);
                            }
                            else if (singleVolumeList.Count == vm.SingleVolumes.Count)
                            {
                                singleVolumes = "全部";
                            }
                            else
                            {
                                singleVolumes = string.Format("{0} 种", singleVolumeList.Count);
                            }
                        }
                        else
                        {
                            singleVolumes = "全部";
                        }
                        printer.PrintText("每件重量:" + singleVolumes, "220", textBoundary, Align.Right);
                        printer.NewRow();

                        var rowBoundary = new Boundary(0.0f, 4.0f, 0, 4.0f);
                        printer.PrintHorizontalLineWidthPen();
                        printer.NewRow();
                        printer.PrintVerticalLineWidthPen();
                        printer.PrintText("规格", "*", rowBoundary);
                        printer.PrintVerticalLineWidthPen();
                        printer.PrintText("件数", "*", rowBoundary);
                        printer.PrintVerticalLineWidthPen();
                        printer.PrintText("零头", "*", rowBoundary);
                        printer.PrintVerticalLineWidthPen();
                        printer.PrintText("总重量", "*", rowBoundary);
                        printer.PrintVerticalLineWidthPen();
                        printer.PrintText("总金额", "*", rowBoundary);
                        printer.PrintVerticalLineWidthPen();
                        printer.PrintText("平均价", "*", rowBoundary);
                        printer.PrintVerticalLineWidthPen();
                        printer.PrintText("总吨数", "*", rowBoundary);
                        printer.PrintVerticalLineWidthPen();
                        printer.NewRow();
                        printer.PrintHorizontalLineWidthPen();

                        // Body rows skip blank ids and FeatureId "0", counting the rows printed.
                        int index = 0;
                        foreach (var si in vm.SaleStatisticsInfos)
                        {
                            if (!string.IsNullOrWhiteSpace(si.FeatureId) && si.FeatureId != "0")
                            {
                                printer.NewRow();
                                printer.PrintVerticalLineWidthPen();
                                printer.PrintText(si.FeatureName, "*", rowBoundary);
                                printer.PrintVerticalLineWidthPen();
                                printer.PrintText(Convert.ToString(si.Amount), "*", rowBoundary);
                                printer.PrintVerticalLineWidthPen();
                                printer.PrintText(Convert.ToString(si.RemnantVolume), "*", rowBoundary);
                                printer.PrintVerticalLineWidthPen();
                                printer.PrintText(Convert.ToString(si.Volume), "*", rowBoundary);
                                printer.PrintVerticalLineWidthPen();
                                printer.PrintText(Convert.ToString(si.Price), "*", rowBoundary);
                                printer.PrintVerticalLineWidthPen();
                                printer.PrintText(Convert.ToString(si.AvgPrice), "*", rowBoundary);
                                printer.PrintVerticalLineWidthPen();
                                printer.PrintText(Convert.ToString(si.Tonnage), "*", rowBoundary);
                                printer.PrintVerticalLineWidthPen();
                                printer.NewRow();
                                printer.PrintHorizontalLineWidthPen();
                                printer.NewRow();

                                index++;
                            }
                        }
                        // Blank rows pad the body to at least six rows.
                        while (index < 6)
                        {
                            printer.NewRow();
                            printer.PrintVerticalLineWidthPen();
                            printer.PrintText(" ", "*", rowBoundary);
                            printer.PrintVerticalLineWidthPen();
                            printer.PrintText(" ", "*", rowBoundary);
                            printer.PrintVerticalLineWidthPen();
                            printer.PrintText(" ", "*", rowBoundary);
                            printer.PrintVerticalLineWidthPen();
                            printer.PrintText(" ", "*", rowBoundary);
                            printer.PrintVerticalLineWidthPen();
                            printer.PrintText(" ", "*", rowBoundary);
                            printer.PrintVerticalLineWidthPen();
                            printer.PrintText(" ", "*", rowBoundary);
                            printer.PrintVerticalLineWidthPen();
                            printer.PrintText(" ", "*", rowBoundary);
                            printer.PrintVerticalLineWidthPen();
                            printer.NewRow();
                            printer.PrintHorizontalLineWidthPen();
                            printer.NewRow();
                            index++;
                        }
                        // The FeatureId "0" sale row is printed last, after the padding.
                        var ssi = vm.SaleStatisticsInfos.FirstOrDefault(x => x.FeatureId == "0");
                        if (ssi != null)
                        {
                            printer.NewRow();
                            printer.PrintVerticalLineWidthPen();
                            printer.PrintText(ssi.FeatureName, "*", rowBoundary);
                            printer.PrintVerticalLineWidthPen();
                            printer.PrintText(Convert.ToString(ssi.Amount), "*", rowBoundary);
                            printer.PrintVerticalLineWidthPen();
                            printer.PrintText(Convert.ToString(ssi.RemnantVolume), "*", rowBoundary);
                            printer.PrintVerticalLineWidthPen();
                            printer.PrintText(Convert.ToString(ssi.Volume), "*", rowBoundary);
                            printer.PrintVerticalLineWidthPen();
                            printer.PrintText(Convert.ToString(ssi.Price), "*", rowBoundary);
                            printer.PrintVerticalLineWidthPen();
                            printer.PrintText(Convert.ToString(ssi.AvgPrice), "*", rowBoundary);
                            printer.PrintVerticalLineWidthPen();
                            printer.PrintText(Convert.ToString(ssi.Tonnage), "*", rowBoundary);
                            printer.PrintVerticalLineWidthPen();
                            printer.NewRow();
                            printer.PrintHorizontalLineWidthPen();
                            printer.NewRow();
                        }

                        if (enterCard != null)
                        {
                            printer.AddExtendPaintZone(PrinterUtils.GetBizCardPaintZone(printer, enterCard));
                        }

                        // A print failure shows the generic error toast; since this runs on the UI
                        // thread, no Dispatcher call is needed.
                        try
                        {
                            printer.Start();
                        }
                        catch (Exception)
                        {
                            Growl.Error("打印出错了。原因：");
                        }
                    }

                }, TaskScheduler.FromCurrentSynchronizationContext());
        }
    }
}
