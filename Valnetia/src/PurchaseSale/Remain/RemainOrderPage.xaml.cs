/*
 * Shows a paged grid of exchange orders with their remaining volume and tonnage, filtered by a
 * date range and by products, shippers and order types chosen in check dropdowns, with each chosen
 * filter mirrored as a removable tag in TagParts. Searching loads page one and a summary of totals
 * at the same time, and scrolling to the bottom of the grid appends the next page until an empty
 * page comes back. The product and shipper dropdowns reload their lists from the server when
 * opened, but only if the set of IDs has changed. Row buttons open collect or sale dialogs, chosen
 * by order type. Every method reads and writes the RemainOrderViewModel taken from DataContext,
 * and the paging methods share the canRefreshPage flag and the cached grid ScrollViewer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using Valnetia.Model;
using Valnetia.Support;
using Valnetia.ViewModels;
using Valnetia.ViewModels.Common;
using Valnetia.Pages.PurchaseSale.Collect;
using Valnetia.Pages.PurchaseSale.Sale;
using Valnetia.Skin.Helper;
using Valnetia.Skin.Windows.Controls;
using Valnetia.SDK.Future;
using Valnetia.ViewModels.PurchaseSale.Remain;
using SeldaTro.Utils;
using Action = Valnetia.SDK.Future.Action;

namespace Valnetia.Pages.PurchaseSale.Remain
{
    /// <summary>
    /// RemainOrderPage.xaml 的交互逻辑
    /// </summary>
	public partial class RemainOrderPage : Border
	{
        #region UI Components
        /// <summary>
        /// Each dialog is created on first use with this page as its owner, then kept and reused.
        /// The Show methods reload its order before every display.
        /// </summary>
        private SaleOrderInfoDialog saleOrderInfoDialog;
        private SaleOrderDetailEditDialog saleOrderDetailDialog;
        private SaleOrderSuccessDialog saleOrderSuccessDialog;
        private SaleOrderDeleteDialog saleOrderDeleteDialog;

        private CollectOrderDetailEditDialog collectOrderDetailDialog;
        private CollectOrderInfoDialog collectOrderInfoDialog;
        private CollectOrderSuccessDialog collectOrderSuccessDialog;
        private CollectOrderDeleteDialog collectOrderDeleteDialog;
        #endregion


        /// <summary>
        /// Static, so it is shared by every instance of this page in the process: only the first
        /// instance to load runs the initial setup.
        /// </summary>
        public static bool FirstRendered = false;
        /// <summary>
        /// Gates infinite scrolling. RefreshData sets it to true, and RefreshPageData sets it to
        /// false when a page comes back empty.
        /// </summary>
        private bool canRefreshPage = true;
        /// <summary>
        /// Filled lazily by GetDataGridScrollViewer and reused afterwards.
        /// </summary>
        private ScrollViewer dataGridScrollViewer;
        public RemainOrderPage()
        {
            InitializeComponent();
        }


        /// <summary>
        /// Loaded can fire again whenever the page re-enters the visual tree, so the FirstRendered
        /// guard keeps this setup to one run.
        /// </summary>
        private void RemainOrderPage_OnLoaded(object sender, RoutedEventArgs e)
        {
            if (!FirstRendered)
            {
                FirstRendered = true;
                var viewModel = DataContext as RemainOrderViewModel;

                // The default range must be set before RefreshData, because RefreshData reads
                // these dates when it builds the query.
                viewModel.StartDateTime = DateUtils.BeginOfCurrentYear();
                viewModel.EndDateTime = DateUtils.EndOfCurrentYear();

                // Neither task is awaited: order types and the first page load in parallel. No
                // filter is selected yet, so the first query has no product, shipper or type
                // restriction.
                RefreshOrderTypes();
                RefreshData();

                // Looks up the grid's ScrollViewer early so it is cached before RefreshData's
                // continuation scrolls it.
                GetDataGridScrollViewer();

            }
        }

        /// <summary>
        /// Runs when tags are closed in the tag bar. The runtime type of each tag's Parameter shows
        /// which dropdown the tag came from, and the same object is then removed from that
        /// dropdown's SelectedItems. Parameters of any other type are ignored.
        /// </summary>
        private void TagParts_OnRemoveTags(List<TagDataViewModel> tagDataViewModels)
        {
            foreach (var tagDataViewModel in tagDataViewModels)
            {
                if (tagDataViewModel.Parameter is ProductViewModel)
                {
                    ChkCboProducts.SelectedItems.Remove(tagDataViewModel.Parameter);
                }
                else if (tagDataViewModel.Parameter is DataValueViewModel)
                {
                    ChkCboOrderTypes.SelectedItems.Remove(tagDataViewModel.Parameter);
                }
                else if (tagDataViewModel.Parameter is ShipperViewModel)
                {
                    ChkCboShippers.SelectedItems.Remove(tagDataViewModel.Parameter);
                }
            }
        }

        /// <summary>
        /// Re-fetches all products each time the dropdown opens and rebuilds the list only when the
        /// ID sets differ. For example, if the existing list is {A,B} and the server returns
        /// {A,B,C}, the first loop finds C. If the server returns {A}, the second loop finds B
        /// missing. An empty or null result rebuilds only when items already exist. An identical
        /// set leaves the list and its selections untouched.
        /// </summary>
        private void ChkCboProducts_OnDropDownOpened(object sender, EventArgs e)
        {
            var checkComboBox = sender as CheckDropDown;
            var viewModel = DataContext as RemainOrderViewModel;


            checkComboBox.IsLoading = true;
            // The service call runs on a queued work item, off the UI thread.
            Valnetia.SDK.Future.FutureUtils.QueueWorkItem(() =>
            {
                var bizProduct = GBiz.ProductService.GetSimpleList(null, -1);
                // Invoked synchronously on the UI thread before the Flag check, so the loading
                // spinner stops even when the call fails.
                Dispatcher.Invoke(() => checkComboBox.IsLoading = false);
                if (!bizProduct.Flag)
                {
                    return;
                }
                var productVos = bizProduct.Data;
                // Snapshot taken on the worker thread so the comparisons below do not enumerate
                // the bound collection.
                List<ProductViewModel> existProductVm = viewModel.Products.ToList();

                Boolean firstFlag = false;
                if (productVos != null && productVos.Count > 0)
                {
                    foreach (var productVo in productVos)
                    {
                        if (!existProductVm.Any(x => x.Id == productVo.Id))
                        {
                            firstFlag = true;
                            break;
                        }
                    }


                    foreach (var productVm in existProductVm)
                    {
                        if (productVos.All(x => x.Id != productVm.Id))
                        {
                            firstFlag = true;
                            break;
                        }

                    }

                }
                else if (existProductVm != null && existProductVm.Count > 0)
                {
                    firstFlag = true;
                }

                if (firstFlag)
                {
                    // The rebuild is marshalled to the UI thread because Products is bound to the
                    // dropdown.
                    Dispatcher.BeginInvoke(new System.Action(() =>
                    {
                        //已选择的产品移除掉为不存在的产品
                        foreach (ProductViewModel product in viewModel.Products)
                        {
                            // Removes the tag of every current product, whether or not it was
                            // selected. RemoveTagByParameter matches by the object itself, so
                            // these tags would no longer match anything once the list holds new
                            // view model instances.
                            RemoveSearchTags(product);
                        }

                        //刷新产品列表
                        viewModel.Products.Clear();
 
                        if (productVos != null && productVos.Count > 0)
                        {
                            foreach (var productVo in productVos)
                            {
                                //产品
                                var product = new ProductViewModel()
                                {
                                    Id = productVo.Id,
                                    Name = productVo.Name
                                };

                                // Each feature's display name combines both names. A feature
                                // "Grade" of product "Coal" shows as "Grade(Coal)".
                                foreach (var featureVo in productVo.ProductFeatures)
                                {
                                    var feature = new ProductFeatureViewModel()
                                    {
                                        FeatureId = featureVo.Id,
                                        FeatureName = featureVo.Name,
                                        Sequence = featureVo.Sequence,
                                        DisplayName = featureVo.Name + "(" + product.Name + ")"
                                    };
                                    product.ProductFeatures.Add(feature);
                                }

                                viewModel.Products.Add(product);
                            }
                        }
                    }));
                }
            }, WorkItemPriority.Normal);
        }

        /// <summary>
        /// The view model object itself becomes the tag's parameter. Deselecting, or
        /// TagParts_OnRemoveTags, later finds the tag or the selection through that same object.
        /// </summary>
        private void ChkCboProducts_OnSelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            if (e.Item != null)
            {
                if (e.IsSelected)
                {
                    AddSearchTags((e.Item as ProductViewModel).Name, e.Item);
                }
                else
                {
                    RemoveSearchTags(e.Item);
                }
            }
        }

        /// <summary>
        /// Same diff-then-rebuild flow as the product dropdown, for shippers, which have no
        /// features.
        /// </summary>
        private void ChkCboShippers_OnDropDownOpened(object sender, EventArgs e)
        {
            var checkComboBox = sender as CheckDropDown;
            var viewModel = DataContext as RemainOrderViewModel;
            checkComboBox.IsLoading = true;
            Valnetia.SDK.Future.FutureUtils.QueueWorkItem(() =>
            {
                var bizVo = GBiz.ShipperService.GetSimpleList(-1);
                Dispatcher.Invoke(() => checkComboBox.IsLoading = false);

                if (!bizVo.Flag)
                {
                    return;
                }
                var shipperVos = bizVo.Data;
                List<ShipperViewModel> oldSVM = viewModel.Shippers.ToList();

                Boolean firstFlag = false;
                if (shipperVos != null && shipperVos.Count > 0)
                {
                    foreach (var shipperVo in shipperVos)
                    {
                        // If the server returns a shipper ID missing from the snapshot, the list
                        // is stale.
                        if (!oldSVM.Any(x => x.Id == shipperVo.Id))
                        {
                            firstFlag = true;
                            break;
                        }
                    }

                    foreach (var delSV in oldSVM)
                    {
                        // If an existing shipper is no longer returned by the server, the list is
                        // stale.
                        if (shipperVos.All(x => x.Id != delSV.Id))
                        {
                            firstFlag = true;
                            break;
                        }

                    }

                }
                else if (oldSVM != null && oldSVM.Count > 0)
                {
                    firstFlag = true;
                }

                if (firstFlag)
                {
                    // Tags for all current shippers are removed before the list is replaced with
                    // fresh instances.
                    Dispatcher.BeginInvoke(new System.Action(() =>
                    {
                        //已选择的移除掉为不存在的工厂
                        foreach (ShipperViewModel shipper in viewModel.Shippers)
                        {
                            RemoveSearchTags(shipper);
                        }

                        //刷新工厂信息
                        viewModel.Shippers.Clear();

                        if (shipperVos != null && shipperVos.Count > 0)
                        {
                            foreach (var shipperVo in shipperVos)
                            {
                                //工厂
                                var shipper = new ShipperViewModel()
                                {
                                    Id = shipperVo.Id,
                                    Name = shipperVo.Name
                                };

                                viewModel.Shippers.Add(shipper);
                            }
                        }
                    }));
                }
            }, WorkItemPriority.Normal);
        }

        /// <summary>
        /// Mirrors the shipper selection into the tag bar, keyed by the ShipperViewModel instance.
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
        /// Order type tags are labelled with DataName. The DataValueViewModel instance is the key
        /// used to remove the tag later.
        /// </summary>
        private void ChkCboOrderTypes_OnSelectionChanged(object sender, ItemSelectionChangedEventArgs e)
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
        }

        /// <summary>
        /// The parameter object is the key that TagParts uses to match tags, so adding and removing
        /// must pass the same instance.
        /// </summary>
        public void AddSearchTags(String tagName, object mv)
        {
            TagParts.AddTagByParameter(tagName, mv);
        }

        public void RemoveSearchTags(object mv)
        {
            TagParts.RemoveTagByParameter(mv);
        }

        /// <summary>
        /// Starts a new search: it resets to page one, re-enables scroll paging and requests the
        /// list and the summary at the same time. The filters and dates are read here, on the
        /// calling UI thread, before Task.Run, because the background lambdas must not touch
        /// controls. A null date becomes a null string. The continuations use the synchronization
        /// context captured at call time, so this must be called from the UI thread. The returned
        /// task is the raw service call, not the grid update.
        /// </summary>
        public Task<BizVo<List<ExchangeOrderTraderVo>>> RefreshData()
        {
            var viewModel = DataContext as RemainOrderViewModel;
            var sTime = viewModel.StartDateTime?.ToString("yyyy-MM-dd");
            var eTime = viewModel.EndDateTime?.ToString("yyyy-MM-dd");

            // The assignment both resets the view model's PageIndex and gives the request page 1.
            var pageIndex = viewModel.PageIndex = 1;
            var pageSize = viewModel.PageSize;

            canRefreshPage = true;

            var productIdList = this.GetSearchProductIdList();
            var orderTypeList = this.GetSearchOrderTypeList();
            var shipperIdList = this.GetSearchShipperIdList();

            var mainTask = Task.Run(() => GBiz.ExchangeRemainService.GetTraderListBy(sTime,eTime,shipperIdList, productIdList, orderTypeList, pageIndex, pageSize));

            mainTask.ContinueWith(task =>
            {
                if (task.IsCompleted)
                {
                    var result = task.Result;
                    // On failure the grid keeps its old rows. The error is reported once, by the
                    // WhenAll continuation below.
                    if (!result.Flag)
                    {
                        return;
                    }

                    var traderVos = result.Data;
                    // Page one replaces the grid contents, unlike RefreshPageData, which appends.
                    viewModel.ExchangeOrders.Clear();

                    foreach (ExchangeOrderTraderVo traderVo in traderVos)
                    {
                        var vm = new ExchangeOrderInfoViewModel()
                        {
                            Id = traderVo.Id,
                            Sn = traderVo.Sn,
                            ProductId = traderVo.ProductId,
                            ProductName = traderVo.ProductName,
                            OrderType = traderVo.OrderType,
                            ShipperId = traderVo.ShipperId,
                            ShipperName = traderVo.ShipperName,
                            Source = traderVo.Source,
                            OrderTime = traderVo.OrderTime.YmhHmsToYmh(),
                            TotalVolume = traderVo.TotalVolume,
                            RemainVolume = traderVo.RemainVolume,
                            RemainTunnage = traderVo.RemainTonnage
                            
                        };


                        viewModel.ExchangeOrders.Add(vm);
                    }

                    // After the rows are replaced, the grid is scrolled back to the top to show
                    // the first result.
                    var scrollViewer = GetDataGridScrollViewer();
                    scrollViewer.ScrollToTop();
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());


            var summaryTask = Task.Run(() => GBiz.ExchangeRemainService.GetTraderSummaryBy(sTime, eTime, shipperIdList, productIdList, orderTypeList));
            // Shown after both requests have started. Only the WhenAll continuation hides it, once
            // both have finished.
            BusyIndicator.Show(null, null);
            summaryTask.ContinueWith(task =>
            {
                if (task.IsCompleted)
                {
                    var result = task.Result;
                    if (!result.Flag)
                    {
                        return;
                    }

                    var summaryVo = result.Data;
                    // A missing summary is replaced by a default object, so the totals are
                    // overwritten with its default values instead of keeping the previous search's
                    // numbers.
                    if (summaryVo == null)
                    {
                        summaryVo = new ExchangeOrderTraderSummaryVo();
                    }


                    viewModel.TotalCollectOrderNumber = summaryVo.TotalCollectOrderNumber;
                    viewModel.TotalCollectVolume = summaryVo.TotalCollectVolume;
                    viewModel.TotalShipperNumber = summaryVo.TotalShipperNumber;
                    viewModel.TotalProductNumber = summaryVo.TotalProductNumber;

                    viewModel.TotalSaleVolume = summaryVo.TotalSaleVolume;
                    viewModel.TotalSaleOrderNumber = summaryVo.TotalSaleOrderNumber;

                    viewModel.TotalOrderNumber = summaryVo.TotalOrderNumber;
                    viewModel.TotalRemainVolume = summaryVo.TotalRemainVolume;
                    viewModel.TotalRemainTunnage = summaryVo.TotalRemainTunnage;

                }
            }, TaskScheduler.FromCurrentSynchronizationContext());

            // Hides the busy indicator and reports at most one failure. The list result is checked
            // first, so if both calls fail, only the list's error reaches HandleRemoteResult.
            Task.WhenAll(mainTask, summaryTask).ContinueWith(task =>
            {
                BusyIndicator.Hide(null);
                var result = mainTask.Result;
                if (!result.Flag)
                {
                    UIHelper.HandleRemoteResult(result);
                    return;
                }

                var summaryResult = summaryTask.Result;
                if (!summaryResult.Flag)
                {
                    UIHelper.HandleRemoteResult(summaryResult);
                    return;
                }

            }, TaskScheduler.FromCurrentSynchronizationContext());
            return mainTask;
        }

        /// <summary>
        /// Replaces the product list outright, with no ID diff, no tag cleanup and no features. A
        /// failed call is reported through HandleRemoteResult.
        /// </summary>
        public Task<BizVo<List<ProductVo>>> RefreshSearchProducts()
        {
            var viewModel = DataContext as RemainOrderViewModel;

            var bizTask = Task.Run(() => GBiz.ProductService.GetSimpleList(null, -1));
            bizTask.ContinueWith(task =>
            {
                if (task.IsCompleted)
                {
                    var result = task.Result;
                    if (!result.Flag)
                    {
                        UIHelper.HandleRemoteResult(result);
                        return;
                    }

                    var products = result.Data;
                    viewModel.Products.Clear();

                    if (products != null && products.Count > 0)
                    {
                        foreach (var product in products)
                        {
                            var vm = new ProductViewModel()
                            {
                                Id = product.Id,
                                Name = product.Name
                            };

                            viewModel.Products.Add(vm);
                        }
                    }
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());

            return bizTask;
        }

        /// <summary>
        /// Replaces the shipper list outright. Unlike RefreshSearchProducts, a failed call returns
        /// without any report.
        /// </summary>
        public Task<BizVo<List<ShipperVo>>> RefreshSearchShippers()
        {
            var viewModel = DataContext as RemainOrderViewModel;

            var bizTask = Task.Run(() => GBiz.ShipperService.GetSimpleList(-1));
            bizTask.ContinueWith(task =>
            {
                if (task.IsCompleted)
                {
                    var result = task.Result;
                    if (!result.Flag)
                    {
                        return;
                    }

                    var shippers = result.Data;
                    viewModel.Shippers.Clear();

                    if (shippers != null && shippers.Count > 0)
                    {
                        foreach (var shipper in shippers)
                        {
                            var vm = new ShipperViewModel()
                            {
                                Id = shipper.Id,
                                Name = shipper.Name
                            };

                            viewModel.Shippers.Add(vm);
                        }
                    }
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());

            return bizTask;
        }
        /// <summary>
        /// GetOrderTypes returns a plain list with no success flag. A null or empty result leaves
        /// OrderTypes empty after the clear.
        /// </summary>
        public Task<List<DataConstantVo>> RefreshOrderTypes()
        {
            var viewModel = DataContext as RemainOrderViewModel;

            var bizTask = Task.Run(() => GBiz.DataConstantService.GetOrderTypes());
            bizTask.ContinueWith(task =>
            {
                if (task.IsCompleted)
                {
                    var results = task.Result;
                    viewModel.OrderTypes.Clear();

                    if (results != null && results.Count > 0)
                    {
                        foreach (var result in results)
                        {
                            var vm = new DataValueViewModel()
                            {
                                DataName = result.DataName,
                                DataValue = result.DataValue
                            };

                            viewModel.OrderTypes.Add(vm);
                        }
                    }
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());

            return bizTask;
        }

        /// <summary>
        /// The filter lists are built from the dropdowns' current SelectedItems. OfType skips any
        /// item of another type.
        /// </summary>
        private List<string> GetSearchProductIdList()
        {
            return ChkCboProducts.SelectedItems.OfType<ProductViewModel>().Select(p => p.Id).ToList();
        }

        private List<int> GetSearchOrderTypeList()
        {
            // DataValue is converted to an int for the query, so a value of "2" is sent as 2.
            return ChkCboOrderTypes.SelectedItems.OfType<DataValueViewModel>().Select(pf => Convert.ToInt32(pf.DataValue)).ToList();
        }

        private List<string> GetSearchShipperIdList()
        {
            return ChkCboShippers.SelectedItems.OfType<ShipperViewModel>().Select(s => s.Id).ToList();
        }

        /// <summary>
        /// A search always restarts from page one. The task is not awaited.
        /// </summary>
        private void BtnSearch_Click(object sender, RoutedEventArgs e)
        {
            this.RefreshData();
        }

        /// <summary>
        /// Infinite scroll. Only vertical movement counts, and the next page loads when the offset
        /// reaches ScrollableHeight exactly. For example, with ScrollableHeight 800, an offset of
        /// 800 triggers a load, while 799.5 does not.
        /// </summary>
        private void DataGrid_OnScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            ScrollViewer scrollViewer = e.OriginalSource as ScrollViewer;
            if (e.VerticalChange != 0)
            {
                Double currVer = e.VerticalOffset;
                Double screenVer = scrollViewer.ScrollableHeight;
                if (currVer == screenVer)
                {
                    // Once an empty page has been seen, further bottom hits send no requests until
                    // RefreshData re-enables paging.
                    if (canRefreshPage)
                    {
                        this.RefreshPageData();
                    }
                }
            }
        }


        /// <summary>
        /// Loads the next page with the same filters and appends it to the grid. PageIndex is
        /// incremented before the request, so a grid showing page 1 asks for page 2.
        /// </summary>
        private Task<BizVo<List<ExchangeOrderTraderVo>>> RefreshPageData()
        {
            var viewModel = DataContext as RemainOrderViewModel;
            var sTime = viewModel.StartDateTime?.ToString("yyyy-MM-dd");
            var eTime = viewModel.EndDateTime?.ToString("yyyy-MM-dd");

            // The compound assignment stores the new index in the view model and also passes it to
            // the request.
            var pageIndex = viewModel.PageIndex += 1;
            var pageSize = viewModel.PageSize;

            var productIdList = this.GetSearchProductIdList();
            var orderTypeList = this.GetSearchOrderTypeList();
            var shipperIdList = this.GetSearchShipperIdList();

            var mainTask = Task.Run(() => GBiz.ExchangeRemainService.GetTraderListBy(sTime, eTime, shipperIdList, productIdList, orderTypeList, pageIndex, pageSize));

            mainTask.ContinueWith(task =>
            {
                if (task.IsCompleted)
                {
                    var result = task.Result;
                    if (!result.Flag)
                    {
                        // Unlike the first-page load, a failed page is reported directly here.
                        UIHelper.HandleRemoteResult(result);
                        return;
                    }

                    var traderVos = result.Data;

                    foreach (ExchangeOrderTraderVo traderVo in traderVos)
                    {
                        var vm = new ExchangeOrderInfoViewModel()
                        {
                            Id = traderVo.Id,
                            Sn = traderVo.Sn,
                            ProductId = traderVo.ProductId,
                            ProductName = traderVo.ProductName,
                            OrderType = traderVo.OrderType,
                            ShipperId = traderVo.ShipperId,
                            ShipperName = traderVo.ShipperName,
                            Source = traderVo.Source,
                            OrderTime = traderVo.OrderTime.YmhHmsToYmh(),
                            TotalVolume = traderVo.TotalVolume,
                            RemainVolume = traderVo.RemainVolume,
                            RemainTunnage = traderVo.RemainTonnage
                        };


                        viewModel.ExchangeOrders.Add(vm);
                    }

                    // An empty page marks the end of the results and stops further paging
                    // requests.
                    if (traderVos == null || traderVos.Count == 0)
                    {
                        canRefreshPage = false;
                    }

                }
            }, TaskScheduler.FromCurrentSynchronizationContext());

            return mainTask;
        }

        /// <summary>
        /// Looks up the ScrollViewer in the DataGrid's visual tree on first use. A null result is
        /// not cached, so the lookup is tried again on the next call.
        /// </summary>
        private ScrollViewer GetDataGridScrollViewer()
        {
            if (dataGridScrollViewer == null)
            {
                dataGridScrollViewer = VisualHelper.GetChild<ScrollViewer>(DgExchangeOrderTraders);
            }

            return dataGridScrollViewer;
        }

        /// <summary>
        /// Clears every filter and resets the dates to the current year without reloading. The grid
        /// changes only after the next search.
        /// </summary>
        private void BtnReset_OnClick(object sender, RoutedEventArgs e)
        {
            ChkCboProducts.SelectedItems.Clear();
            ChkCboShippers.SelectedItems.Clear();
            ChkCboOrderTypes.SelectedItems.Clear();

            var viewModel = DataContext as RemainOrderViewModel;
            viewModel.StartDateTime = DateUtils.BeginOfCurrentYear();
            viewModel.EndDateTime = DateUtils.EndOfCurrentYear();
        }

        #region Order Functions
        /// <summary>
        /// 明细
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnInfo_Click(object sender, RoutedEventArgs e)
        {
            // Each row's button inherits the row's ExchangeOrderInfoViewModel as its DataContext.
            var exchangeOrderInfoView = (sender as Button).DataContext as ExchangeOrderInfoViewModel;
            this.ShowInfoDialog(exchangeOrderInfoView);
        }

        /// <summary>
        /// 修改交易订单
        /// </summary>
        public void ShowEditDetailDialog(String orderId, int orderType)
        {
            // Any order type other than Collect goes to the sale editor. The other Show methods
            // instead check for Sale explicitly and open nothing for other values.
            if (orderType == (int)ExchangeOrderType.Collect)
            {
                if (collectOrderDetailDialog == null)
                {
                    collectOrderDetailDialog = new CollectOrderDetailEditDialog(this);
                }

                // Prepare is called on every show, so the reused dialog always shows the requested
                // order.
                collectOrderDetailDialog.PrepareEditCollectOrder(orderId);
                DialogHost.Show(collectOrderDetailDialog);
            }
            else
            {
                if (saleOrderDetailDialog == null)
                {
                    saleOrderDetailDialog = new SaleOrderDetailEditDialog(this);
                }

                saleOrderDetailDialog.PrepareEditSaleOrder(orderId);
                DialogHost.Show(saleOrderDetailDialog);
            }
        }

        /// <summary>
        /// 审核通过
        /// </summary>
        public void ShowSuccessDialog(String orderId, int orderType,String orderSn)
        {
            // Only Collect and Sale open a dialog. Any other order type does nothing.
            if (orderType == (int)ExchangeOrderType.Collect)
            {
                if (collectOrderSuccessDialog == null)
                {
                    collectOrderSuccessDialog = new CollectOrderSuccessDialog(this);
                }
                // The dialog is reused, so the order is loaded again before each display.
                collectOrderSuccessDialog.LoadCollectOrder(orderId);
                DialogHost.Show(collectOrderSuccessDialog);
            }
            else if (orderType == (int)ExchangeOrderType.Sale)
            {
                if (saleOrderSuccessDialog == null)
                {
                    saleOrderSuccessDialog = new SaleOrderSuccessDialog(this);
                }

                saleOrderSuccessDialog.LoadSaleOrder(orderId);
                DialogHost.Show(saleOrderSuccessDialog);
            }
        }


        /// <summary>
        /// 订单明细
        /// </summary>
        public void ShowInfoDialog(ExchangeOrderInfoViewModel exchangeOrderInfoView)
        {
            // The order ID and type come from the grid row. The type chooses between the collect
            // and sale info dialogs.
            String orderId = exchangeOrderInfoView.Id;

            if (exchangeOrderInfoView.OrderType == (int)ExchangeOrderType.Collect)
            {
                if (collectOrderInfoDialog == null)
                {
                    collectOrderInfoDialog = new CollectOrderInfoDialog(this);
                }

                collectOrderInfoDialog.LoadOrder(orderId);
                DialogHost.Show(collectOrderInfoDialog);
            }
            else if (exchangeOrderInfoView.OrderType == (int)ExchangeOrderType.Sale)
            {
                if (saleOrderInfoDialog == null)
                {
                    saleOrderInfoDialog = new SaleOrderInfoDialog(this);
                }

                saleOrderInfoDialog.LoadOrder(orderId);
                DialogHost.Show(saleOrderInfoDialog);
            }
        }
        /// <summary>
        /// Action here is the Valnetia.SDK.Future alias imported at the top, not System.Action. The
        /// callback is assigned on every call, including null, so a callback from an earlier delete
        /// cannot carry over to the next one on the reused dialog.
        /// </summary>
        public void ShowDeleteDialog(String orderId, int orderType, String orderItemId, Action<String, String, bool> postDeleteAction = null)
        {
            if (orderType == (int)ExchangeOrderType.Collect)
            {
                if (collectOrderDeleteDialog == null)
                {
                    collectOrderDeleteDialog = new CollectOrderDeleteDialog(this);
                }

                collectOrderDeleteDialog.OnPostDeleteAction = postDeleteAction;

                // The dialog receives both the order ID and the item ID for the delete.
                collectOrderDeleteDialog.LoadOrder(orderId, orderItemId);
                DialogHost.Show(collectOrderDeleteDialog);
            }
            else if (orderType == (int)ExchangeOrderType.Sale)
            {
                if (saleOrderDeleteDialog == null)
                {
                    saleOrderDeleteDialog = new SaleOrderDeleteDialog(this);
                }

                saleOrderDeleteDialog.OnPostDeleteAction = postDeleteAction;

                saleOrderDeleteDialog.LoadOrder(orderId, orderItemId);
                DialogHost.Show(saleOrderDeleteDialog);
            }

        }


        #endregion

	}
}
