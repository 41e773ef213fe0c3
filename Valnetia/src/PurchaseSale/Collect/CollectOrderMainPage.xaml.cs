/*
 * Runs a WPF page that lists purchase collect orders. The page offers filter drop-downs, a tag
 * bar, date shortcuts, endless scrolling, summary totals, dialogs to add, edit, view and delete
 * orders, and an Excel export with progress and cancel. Remote calls run off the UI thread through
 * FutureUtils work items or Task.Run, and their results return through Dispatcher calls or
 * continuations scheduled on the UI synchronization context before they touch the view model or
 * controls. RefreshData reloads page one and the totals, and scrolling to the bottom calls
 * RefreshPageData to append later pages until an empty page clears _canRefreshPage. Both read the
 * selections of the five check drop-downs and set _isDisplayAll, which chooses between one row per
 * order and one row per order item; BtnDelete_Click reads it again to choose the delete dialog.
 * Selecting or clearing a drop-down item adds or removes a matching tag, and removing a tag
 * deselects that item.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using SeldaTro.Model.Vo;
using Valnetia.Pages.Common;
using Valnetia.Skin.Helper;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;
using Valnetia.ViewModels;
using Valnetia.ViewModels.Common;
using Valnetia.ViewModels.PurchaseSale.Collect;
using Microsoft.Win32;
using Valnetia.SDK.Future;
using SeldaTro.Support;
using SeldaTro.Utils;
using Action = System.Action;

namespace Valnetia.Pages.PurchaseSale.Collect
{
    /// <summary>
    /// CollectOrderMainPage.xaml 的交互逻辑
    /// </summary>
    public partial class CollectOrderMainPage : Border, IPage
    {
        /// <summary>
        /// Set by RefreshData and RefreshPageData. It is true when neither product features nor
        /// single volumes narrow the search, meaning none is selected or every loaded one is
        /// selected. When true, each order appears as one summed row; when false, each order item
        /// gets its own row. BtnDelete_Click reads it to pick the delete dialog.
        /// </summary>
        private bool _isDisplayAll = true;

        /// <summary>
        /// Each dialog is created on first use and reused after that, so it keeps whatever state
        /// its last showing left. Each one receives this page in its constructor.
        /// </summary>
        private CollectExportExcelCancelConfirmDialog _collectExportExcelCancelConfirmDialog;
        private CollectOrderDetailAddDialog _collectOrderDetailAddDialog;
        private CollectOrderDetailEditDialog _collectOrderDetailEditDialog;
        private CollectOrderInfoDialog _collectOrderInfoDialog;
        private CollectOrderDeleteDialog _collectOrderDeleteDialog;
        private CollectOrderConfirmDeleteDataDialog _collectOrderConfirmDeleteDataDialog;
        /// <summary>
        /// Cached by GetDataGridScrollViewer, so the visual tree is searched only until a
        /// ScrollViewer is found.
        /// </summary>
        private ScrollViewer _dataGridScrollViewer;

        /// <summary>
        /// Guards BtnSearch_Click: further clicks are ignored until the main task of the running
        /// RefreshData has finished.
        /// </summary>
        private bool _searching;
        /// <summary>
        /// Allows scroll-to-bottom paging. RefreshData sets it to true, and RefreshPageData clears
        /// it when a page comes back empty, which stops page requests until the next full refresh.
        /// </summary>
        private bool _canRefreshPage = true;
        /// <summary>
        /// While true, DateRangePicker_OnStartDateTimeChanged ignores picker changes.
        /// </summary>
        private bool _drpLoopBreak;

        /// <summary>
        /// Static, so every instance of this page shares it for the life of the process. Once any
        /// instance has run the initial load in OnNavigatedTo, later navigations skip that load.
        /// </summary>
        public static bool FirstRendered = false;

        /// <summary>
        /// Handle of the queued Excel export work item, kept so CancelExcelDownloading can cancel
        /// it.
        /// </summary>
        private IWorkItemResult _downloadExcelWir;

        /// <summary>
        /// 构造函数
        /// </summary>
        public CollectOrderMainPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 标签移除事件
        /// </summary>
        /// <param name="tagDataViewModels"></param>
        void TagParts_OnRemoveTags(List<TagDataViewModel> tagDataViewModels)
        {
            // Each removed tag carries, as its Parameter, the view model it was created for (see
            // AddSearchTags). The parameter's runtime type tells which drop-down to deselect it
            // from, and parameters of any other type are ignored. This keeps the drop-down
            // selections, and therefore the search filters, in step with the tag bar.
            foreach (var tdvm in tagDataViewModels)
            {
                if (tdvm.Parameter is ProductViewModel)
                {
                    ChkCboProducts.SelectedItems.Remove(tdvm.Parameter);
                }
                else if (tdvm.Parameter is ProductFeatureViewModel)
                {
                    ChkCboProductFeatures.SelectedItems.Remove(tdvm.Parameter);
                }
                else if (tdvm.Parameter is ShipperViewModel)
                {
                    ChkCboShippers.SelectedItems.Remove(tdvm.Parameter);
                }
                else if (tdvm.Parameter is AccountViewModel)
                {
                    ChkCboAccounts.SelectedItems.Remove(tdvm.Parameter);
                }
                else if (tdvm.Parameter is DataValueViewModel)
                {
                    ChkCboSingleVolumes.SelectedItems.Remove(tdvm.Parameter);
                }
            }
        }

        #region 添加订单
        /// <summary>
        /// 添加订单按钮点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnCreateCollectOrder_Click(object sender, RoutedEventArgs e)
        {
            // Delegates to AddOrder, which is public so other code holding this page can open the
            // add dialog with the same checks.
            AddOrder();
        }

        /// <summary>
        /// 添加订单
        /// </summary>
        public void AddOrder()
        {
            // Permission check comes first. When it fails nothing else runs and the busy indicator
            // never appears.
            if (!UI.CheckPerms("purchaserSale:collect:add"))
            {
                return;
            }

            // The busy indicator is shown here on the UI thread and hidden from the work item as
            // soon as the remote check returns, whether or not the check passed.
            BusyIndicator.Show();
            FutureUtils.QueueWorkItem(() =>
            {
                // CheckOrderPower is a remote call, so it runs on a worker thread, and every UI
                // change after it goes through Dispatcher.Invoke.
                BizVo bizVo = GBiz.CommonService.CheckOrderPower();

                Dispatcher.Invoke(() => { BusyIndicator.Hide(); });
                if (!bizVo.Flag)
                {
                    Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(bizVo));
                    // Every failure is reported through HandleRemoteResult. Result code 20303 also
                    // opens the main form's ShowOpenMember view, and any other failing code only
                    // gets the report.
                    if (bizVo.Code == 20303)
                    {
                        Dispatcher.Invoke(() => { UI.MainForm.ShowOpenMember(); });
                    }

                    return;
                }

                Dispatcher.Invoke(() =>
                {
                    // The add dialog is created once, and PrepareAddCollectOrder runs on every
                    // showing so the reused dialog starts from a fresh add state before DialogHost
                    // displays it.
                    if (_collectOrderDetailAddDialog == null)
                    {
                        _collectOrderDetailAddDialog = new CollectOrderDetailAddDialog(this);
                    }

                    _collectOrderDetailAddDialog.PrepareAddCollectOrder();
                    DialogHost.Show(_collectOrderDetailAddDialog);
                });
            });


        }
        #endregion

        #region 基础方法
        /// <summary>
        /// 加载完成事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CollectOrderMain_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Registers the F1 hot key each time the page is loaded.
            UIHotKey.RegisterF1();
        }


        /// <summary>
        /// Of the IPage navigation hooks, only OnNavigatedTo does any work on this page; this one
        /// and the other three are empty.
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

        public void OnNavigatedTo(NavigationEventArgs e)
        {
            // The initial load runs only once per process because FirstRendered is static.
            // Returning to the page later keeps the earlier filters and rows.
            if (FirstRendered)
                return;

            FirstRendered = true;



            // 刷新产品
            RefreshSearchProducts();
            // The default range is today to today. The time of day does not matter, because every
            // query formats the dates as yyyy-MM-dd.
            var vm = DataContext as CollectOrderMainViewModel;
            vm.StartDateTime = DateTime.Now;
            vm.EndDateTime = DateTime.Now;

            // RefreshData then loads page one and the summary totals with the default, unfiltered
            // selections.
            RefreshDrpOrderTime();

            RefreshData();
        }

        public void OnNavigatingFrom(NavigatingCancelEventArgs e)
        {
        }



        /// <summary>
        /// Returns the first ScrollViewer inside DgCollectOrders. The visual tree is searched only
        /// while the cache is null, so a call made before the grid's template exists simply
        /// searches again the next time.
        /// </summary>
        private ScrollViewer GetDataGridScrollViewer()
        {
            if (_dataGridScrollViewer == null)
            {
                _dataGridScrollViewer = VisualHelper.GetChild<ScrollViewer>(DgCollectOrders);
            }
            return _dataGridScrollViewer;
        }


        #endregion

        #region 查询相关
        /// <summary>
        /// 刷新产品
        /// </summary>
        public void RefreshSearchProducts()
        {
            // DataContext is read on the calling thread before queueing, and the collection is
            // rebuilt inside Dispatcher.Invoke, so the view model is changed only on the UI
            // thread.
            var vm = DataContext as CollectOrderMainViewModel;

            // 获取产品
            FutureUtils.QueueWorkItem(() =>
            {
                var bizVo = GBiz.ProductService.GetSimpleList();
                // When the call fails, the existing product list is left as it is and no error is
                // shown.
                if (!bizVo.Flag) return;
                var productVoList = bizVo.Data;

                Dispatcher.Invoke(() =>
                {
                    // The list is cleared before the null and empty checks, so an empty successful
                    // result leaves no products at all.
                    vm.Products.Clear();

                    if (productVoList != null && productVoList.Count > 0)
                    {
                        foreach (var pvo in productVoList)
                        {
                            var pvm = new ProductViewModel();
                            pvm.Id = pvo.Id;
                            pvm.Name = pvo.Name;

                            // 加载产品特征
                            foreach (var pfvo in pvo.ProductFeatures)
                            {
                                // Each product's features are copied as child view models.
                                // DisplayName is the feature name followed by the product name in
                                // parentheses, so feature A of product B is shown as A(B).
                                var pfvm = new ProductFeatureViewModel();
                                pfvm.FeatureId = pfvo.Id;
                                pfvm.FeatureName = pfvo.Name;
                                pfvm.Sequence = pfvo.Sequence;
                                pfvm.DisplayName = pfvo.Name + "(" + pvm.Name + ")";
                                pvm.ProductFeatures.Add(pfvm);
                            }

                            vm.Products.Add(pvm);
                        }
                    }
                });
            });
        }

        /// <summary>
        /// 刷新收货账户
        /// </summary>
        public void RefreshSearchAccounts()
        {
            // Same pattern as RefreshSearchProducts, for accounts. The list is fetched on a worker
            // thread, then vm.Accounts is cleared and refilled on the UI thread, and it is left
            // unchanged when the call fails.
            var vm = DataContext as CollectOrderMainViewModel;
            // 获取账户
            FutureUtils.QueueWorkItem(() =>
            {
                var bizVo = GBiz.AccountService.GetSimpleList();
                if (!bizVo.Flag) return;
                var accountVoList = bizVo.Data;

                Dispatcher.Invoke(() =>
                {
                    vm.Accounts.Clear();

                    if (accountVoList != null && accountVoList.Count > 0)
                    {
                        foreach (var avo in accountVoList)
                        {
                            var avm = new AccountViewModel();
                            avm.Id = avo.Id;
                            avm.Name = avo.Name;

                            vm.Accounts.Add(avm);
                        }
                    }
                });
            });
        }

        /// <summary>
        /// 刷新规格表
        /// </summary>
        /// <returns></returns>
        public Task<BizVo<List<double>>> RefreshSearchSingleVolumes()
        {
            // Asks for the single-volume values used by orders in the current date range, with
            // both dates formatted as yyyy-MM-dd. A null start or end date is passed on as null.
            var vm = DataContext as CollectOrderMainViewModel;
            var sTime = vm.StartDateTime?.ToString("yyyy-MM-dd");
            var eTime = vm.EndDateTime?.ToString("yyyy-MM-dd");
            var task = Task.Run(() => GBiz.CommonService.GetCollectSingleVolumeList(sTime, eTime));
            // The continuation runs on the synchronization context captured here, so this method
            // must be called from the UI thread for the collection changes to happen there. The
            // returned task is the remote call itself, not this continuation, so awaiting it does
            // not wait for the list to be rebuilt.
            task.ContinueWith(t =>
            {
                if (t.IsCompleted)
                {
                    var bizVo = t.Result;
                    if (!bizVo.Flag) return;

                    var svList = bizVo.Data;

                    vm.SingleVolumes.Clear();
                    if (svList != null && svList.Count > 0)
                    {
                        foreach (var ds in svList)
                        {
                            var sv = (decimal)ds;
                            var dType = new DataValueViewModel();
                            var name = Convert.ToString(sv);
                            dType.DataValue = name;
                            dType.DataName = name;
                            vm.SingleVolumes.Add(dType);
                        }
                    }
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
            return task;
        }

        /// <summary>
        /// 刷新发货客户
        /// </summary>
        public Task<BizVo<List<ShipperVo>>> RefreshSearchShippers()
        {
            // Same shape as RefreshSearchSingleVolumes. The remote call runs under Task.Run, the
            // shipper list is rebuilt in a continuation on the caller's synchronization context,
            // and the returned task completes before that rebuild.
            var vm = DataContext as CollectOrderMainViewModel;
            
            var task = Task.Run(() => GBiz.ShipperService.GetSimpleList());
            task.ContinueWith(t =>
            {
                if (t.IsCompleted)
                {
                    var bizVo = t.Result;
                    if (!bizVo.Flag) return;

                    var svoList = bizVo.Data;

                    vm.Shippers.Clear();

                    if (svoList != null && svoList.Count > 0)
                    {
                        foreach (var svo in svoList)
                        {
                            var s = new ShipperViewModel();
                            s.Id = svo.Id;
                            s.Name = svo.Name;

                            vm.Shippers.Add(s);
                        }
                    }
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
            return task;
        }

        /// <summary>
        /// 刷新数据
        /// </summary>
        public Task<BizVo<List<ExchangeCollectOrderVo>>> RefreshData()
        {
            // Starts a fresh search. The page index goes back to 1 and paging is re-enabled, so
            // scrolling to the bottom can fetch page 2 onward with the same filters.
            var vm = DataContext as CollectOrderMainViewModel;
            var pageIndex = vm.PageIndex = 1;
            var pageSize = vm.PageSize;
            _canRefreshPage = true;

            // Every filter is captured now on the UI thread, because the remote calls below run on
            // pool threads and must not read controls.
            var sTime = vm.StartDateTime?.ToString("yyyy-MM-dd");
            var eTime = vm.EndDateTime?.ToString("yyyy-MM-dd");
            var keyword = vm.Keyword;

            var productIdList = GetSearchProductIdList();
            var productFeatureIdList = GetSearchProductFeatureIdList();
            var shipperIdList = GetSearchShipperIdList();
            var accountIdList = GetSearchAccountIdList();
            var singleVolumeList = GetSearchSingleVolumeList();

            // Worked case: with four features loaded and all four selected, the counts match and
            // the feature filter counts as show-all; with one of the four selected it does not.
            // The feature test and the single-volume test must both pass for _isDisplayAll to be
            // true.
            var isDisplayProductFeatureAll = productFeatureIdList == null ||
                                             productFeatureIdList.Count == 0 ||
                                             productFeatureIdList.Count == vm.ProductFeatures.Count;
            var isDisplaySingleVolumeAll = singleVolumeList == null ||
                                           singleVolumeList.Count == 0 ||
                                           singleVolumeList.Count == vm.SingleVolumes.Count;
            _isDisplayAll = isDisplayProductFeatureAll & isDisplaySingleVolumeAll;

            // The page request and the summary request below run in parallel with the same
            // filters; only the page request is paged.
            var mainTask = Task.Run(() => GBiz.ExchangeCollectOrderService.GetAllByPage(sTime, eTime, keyword, shipperIdList, productIdList, productFeatureIdList, singleVolumeList, accountIdList, pageIndex, pageSize));
            mainTask.ContinueWith(t =>
            {
                if (t.IsCompleted)
                {
                    var bizVo = t.Result;
                    if (!bizVo.Flag) return;

                    var collectOrderVos = bizVo.Data;

                    // The grid is cleared only after the first page has arrived, and only when the
                    // call succeeded, so a failed search leaves the old rows in place.
                    vm.CollectOrders.Clear();
                    // Per-item mode: each order item becomes its own row. The row repeats the
                    // order's fields and adds the item's feature, volume, price, unit price and
                    // single volume, plus OrderItemId so a delete can target that single item.
                    if (!_isDisplayAll)
                    {
                        foreach (var collectOrderVo in collectOrderVos)
                        {
                            foreach (var itemVo in collectOrderVo.ExchangeOrderItemList)
                            {
                                var collectOrderDescViewModel = new CollectOrderDescViewModel()
                                {
                                    Id = collectOrderVo.Id,
                                    Sn = collectOrderVo.Sn,
                                    FarmerId = collectOrderVo.FarmerId,
                                    FarmerName = collectOrderVo.FarmerName,
                                    FarmerPhone = collectOrderVo.FarmerPhone,
                                    ShipperId = collectOrderVo.ShipperId,
                                    ShipperName = collectOrderVo.ShipperName,
                                    AccountId = collectOrderVo.AccountId,
                                    AccountName = collectOrderVo.AccountName,
                                    ProductId = collectOrderVo.ProductId,
                                    ProductName = collectOrderVo.ProductName,
                                    Source = collectOrderVo.Source.GetValueOrDefault(),

                                    FeatureId = itemVo.FeatureId,
                                    FeatureName = itemVo.FeatureName,
                                    OrderItemId = itemVo.Id,
                                    OrderTime = DateTime.Parse(collectOrderVo.OrderTime).ToString("yyyy-MM-dd"),
                                    Volume = itemVo.Volume.GetValueOrDefault(),
                                    Price = itemVo.Price,
                                    UnitPrice = itemVo.UnitPrice,
                                    SingleVolume = Convert.ToString(itemVo.SingleVolume),
                                };
                                vm.CollectOrders.Add(collectOrderDescViewModel);
                            }
                        }
                    }
                    else
                    {
                        foreach (var collectOrderVo in collectOrderVos)
                        {
                            // Summary mode: one row per order, with volume and amount summed over
                            // its items and a null volume or price counted as 0. For items of
                            // volume 10 and 30 priced 200 and 400, Volume is 40, Price is 600 and
                            // UnitPrice is CalcUtils.DivideRoundValue(600, 40). A total volume of
                            // 0 gives a unit price of 0 instead of a division.
                            var itemVoList = collectOrderVo.ExchangeOrderItemList;
                            var volume = itemVoList.Sum(x => x.Volume.GetValueOrDefault());
                            var amount = itemVoList.Sum(x => x.Price.GetValueOrDefault());
                            var avgPrice = volume != 0 ? CalcUtils.DivideRoundValue(amount, volume) : 0;
                            // Feature Id and order item Id are empty strings, and the feature and
                            // single-volume cells show a fixed label, because the row stands for
                            // all of the order's items. In this mode BtnDelete_Click passes only
                            // the order Id.
                            var collectOrderDescViewModel = new CollectOrderDescViewModel()
                            {
                                Id = collectOrderVo.Id,
                                Sn = collectOrderVo.Sn,
                                FarmerId = collectOrderVo.FarmerId,
                                FarmerName = collectOrderVo.FarmerName,
                                FarmerPhone = collectOrderVo.FarmerPhone,
                                ShipperId = collectOrderVo.ShipperId,
                                ShipperName = collectOrderVo.ShipperName,
                                AccountId = collectOrderVo.AccountId,
                                AccountName = collectOrderVo.AccountName,
                                ProductId = collectOrderVo.ProductId,
                                ProductName = collectOrderVo.ProductName,
                                Source = collectOrderVo.Source.GetValueOrDefault(),

                                FeatureId = "",
                                FeatureName = "全部",
                                OrderItemId = "",
                                OrderTime = DateTime.Parse(collectOrderVo.OrderTime).ToString("yyyy-MM-dd"),
                                Volume = volume,
                                Price = amount,
                                UnitPrice = avgPrice,
                                SingleVolume = "全部",
                            };
                            vm.CollectOrders.Add(collectOrderDescViewModel);
                        }
                    }

                    // Each fresh search starts at the top of the grid; this line runs on the UI
                    // thread through the continuation's scheduler.
                    GetDataGridScrollViewer().ScrollToTop();
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());

            var summaryTask = Task.Run(() => GBiz.ExchangeCollectOrderService.GetSummary(sTime, eTime, keyword, shipperIdList, productIdList, productFeatureIdList, singleVolumeList, accountIdList));
            summaryTask.ContinueWith(t =>
            {
                if (t.IsCompleted)
                {
                    var bizVo = t.Result;
                    if (!bizVo.Flag) return;

                    var summaryVo = bizVo.Data;
                    // A successful call that returns no data fills the totals from a new default
                    // summary object rather than keeping the previous totals.
                    if (summaryVo == null)
                    {
                        summaryVo = new ExchangeCollectOrderListSummaryVo();
                    }
                    vm.TotalPrice = summaryVo.TotalPrice;
                    vm.TotalAvgPrice = summaryVo.TotalAvgPrice;
                    vm.TotalVolume = summaryVo.TotalVolume;
                    vm.TotalOrderCount = summaryVo.OrderCount;
                    vm.TotalTunnage = summaryVo.TotalTonnage;
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());

            // The busy indicator covers the page request only. The continuation then reports a
            // failed page result first and, only if the page succeeded, a failed summary result,
            // so at most one error is shown. Reading summaryTask.Result waits for the summary call
            // if it is still running.
            BusyIndicator.Show();
            Task.WhenAll(mainTask).ContinueWith(task =>
                {
                    BusyIndicator.Hide();
                    if (!task.IsCompleted)
                        return;

                    var bizVo = mainTask.Result;
                    if (!bizVo.Flag)
                    {
                        UIHelper.HandleRemoteResult(bizVo);
                        return;
                    }

                    var summaryBizVo = summaryTask.Result;
                    if (!summaryBizVo.Flag)
                    {
                        UIHelper.HandleRemoteResult(summaryBizVo);
                        return;
                    }
                },
                TaskScheduler.FromCurrentSynchronizationContext());
            // Returns the page request task, which BtnSearch_Click uses to clear _searching. It
            // completes without waiting for the grid or the totals to be filled.
            return mainTask;
        }

        /// <summary>
        /// 搜索按钮点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnSearch_Click(object sender, RoutedEventArgs e)
        {
            // Clicks are ignored while a search runs. The continuation resets the flag on the UI
            // thread however the request ends.
            if (_searching) return;
            _searching = true;

            RefreshData().ContinueWith(t => _searching = false, TaskScheduler.FromCurrentSynchronizationContext());
        }

        #region 产品类别筛选
        /// <summary>
        /// 下拉框打开事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ChkCboProducts_OnDropDownOpened(object sender, EventArgs e)
        {
            // Each time the product drop-down opens, products are fetched again and compared with
            // the loaded list by Id in both directions. The list is rebuilt only if an Id was
            // added or removed, so existing selections survive when nothing changed.
            var checkComboBox = sender as CheckDropDown;
            var vm = DataContext as CollectOrderMainViewModel;

            checkComboBox.IsLoading = true; // 标记加载中
            FutureUtils.QueueWorkItem(() =>
            {
                var bizVo = GBiz.ProductService.GetSimpleList();
                // The loading mark is cleared before the result is checked, so a failed call still
                // ends the loading state and keeps the old list.
                Dispatcher.Invoke(() => { return checkComboBox.IsLoading = false; }); // 取消加载中
                if (!bizVo.Flag) return;

                var productVoList = bizVo.Data;                
                // The loaded list is copied and compared on the worker thread. A null or empty
                // result counts as a change only when products were loaded before.
                var ovm = vm.Products.ToList();
                var isRefresh = false;
                if (productVoList!=null && productVoList.Count>0)
                {
                    foreach (var productVo in productVoList)
                    {
                        if (!ovm.Any(x => x.Id == productVo.Id))
                        {
                            isRefresh = true;
                            break;
                        }
                    }
                    foreach (var productViewModel in ovm)
                    {
                        if (productVoList.All(x => x.Id != productViewModel.Id))
                        {
                            isRefresh = true;
                            break;
                        }
                    }
                }
                else if (ovm != null && ovm.Count > 0)
                {
                    isRefresh = true;
                }


                if (isRefresh)
                {
                    // Before the rebuild, the tag of every loaded product is removed, because tags
                    // hold the old view model instances that are about to be replaced. The rebuilt
                    // products carry only Id and Name.
                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // 清除标签
                        foreach (var p in vm.Products)
                        {
                            RemoveSearchTags(p);
                        }

                        vm.Products.Clear();
                        if (productVoList != null && productVoList.Count > 0)
                        {
                            foreach (var productVo in productVoList)
                            {
                                var productViewModel = new ProductViewModel();
                                productViewModel.Id = productVo.Id;
                                productViewModel.Name = productVo.Name;
                                vm.Products.Add(productViewModel);
                            }
                        }
                    }));
                }
            });
        }

        /// <summary>
        /// 产品选择发生改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ChkCboProducts_OnSelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            // When Item is null no tag changes, but the feature list is still refreshed. Product
            // selection decides which features are offered, since RefreshProductFeature reloads
            // them for the selected product Ids.
            if (e.Item != null)
            {
                if (e.IsSelected)
                {
                    var productViewModel = e.Item as ProductViewModel;
                    AddSearchTags(productViewModel.Name, e.Item);
                }
                else
                {
                    RemoveSearchTags(e.Item);
                }
            }

            RefreshProductFeature();
        }
        #endregion

        #region 添加搜索标签
        /// <summary>
        /// 添加搜索标签
        /// </summary>
        /// <param name="tagName"></param>
        /// <param name="mv">数据模型对象</param>
        public void AddSearchTags(string tagName, object mv)
        {
            // Tags are keyed by the view model passed as mv, which is how RemoveSearchTags and
            // TagParts_OnRemoveTags find them again.
            TagParts.AddTagByParameter(tagName, mv);
        }

        /// <summary>
        /// 移除搜索标签
        /// </summary>
        /// <param name="mv"></param>
        public void RemoveSearchTags(object mv)
        {
            TagParts.RemoveTagByParameter(mv);
        }
        #endregion

        #region 产品特征发生变化
        /// <summary>
        /// 产品特征下拉框打开事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ChkCboFeatures_OnDropDownOpened(object sender, EventArgs e)
        {
            // 刷新产品特征
            RefreshProductFeature();
        }

        /// <summary>
        /// Fetches the features of the selected products and replaces vm.ProductFeatures only when
        /// a feature Id was added or removed, so unchanged lists keep their existing instances. The
        /// selected product Ids are read on the UI thread before queueing, and an empty selection
        /// is passed on as an empty list.
        /// </summary>
        public void RefreshProductFeature()
        {
            var vm = DataContext as CollectOrderMainViewModel;

            var productIdList = GetSearchProductIdList();

            ChkCboProductFeatures.IsLoading = true; // 标记加载中
            FutureUtils.QueueWorkItem(() =>
            {
                var bizVo = GBiz.ProductFeatureService.GetListByProductIdList(productIdList);
                // The loading mark is cleared before the result is checked, so a failed call still
                // ends it and the current features stay.
                Dispatcher.Invoke(() => { return ChkCboProductFeatures.IsLoading = false; }); // 取消加载中
                if (!bizVo.Flag) return;


                var productFeatureVoList = bizVo.Data;
                Boolean dataChanged = false;

                Dispatcher.Invoke(new Action(() =>
                {
                    // dataChanged is still false at this point. Each of the two loops below stops
                    // at its first difference.
                    if (!dataChanged)
                    {
                        // 判断新增的特征,暂不支持修改特征
                        foreach (var productFeatureVo in productFeatureVoList)
                        {
                            // A feature Id in the new result that is not loaded yet marks a
                            // change.
                            var exist = vm.ProductFeatures.Any(x => x.FeatureId == productFeatureVo.Id);

                            #region 状态未改变 && 记录未找到 (比对新数据和之前加载的数据有没有变化)
                            if (!exist)
                            {
                                if (dataChanged) break;
                                dataChanged = true;
                                break;
                            }
                            #endregion
                        }


                        // 判断删除的
                        foreach (var productFeatureViewModel in vm.ProductFeatures)
                        {
                            // A loaded feature Id that is missing from the new result marks a
                            // change. This also covers an empty result when features were loaded
                            // before.
                            var notExist = productFeatureVoList.All(x => x.Id != productFeatureViewModel.FeatureId);

                            #region 状态未改变 && 记录未找到 (比对新数据和已加载的数据有没有变化)
                            if (notExist)
                            {
                                if (dataChanged) break;
                                dataChanged = true;
                                break;
                            }
                            #endregion
                        }
                    }


                    // On a change the list is rebuilt with the pricing fields FixSinglePrice and
                    // RankDifferPrice, and with DisplayName in the form name(product).
                    if (dataChanged)
                    {
                        vm.ProductFeatures.Clear();
                        if (productFeatureVoList != null && productFeatureVoList.Count > 0)
                        {
                            foreach (var productFeatureVo in productFeatureVoList)
                            {
                                var productFeatureViewModel = new ProductFeatureViewModel();
                                productFeatureViewModel.FeatureId = productFeatureVo.Id;
                                productFeatureViewModel.FeatureName = productFeatureVo.Name;
                                productFeatureViewModel.DisplayName = productFeatureVo.Name + "(" +
                                                                      productFeatureVo.ProductName + ")";
                                productFeatureViewModel.FixSinglePrice = productFeatureVo.FixSinglePrice;
                                productFeatureViewModel.RankDifferPrice = productFeatureVo.RankDifferPrice;
                                vm.ProductFeatures.Add(productFeatureViewModel);
                            }
                        }
                    }
                }));
            });
        }

        /// <summary>
        /// 产品特征改变事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ChkCboProductFeatures_OnSelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            if (e.Item != null)
            {
                if (e.IsSelected)
                {
                    var pfvm = e.Item as ProductFeatureViewModel;
                    // Feature tags show the plain FeatureName, not DisplayName.
                    AddSearchTags(pfvm.FeatureName, e.Item);
                }
                else
                {
                    RemoveSearchTags(e.Item);
                }
            }
        }
        #endregion
        #region 发货客户
        /// <summary>
        /// 发货客户打开事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ChkCboShippers_OnDropDownOpened(object sender, EventArgs e)
        {
            // Same refresh rule as the product drop-down. Shippers are fetched on open and
            // compared by Id both ways, and the list is rebuilt only on a difference, after the
            // old shippers' tags are removed.
            var checkComboBox = sender as CheckDropDown;
            var vm = DataContext as CollectOrderMainViewModel;

            checkComboBox.IsLoading = true; // 标记加载中
            FutureUtils.QueueWorkItem(() =>
            {
                var bizVo = GBiz.ShipperService.GetSimpleList();
                Dispatcher.Invoke(() => { return checkComboBox.IsLoading = false; }); // 取消加载中
                if (!bizVo.Flag) return;

                var shipperVoList = bizVo.Data;                               
                var ovm = vm.Shippers.ToList();
                var isRefresh = false;
                if (shipperVoList!=null && shipperVoList.Count>0)
                {
                    foreach (var shipperVo in shipperVoList)
                    {
                        if (!ovm.Any(x => x.Id == shipperVo.Id))
                        {
                            isRefresh = true;
                            break;
                        }
                    }
                    foreach (var delSV in ovm)
                    {
                        if (shipperVoList.All(x => x.Id != delSV.Id))
                        {
                            isRefresh = true;
                            break;
                        }
                    }
                }
                else if (ovm != null && ovm.Count > 0)
                {
                    isRefresh = true;
                }

                if (isRefresh)
                {
                    // The rebuild is posted with BeginInvoke, so the worker does not wait for the
                    // UI update.
                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // 清除标签
                        foreach (var p in vm.Shippers)
                        {
                            RemoveSearchTags(p);
                        }

                        vm.Shippers.Clear();
                        if (shipperVoList != null && shipperVoList.Count > 0)
                        {
                            foreach (var shipperVo in shipperVoList)
                            {
                                var shipperViewModel = new ShipperViewModel();
                                shipperViewModel.Id = shipperVo.Id;
                                shipperViewModel.Name = shipperVo.Name;
                                vm.Shippers.Add(shipperViewModel);
                            }
                        }
                    }));
                }
            });
        }

        /// <summary>
        /// 发货客户改变事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ChkCboShippers_OnSelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            if (e.Item != null)
            {
                if (e.IsSelected)
                {
                    var svm = e.Item as ShipperViewModel;
                    // Shipper tags are named after the shipper and keyed by its view model, the
                    // same as the other drop-downs.
                    AddSearchTags(svm.Name, e.Item);
                }
                else
                {
                    RemoveSearchTags(e.Item);
                }
            }
        }
        #endregion
        #region 规格
        /// <summary>
        /// 规格下拉框打开事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ChkCboSingleVolumes_OnDropDownOpened(object sender, EventArgs e)
        {
            // Unlike the other drop-downs, single volumes are merged in place. Values for the
            // current date range that are missing get appended, and loaded values that are no
            // longer returned are removed along with their tags, so selections on unchanged values
            // are kept.
            var vm = DataContext as CollectOrderMainViewModel;
            var sTime = vm.StartDateTime?.ToString("yyyy-MM-dd");
            var eTime = vm.EndDateTime?.ToString("yyyy-MM-dd");

            ChkCboSingleVolumes.IsLoading = true; // 标记加载中
            FutureUtils.QueueWorkItem(() =>
            {
                var bizVo = GBiz.CommonService.GetCollectSingleVolumeList(sTime, eTime);
                // BeginInvoke posts all of the result handling to the UI thread without making the
                // worker wait. The loading mark is cleared there even when the call failed.
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    ChkCboSingleVolumes.IsLoading = false;
                    if (!bizVo.Flag) return;
                    var singleVolumeVoList = bizVo.Data;

                    // When the result is null or empty nothing is added or removed, so the earlier
                    // values stay.
                    if (singleVolumeVoList != null && singleVolumeVoList.Count > 0)
                    {
                        foreach (var singleVolume in singleVolumeVoList)
                        {
                            Boolean exist = false;
                            foreach (var sv in vm.SingleVolumes)
                            {
                                // Presence is tested as text: the double is formatted with
                                // Convert.ToString and compared with DataValue.
                                if (sv.DataValue == System.Convert.ToString(singleVolume))
                                {
                                    exist = true;
                                    break;
                                }
                            }

                            if (!exist)
                            {
                                var dTypev = new DataValueViewModel();
                                var name = Convert.ToString(singleVolume);
                                dTypev.DataValue = name;
                                dTypev.DataName = name;
                                vm.SingleVolumes.Add(dTypev);
                            }
                        }

                        // 判断删除的
                        var svmList = vm.SingleVolumes.ToList();
                        // The loop iterates a copy so items can be removed from vm.SingleVolumes
                        // inside it. DataValue is parsed back to a double for the comparison.
                        foreach (var dvv in svmList)
                        {
                            var notExist = !singleVolumeVoList.Any(x => x == System.Convert.ToDouble(dvv.DataValue));

                            #region 状态未改变 && 记录未找到 (比对新数据和已加载的数据有没有变化)
                            if (notExist)
                            {
                                vm.SingleVolumes.Remove(dvv);
                                RemoveSearchTags(dvv);
                            }
                            #endregion
                        }
                    }
                }));
            });
        }

        /// <summary>
        /// 规格改变事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ChkCboSingleVolumes_OnSelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            if (e.Item != null)
            {
                if (e.IsSelected)
                {
                    var dvm = e.Item as DataValueViewModel;
                    // The tag shows DataName, which holds the same text as DataValue.
                    AddSearchTags(dvm.DataName, e.Item);
                }
                else
                {
                    RemoveSearchTags(e.Item);
                }
            }
        }
        #endregion
        #region 收货账户
        /// <summary>
        /// 收货账户打开事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ChkCboAccounts_OnDropDownOpened(object sender, EventArgs e)
        {
            // Same refresh rule as the product and shipper drop-downs, applied to accounts. On a
            // difference, the old accounts' tags are removed and the list is rebuilt with Id and
            // Name.
            var checkComboBox = sender as CheckDropDown;
            var vm = DataContext as CollectOrderMainViewModel;

            checkComboBox.IsLoading = true; // 标记加载中
            FutureUtils.QueueWorkItem(() =>
            {
                var bizVo = GBiz.AccountService.GetSimpleList();
                Dispatcher.Invoke(() => { return checkComboBox.IsLoading = false; }); // 取消加载中
                if (!bizVo.Flag) return;

                
                var accountVoList = bizVo.Data;
                
                var ovm = vm.Accounts.ToList();
                var isRefresh = false;
                if (accountVoList!=null && accountVoList.Count>0)
                {
                    foreach (var accountVo in accountVoList)
                    {
                        if (!ovm.Any(x => x.Id == accountVo.Id))
                        {
                            isRefresh = true;
                            break;
                        }
                    }
                    foreach (var delAV in ovm)
                    {
                        if (accountVoList.All(x => x.Id != delAV.Id))
                        {
                            isRefresh = true;
                            break;
                        }
                    }
                }
                else if (ovm != null && ovm.Count > 0)
                {
                    isRefresh = true;
                }

                if (isRefresh)
                {
                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // 清除标签
                        foreach (var p in vm.Accounts)
                        {
                            RemoveSearchTags(p);
                        }

                        vm.Accounts.Clear();
                        if (accountVoList != null && accountVoList.Count > 0)
                        {
                            foreach (var accountVo in accountVoList)
                            {
                                var accountViewModel = new AccountViewModel();
                                accountViewModel.Id = accountVo.Id;
                                accountViewModel.Name = accountVo.Name;
                                vm.Accounts.Add(accountViewModel);
                            }
                        }
                    }));
                }
            });
        }

        /// <summary>
        /// 收货账户改变事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ChkCboAccounts_OnSelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            if (e.Item != null)
            {
                if (e.IsSelected)
                {
                    var avm = e.Item as AccountViewModel;
                    // Account tags are named after the account and keyed by its view model.
                    AddSearchTags(avm.Name, e.Item);
                }
                else
                {
                    RemoveSearchTags(e.Item);
                }
            }
        }
        #endregion
        #region 订单时间相关
        /// <summary>
        /// 日期选择器发生改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DateRangePicker_OnStartDateTimeChanged(object sender, DateRangeChangeEventArgs e)
        {
            // While _drpLoopBreak is set, changes from the date range picker are not copied to the
            // view model.
            if (_drpLoopBreak)
                return;

            // Copies both ends from the picker, then RefreshDateTimeButton works out which
            // shortcut button to check and refreshes the single-volume list.
            var vm = DataContext as CollectOrderMainViewModel;
            vm.StartDateTime = e.NewStartDateTime;
            vm.EndDateTime = e.NewEndDateTime;

            // 刷新日期按钮
            RefreshDateTimeButton();
        }

        /// <summary>
        /// 刷新日期按钮
        /// </summary>
        public void RefreshDateTimeButton()
        {
            // All four shortcut buttons are cleared first, so at most one of them ends up checked.
            var vm = DataContext as CollectOrderMainViewModel;
            RioBtnToDay.IsChecked = false;
            RioBtnMonth.IsChecked = false;
            RioBtnYear.IsChecked = false;
            RioBtnYesterday.IsChecked = false;

            // An open-ended range checks no button but still refreshes the single-volume list for
            // that range.
            if (vm.StartDateTime == null || vm.EndDateTime == null)
            {
                RefreshSearchSingleVolumes();
                return;
            }

            // Ranges are compared as day strings with fixed time text appended, so only the
            // calendar days of start and end matter. A start at 09:30 today and an end at 18:00
            // today match the today button.
            var startDateTimeStr = vm.StartDateTime.Value.ToString("yyyy-MM-dd 00:00:00");
            var endDateTimeStr = vm.EndDateTime.Value.ToString("yyyy-MM-dd 23:59:59");

            var now = DateTime.Now;
            var thisDayStartDateTimeStr = now.ToString("yyyy-MM-dd 00:00:00");
            var thisDayEndDateTimeStr = now.ToString("yyyy-MM-dd 23:59:59");

            // A match on today, yesterday or this month returns here, before the single-volume
            // refresh at the end. Only a match on this year, or no match at all, reaches that
            // refresh.
            if (thisDayStartDateTimeStr == startDateTimeStr && endDateTimeStr == thisDayEndDateTimeStr)
            {
                RioBtnToDay.IsChecked = true;
                return;
            }

            var yesterdayStartDateTimeStr = now.AddDays(-1).ToString("yyyy-MM-dd 00:00:00");
            var yesterdayEndDateTimeStr = now.AddDays(-1).ToString("yyyy-MM-dd 23:59:59");
            if (yesterdayStartDateTimeStr == startDateTimeStr && endDateTimeStr == yesterdayEndDateTimeStr)
            {
                RioBtnYesterday.IsChecked = true;
                return;
            }

            // now.AddDays(1 - now.Day) moves to day 1 of this month; on day 15 it subtracts 14
            // days. The end takes that day's midnight, adds a month and subtracts one second,
            // which lands on the last day of this month for months of 28 to 31 days.
            var thisMonthStartDateTimeStr = now.AddDays(1 - now.Day).ToString("yyyy-MM-dd 00:00:00");
            var thisMonthEndDateTimeStr = now.AddDays(1 - DateTime.Now.Day).Date.AddMonths(1).AddSeconds(-1).ToString("yyyy-MM-dd 23:59:59");
            if (thisMonthStartDateTimeStr == startDateTimeStr && endDateTimeStr == thisMonthEndDateTimeStr)
            {
                RioBtnMonth.IsChecked = true;
                return;
            }

            // The year range runs from January 1 to one second before January 1 of the next year,
            // which is December 31.
            var thisYearStartDateTimeStr = new DateTime(now.Year, 1, 1).ToString("yyyy-MM-dd 00:00:00");
            var thisYearEndDateTimeStr = new DateTime(now.Year, 1, 1).AddYears(1).AddSeconds(-1).ToString("yyyy-MM-dd 23:59:59");
            if (thisYearStartDateTimeStr == startDateTimeStr && endDateTimeStr == thisYearEndDateTimeStr)
            {
                RioBtnYear.IsChecked = true;
            }

            // 刷新规格可用范围
            RefreshSearchSingleVolumes();
        }

        /// <summary>
        /// The shortcut buttons only set the view model dates. The time of day they carry does not
        /// matter, because queries and RefreshDateTimeButton use only the day.
        /// </summary>
        private void RioBtnToDay_OnClick(object sender, RoutedEventArgs e)
        {
            var vm = DataContext as CollectOrderMainViewModel;
            vm.StartDateTime = DateTime.Now;
            vm.EndDateTime = DateTime.Now;
        }

        private void RioBtnYesterday_OnClick(object sender, RoutedEventArgs e)
        {
            var vm = DataContext as CollectOrderMainViewModel;
            vm.StartDateTime = DateTime.Now.AddDays(-1);
            vm.EndDateTime = DateTime.Now.AddDays(-1);
        }

        private void RioBtnMonth_OnClick(object sender, RoutedEventArgs e)
        {
            var vm = DataContext as CollectOrderMainViewModel;
            // Same month range as RefreshDateTimeButton uses: from day 1 of the current month to
            // its last second.
            vm.StartDateTime = DateTime.Now.AddDays(1 - DateTime.Now.Day);
            vm.EndDateTime = DateTime.Now.AddDays(1 - DateTime.Now.Day).Date.AddMonths(1).AddSeconds(-1);
        }

        private void RioBtnYear_OnClick(object sender, RoutedEventArgs e)
        {
            var vm = DataContext as CollectOrderMainViewModel;
            vm.StartDateTime = new DateTime(DateTime.Now.Year, 1, 1);
            vm.EndDateTime = new DateTime(DateTime.Now.Year, 1, 1).AddYears(1).AddSeconds(-1);
        }

        /// <summary>
        /// 刷新订单时间
        /// </summary>
        private void RefreshDrpOrderTime()
        {
            var vm = DataContext as CollectOrderMainViewModel;
            
            _drpLoopBreak = true;

            _drpLoopBreak = false;
        }
        #endregion


        /// <summary>
        /// 获取已选择的账户Id列表
        /// </summary>
        /// <returns></returns>
        private List<string> GetSearchAccountIdList()
        {
            // Each of these helpers reads the current selection of one check drop-down, keeps the
            // items of the expected view model type and projects their Id. An empty selection
            // yields an empty list, never null.
            return ChkCboAccounts.SelectedItems.OfType<AccountViewModel>().Select(a => a.Id).ToList();
        }
        /// <summary>
        /// 获取已选择的产品Id列表
        /// </summary>
        /// <returns></returns>
        private List<string> GetSearchProductIdList()
        {
            return ChkCboProducts.SelectedItems.OfType<ProductViewModel>().Select(p => p.Id).ToList();
        }

        /// <summary>
        /// 获取已选择的产品特征Id列表
        /// </summary>
        /// <returns></returns>
        private List<string> GetSearchProductFeatureIdList()
        {
            // Projects FeatureId, so this filter narrows by feature rather than by product.
            return ChkCboProductFeatures.SelectedItems.OfType<ProductFeatureViewModel>().Select(pf => pf.FeatureId)
                .ToList();
        }

        /// <summary>
        /// 获取已选择的发货客户Id列表
        /// </summary>
        /// <returns></returns>
        private List<string> GetSearchShipperIdList()
        {
            return ChkCboShippers.SelectedItems.OfType<ShipperViewModel>().Select(s => s.Id).ToList();
        }

        /// <summary>
        /// 获取已选择的规格列表
        /// </summary>
        /// <returns></returns>
        private List<double> GetSearchSingleVolumeList()
        {
            return ChkCboSingleVolumes.SelectedItems.OfType<DataValueViewModel>().Select(s =>Convert.ToDouble(s.DataValue)).ToList();
        }

        #endregion

        #region 编辑订单
        /// <summary>
        /// 编辑按钮点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnEdit_Click(object sender, RoutedEventArgs e)
        {
            // Edit goes through the same permission check and the same remote order-power check as
            // AddOrder, including the 20303 handling, before the edit dialog opens.
            if (!UI.CheckPerms("purchaserSale:collect:update"))
            {
                return;
            }

            var triggerOwner = sender as Button;
            // The clicked button's DataContext is its grid row. The edit dialog always opens for
            // the whole order by Id, even in per-item mode.
            var order = triggerOwner.DataContext as CollectOrderDescViewModel;

            BusyIndicator.Show();
            FutureUtils.QueueWorkItem(() =>
            {
                BizVo bizVo = GBiz.CommonService.CheckOrderPower();

                Dispatcher.Invoke(() => { BusyIndicator.Hide(); });
                if (!bizVo.Flag)
                {
                    Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(bizVo));
                    if (bizVo.Code == 20303)
                    {
                        Dispatcher.Invoke(() => { UI.MainForm.ShowOpenMember(); });
                    }

                    return;
                }

                // ShowEditDetailDialog runs on the UI thread because it creates and shows a
                // dialog.
                Dispatcher.Invoke(() => ShowEditDetailDialog(order.Id));
            });
        }
        #endregion

        #region 删除订单
        /// <summary>
        /// 删除按钮点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnDelete_Click(object sender, RoutedEventArgs e)
        {
            // Delete needs only the permission check; there is no remote order-power check here.
            if (!UI.CheckPerms("purchaserSale:collect:delete"))
            {
                return;
            }

            var triggerOwner = sender as Button;
            var order = triggerOwner.DataContext as CollectOrderDescViewModel;

            // In per-item mode the row is one order item, so the confirm-data dialog gets both the
            // order Id and OrderItemId. In summary mode the whole order goes to ShowDeleteDialog
            // with a null item Id.
            if (!_isDisplayAll)
            {
                if (_collectOrderConfirmDeleteDataDialog == null)
                {
                    _collectOrderConfirmDeleteDataDialog = new CollectOrderConfirmDeleteDataDialog(this);
                }

                _collectOrderConfirmDeleteDataDialog.LoadOrder(order.Id, order.OrderItemId);
                DialogHost.Show(_collectOrderConfirmDeleteDataDialog);
                return;

            }

            ShowDeleteDialog(order.Id, null);
        }
        #endregion

        #region 展开订单
        /// <summary>
        /// 订单按钮点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnInfo_Click(object sender, RoutedEventArgs e)
        {
            var triggerOwner = sender as Button;
            var order = triggerOwner.DataContext as CollectOrderDescViewModel;

            // Opening the info dialog needs no permission check; only the row's order Id is
            // passed.
            ShowInfoDialog(order.Id);
        }
        #endregion

        #region 其它方法
        /// <summary>
        /// The edit dialog is created once and reused, and PrepareEditCollectOrder loads the order
        /// before DialogHost shows it. The method is public so other code holding this page can
        /// open it.
        /// </summary>
        public void ShowEditDetailDialog(string orderId)
        {
            if (_collectOrderDetailEditDialog == null)
            {
                _collectOrderDetailEditDialog = new CollectOrderDetailEditDialog(this);
            }

            _collectOrderDetailEditDialog.PrepareEditCollectOrder(orderId);
            DialogHost.Show(_collectOrderDetailEditDialog);
        }

        /// <summary>
        /// Same create-once pattern for the info dialog, which loads the order before it is shown.
        /// </summary>
        public void ShowInfoDialog(string orderId)
        {
            if (_collectOrderInfoDialog == null)
            {
                _collectOrderInfoDialog = new CollectOrderInfoDialog(this);
            }

            _collectOrderInfoDialog.LoadOrder(orderId);
            DialogHost.Show(_collectOrderInfoDialog);
        }

        /// <summary>
        /// postDeleteAction is assigned on every call, so a call without one clears any action an
        /// earlier caller left on the shared dialog.
        /// </summary>
        public void ShowDeleteDialog(string orderId, string orderItemId, Action<string, string, bool> postDeleteAction = null)
        {
            if (_collectOrderDeleteDialog == null)
            {
                _collectOrderDeleteDialog = new CollectOrderDeleteDialog(this);
            }

            _collectOrderDeleteDialog.OnPostDeleteAction = postDeleteAction;
            _collectOrderDeleteDialog.LoadOrder(orderId, orderItemId);
            DialogHost.Show(_collectOrderDeleteDialog);
        }
        #endregion

        #region 导出操作

        /// <summary>
        /// 导出Excel点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnExportExcel_Click(object sender, RoutedEventArgs e)
        {
            // Export requires its own permission. Cancelling the save dialog ends the method with
            // nothing queued.
            if (!UI.CheckPerms("purchaserSale:collect:export"))
            {
                return;
            }

            var saveFileDialog = new SaveFileDialog();
            saveFileDialog.Filter = "files(*.xlsx)|*.xlsx";
            // The default file name ends in a yyyyMMddHHmmss timestamp, so repeated exports get
            // distinct names unless two are made within the same second.
            saveFileDialog.FileName = "丰收通收购单" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".xlsx";

            if (saveFileDialog.ShowDialog() == true)
            {
                var vm = DataContext as CollectOrderMainViewModel;
                // Filters are read on the UI thread by the same helpers RefreshData uses, so the
                // export follows the current search rather than only the loaded pages.
                var sTime = vm.StartDateTime?.ToString("yyyy-MM-dd");
                var eTime = vm.EndDateTime?.ToString("yyyy-MM-dd"); ;
                var keyword = vm.Keyword;
                string saveFileName = saveFileDialog.FileName;

                var productIdList = GetSearchProductIdList();
                var productFeatureIdList = GetSearchProductFeatureIdList();
                var shipperIdList = GetSearchShipperIdList();
                var accountIdList = GetSearchAccountIdList();
                var singleVolumeList = GetSearchSingleVolumeList();

                // The path is kept on the view model so BtnExcelDownloaded_OnClick can reveal the
                // file in Explorer later.
                vm.SaveFilePath = saveFileName;
                // The work item handle is stored so CancelExcelDownloading can cancel it.
                // ExportLocal writes to saveFileName and reports progress through the callback,
                // which is marshalled to the UI thread.
                _downloadExcelWir = FutureUtils.QueueWorkItem((state) =>
                {
                    var bizVo = GBiz.ExchangeCollectOrderService.ExportLocal(sTime, eTime, keyword, shipperIdList, productIdList, productFeatureIdList, singleVolumeList, accountIdList, saveFileName, (downloadSize, downloadMaxSize, step) =>
                    {
                        Dispatcher.Invoke(() =>
                        {
                            // Step 1 is the first progress report: it sets the maximum and swaps
                            // the export button for the progress area. Every other step only
                            // updates the downloaded size.
                            if (step == 1)
                            {
                                vm.ExcelDownLoadSize = downloadSize;
                                vm.ExcelDownLoadMaxSize = downloadMaxSize;
                                this.BtnExportExcel.Visibility = Visibility.Hidden;
                                this.GrdExcelDownload.Visibility = Visibility.Visible;
                                this.GridExcelDownLoading.Visibility = Visibility.Visible;
                                this.BtnExcelDownloaded.Visibility = Visibility.Hidden;
                            }
                            else
                            {
                                vm.ExcelDownLoadSize = downloadSize;
                            }
                        });
                    });

                    
                    // On failure, progress is reset to 0 of 0 and the export button returns before
                    // the error is reported.
                    if (!bizVo.Flag)
                    {
                        Dispatcher.Invoke(() =>
                        {
                            vm.ExcelDownLoadSize = 0;
                            vm.ExcelDownLoadMaxSize = 0;
                            this.BtnExportExcel.Visibility = Visibility.Visible;
                            this.GrdExcelDownload.Visibility = Visibility.Hidden;
                            this.GridExcelDownLoading.Visibility = Visibility.Hidden;
                            this.BtnExcelDownloaded.Visibility = Visibility.Visible;
                            UIHelper.HandleRemoteResult(bizVo);
                        });

                        return bizVo;
                    }

                    // On success the progress area stays visible with its loading part hidden and
                    // the downloaded button shown, until that button is clicked.
                    Dispatcher.Invoke(() =>
                    {
                        Growl.Success("导出成功");
                        this.BtnExportExcel.Visibility = Visibility.Hidden;
                        this.GrdExcelDownload.Visibility = Visibility.Visible;
                        this.GridExcelDownLoading.Visibility = Visibility.Hidden;
                        this.BtnExcelDownloaded.Visibility = Visibility.Visible;
                    });

                    return bizVo;
                });
            }
        }
        #endregion

        #region 重置操作
        private void BtnReset_OnClick(object sender, RoutedEventArgs e)
        {
            ResetSearch();
        }

        /// <summary>
        /// Resets the keyword, sets the dates to today, checks the today button and clears all five
        /// selections, then refreshes the single-volume list. The order grid is not reloaded until
        /// the next search.
        /// </summary>
        public void ResetSearch()
        {
            var vm = DataContext as CollectOrderMainViewModel;
            vm.Keyword = null;
            vm.StartDateTime = DateTime.Now;
            vm.EndDateTime = DateTime.Now;
            RioBtnToDay.IsChecked = true;
            ChkCboProducts.SelectedItems.Clear();
            ChkCboShippers.SelectedItems.Clear();
            ChkCboAccounts.SelectedItems.Clear();
            ChkCboProductFeatures.SelectedItems.Clear();
            ChkCboSingleVolumes.SelectedItems.Clear();

            RefreshDrpOrderTime();
            RefreshSearchSingleVolumes();
        }
        #endregion

        #region 数据加载
        /// <summary>
        /// 滚动条滚动事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DataGrid_OnScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // Only vertical movement counts, so events with no vertical change never trigger
            // paging.
            var sv = e.OriginalSource as ScrollViewer;
            if (e.VerticalChange != 0)
            {
                var cur = e.VerticalOffset;
                var max = sv.ScrollableHeight;
                // Reaching the exact bottom loads the next page while paging is allowed. An empty
                // page turns paging off until the next RefreshData.
                if (cur == max && _canRefreshPage)
                {
                    RefreshPageData();
                }
            }
        }

        private void RefreshPageData()
        {
            var vm = DataContext as CollectOrderMainViewModel;
            // PageIndex is incremented before the request, so each bottom hit asks for the
            // following page. A failed request still leaves the index advanced.
            var pageIndex = ++vm.PageIndex;
            var pageSize = vm.PageSize;

            var sTime = vm.StartDateTime?.ToString("yyyy-MM-dd");
            var eTime = vm.EndDateTime?.ToString("yyyy-MM-dd");
            var keyword = vm.Keyword;

            var productIdList = GetSearchProductIdList();
            var productFeatureIdList = GetSearchProductFeatureIdList();
            var shipperIdList = GetSearchShipperIdList();
            var accountIdList = GetSearchAccountIdList();
            var singleVolumeList = GetSearchSingleVolumeList();
            // _isDisplayAll is recomputed from the current selections, so changing filters without
            // searching can change the row shape of the pages appended next.
            var isDisplayProductFeatureAll = productFeatureIdList == null ||
                                             productFeatureIdList.Count == 0 ||
                                             productFeatureIdList.Count == vm.ProductFeatures.Count;
            var isDisplaySingleVolumeAll = singleVolumeList == null ||
                                           singleVolumeList.Count == 0 ||
                                           singleVolumeList.Count == vm.SingleVolumes.Count;
            _isDisplayAll = isDisplayProductFeatureAll & isDisplaySingleVolumeAll;

            FutureUtils.QueueWorkItem(() =>
            {
                // Rows from this page are appended, not replacing the grid. A failure is reported
                // through HandleRemoteResult on the UI thread.
                var bizVo = GBiz.ExchangeCollectOrderService.GetAllByPage(sTime, eTime, keyword, shipperIdList, productIdList, productFeatureIdList, singleVolumeList, accountIdList, pageIndex, pageSize);
                if (!bizVo.Flag)
                {
                    Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(bizVo));
                    return;
                }

                var collectOrderVos = bizVo.Data;

                Dispatcher.Invoke(() =>
                {
                    // Rows are built the same way as in RefreshData: one per item when filtered,
                    // otherwise one summed row per order.
                    if (!_isDisplayAll)
                    {
                        foreach (var collectOrderVo in collectOrderVos)
                        {
                            foreach (var itemVo in collectOrderVo.ExchangeOrderItemList)
                            {
                                var collectOrderDescViewModel = new CollectOrderDescViewModel()
                                {
                                    Id = collectOrderVo.Id,
                                    Sn = collectOrderVo.Sn,
                                    FarmerId = collectOrderVo.FarmerId,
                                    FarmerName = collectOrderVo.FarmerName,
                                    FarmerPhone = collectOrderVo.FarmerPhone,
                                    ShipperId = collectOrderVo.ShipperId,
                                    ShipperName = collectOrderVo.ShipperName,
                                    AccountId = collectOrderVo.AccountId,
                                    AccountName = collectOrderVo.AccountName,
                                    ProductId = collectOrderVo.ProductId,
                                    ProductName = collectOrderVo.ProductName,
                                    Source = collectOrderVo.Source.GetValueOrDefault(),

                                    FeatureId = itemVo.FeatureId,
                                    FeatureName = itemVo.FeatureName,
                                    OrderItemId = itemVo.Id,
                                    OrderTime = DateTime.Parse(collectOrderVo.OrderTime).ToString("yyyy-MM-dd"),
                                    Volume = itemVo.Volume.GetValueOrDefault(),
                                    Price = itemVo.Price,
                                    UnitPrice = itemVo.UnitPrice,
                                    SingleVolume = Convert.ToString(itemVo.SingleVolume),
                                };
                                vm.CollectOrders.Add(collectOrderDescViewModel);
                            }
                        }
                    }
                    else
                    {
                        foreach (var collectOrderVo in collectOrderVos)
                        {
                            var itemVoList = collectOrderVo.ExchangeOrderItemList;
                            var volume = itemVoList.Sum(x => x.Volume.GetValueOrDefault());
                            var amount = itemVoList.Sum(x => x.Price.GetValueOrDefault());
                            var avgPrice = volume != 0 ? CalcUtils.DivideRoundValue(amount, volume) : 0;
                            var collectOrderDescViewModel = new CollectOrderDescViewModel()
                            {
                                Id = collectOrderVo.Id,
                                Sn = collectOrderVo.Sn,
                                FarmerId = collectOrderVo.FarmerId,
                                FarmerName = collectOrderVo.FarmerName,
                                FarmerPhone = collectOrderVo.FarmerPhone,
                                ShipperId = collectOrderVo.ShipperId,
                                ShipperName = collectOrderVo.ShipperName,
                                AccountId = collectOrderVo.AccountId,
                                AccountName = collectOrderVo.AccountName,
                                ProductId = collectOrderVo.ProductId,
                                ProductName = collectOrderVo.ProductName,
                                Source = collectOrderVo.Source.GetValueOrDefault(),

                                FeatureId = "",
                                FeatureName = "全部",
                                OrderItemId = "",
                                OrderTime = DateTime.Parse(collectOrderVo.OrderTime).ToString("yyyy-MM-dd"),
                                Volume = volume,
                                Price = amount,
                                UnitPrice = avgPrice,
                                SingleVolume = "全部",
                            };
                            vm.CollectOrders.Add(collectOrderDescViewModel);
                        }
                    }

                    // An empty page disables further paging.
                    if (collectOrderVos == null || collectOrderVos.Count == 0)
                    {
                        _canRefreshPage = false;
                    }
                });
            });
        }
        #endregion

        #region 查看文件所在目录

        private void BtnExcelDownloaded_OnClick(object sender, RoutedEventArgs e)
        {
            // Resets the export area to idle first. Then Explorer is started with the /select
            // argument so it opens the folder with the saved file selected, and a failure to start
            // is shown as an error message.
            var vm = DataContext as CollectOrderMainViewModel;
            vm.ExcelDownLoadSize = 0;
            vm.ExcelDownLoadMaxSize = 0;
            this.BtnExportExcel.Visibility = Visibility.Visible;
            this.GrdExcelDownload.Visibility = Visibility.Hidden;
            this.GridExcelDownLoading.Visibility = Visibility.Hidden;
            this.BtnExcelDownloaded.Visibility = Visibility.Visible;

            try
            {
                Process process = new Process();
                process.StartInfo.FileName = "explorer";
                process.StartInfo.Arguments = "/select, \"" + vm.SaveFilePath + "\"";
                process.Start();

            }
            catch (Exception ex)
            {
                Growl.Error("打不开目标文件夹。原因:" + ex.Message);
            }
        }
        #endregion

        #region 取消下载
        private void BtnDownloadCancel_OnClick(object sender, RoutedEventArgs e)
        {
            // Shows the cancel confirmation dialog, created once and given this page. The export
            // keeps running while the dialog is open.
            if (_collectExportExcelCancelConfirmDialog == null)
            {
                _collectExportExcelCancelConfirmDialog = new CollectExportExcelCancelConfirmDialog(this);
                
            }
            DialogHost.Show(_collectExportExcelCancelConfirmDialog);

        }

        /// <summary>
        /// Cancels the export work item only when one exists that has neither completed nor been
        /// cancelled. Progress and the export buttons are then reset to idle whether or not
        /// anything was cancelled.
        /// </summary>
        public void CancelExcelDownloading()
        {
            if (_downloadExcelWir != null && !_downloadExcelWir.IsCompleted && !_downloadExcelWir.IsCanceled)
            {
                _downloadExcelWir.Cancel();
            }
            var vm = DataContext as CollectOrderMainViewModel;
            vm.ExcelDownLoadSize = 0;
            vm.ExcelDownLoadMaxSize = 0;
            this.BtnExportExcel.Visibility = Visibility.Visible;
            this.GrdExcelDownload.Visibility = Visibility.Hidden;
            this.GridExcelDownLoading.Visibility = Visibility.Hidden;
            this.BtnExcelDownloaded.Visibility = Visibility.Visible;
        }

        #endregion
    }
}
