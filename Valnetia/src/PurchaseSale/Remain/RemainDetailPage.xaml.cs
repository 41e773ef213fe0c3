/*
 * Runs the remain detail query page, which filters rows by shipper, product, feature and date
 * range and shows them in a data grid with summary totals. The three check drop-downs fetch their
 * lists on background work items and swap them in on the dispatcher only when the set of ids has
 * changed. Each selection is mirrored as a tag in TagParts, and removing a tag deselects the
 * matching item. RefreshData reloads page 1 and the totals together, and scrolling to the bottom
 * calls RefreshPageData, which appends later pages until an empty page turns paging off. The
 * searching flag keeps the initial load and the search button from starting overlapping full
 * queries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using Valnetia.SDK.Future;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;
using Valnetia.Pages.Common;
using Valnetia.ViewModels;
using Valnetia.ViewModels.Common;
using Valnetia.ViewModels.PurchaseSale;
using Valnetia.ViewModels.PurchaseSale.Remain;
using SeldaTro.Utils;
using System.Threading.Tasks;

namespace Valnetia.Pages.PurchaseSale.Remain
{
    /// <summary>
    /// RemainDetailPage.xaml 的交互逻辑
    /// </summary>
    public partial class RemainDetailPage : Border
    {
        /// <summary>
        /// Cached on first use by GetDataGridScrollViewer, which searches the DgRemainDetails
        /// visual tree once; RefreshData uses it to scroll back to the top after reloading.
        /// </summary>
        private ScrollViewer dataGridScrollViewer;
        /// <summary>
        /// Created on the first info click and reused for every later click; each use reloads it
        /// through LoadOrder.
        /// </summary>
        private RemainInfoDialog remainInfoDialog;

        /// <summary>
        /// True while a full query started by Loaded or the search button is running, so a second
        /// click is ignored. It is cleared on the UI context when the row query task finishes.
        /// </summary>
        private bool searching;
        /// <summary>
        /// Static, so it is shared by every instance: once any instance has loaded, later instances
        /// and later Loaded events skip the initial product load, default dates and first query.
        /// </summary>
        public static bool FirstRendered = false;

        /// <summary>
        /// Gate for scroll paging: RefreshData sets it to true, and RefreshPageData sets it to
        /// false once a page comes back null or empty, so no more pages are requested for the
        /// current filter.
        /// </summary>
        private bool canNextRefreshPage = true;
        public RemainDetailPage()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Loaded can fire more than once, so the static flag limits setup to the first time. Dates
        /// are set before RefreshData because RefreshData reads the range from the view model.
        /// </summary>
        private void RemainDetailPage_OnLoaded(object sender, RoutedEventArgs e)
        {
            if (!FirstRendered)
            {
                FirstRendered = true;
                this.RefreshSearchProducts();
                // DataContext must already be a RemainDetailViewModel here, because the next lines
                // dereference the cast without a check.
                RemainDetailViewModel viewModel = this.DataContext as RemainDetailViewModel;
                viewModel.StartDateTime = DateUtils.BeginOfCurrentYear();
                viewModel.EndDateTime = DateUtils.EndOfCurrentYear();
                if (!searching)
                {
                    this.searching = true;
                    // The continuation runs on the UI context, so searching is reset on the UI
                    // thread. RefreshData returns only the row task, so the flag clears when the
                    // rows arrive, whether or not the summary has finished.
                    this.RefreshData().ContinueWith(task =>
                    {
                        this.searching = false;
                    },TaskScheduler.FromCurrentSynchronizationContext());
                }
            }
        }

        /// <summary>
        /// Lazy lookup; it must first run after the grid's template has been applied, otherwise no
        /// ScrollViewer child exists yet to find.
        /// </summary>
        private ScrollViewer GetDataGridScrollViewer()
        {
            if (this.dataGridScrollViewer == null)
            {
                this.dataGridScrollViewer = Skin.Helper.VisualHelper.GetChild<ScrollViewer>(this.DgRemainDetails);
            }
            return this.dataGridScrollViewer;
        }

        /// <summary>
        /// Reloads the shipper list each time the drop-down opens. The spinner is set on the UI
        /// thread, the fetch runs as a lowest-priority work item, and the list is replaced only if
        /// the ids differ.
        /// </summary>
        private void ChkCboShippers_OnDropDownOpened(object sender, EventArgs e)
        {
            CheckDropDown checkComboBox = sender as CheckDropDown;
            RemainDetailViewModel viewModel = this.DataContext as RemainDetailViewModel;
            checkComboBox.IsLoading = true;
            FutureUtils.QueueWorkItem(new SDK.Future.Action(() =>
            {
                // Runs on the worker thread; the service call blocks only that thread.
                BizVo<List<ShipperVo>> pbshipperVoOut = GBiz.ShipperService.GetSimpleList();
                // The spinner is cleared before Flag is checked, so it also stops when the fetch
                // fails.
                this.Dispatcher.Invoke(() => checkComboBox.IsLoading = false);
                if (!pbshipperVoOut.Flag)
                {
                    // On failure the current list and its selections are kept as they are.
                    return;
                }
                List<ShipperVo> shipperVoList = pbshipperVoOut.Data;
                //判断是否有差异
                List<ShipperViewModel> oldShippers = viewModel.Shippers.ToList();
                // Set when the two id sets differ in either direction. Example: old {A, B}, new
                // {A, C}: C is missing from old, so the first loop sets it. Only ids are compared,
                // so a shipper renamed under the same id causes no replacement.
                bool changed = false;
                if ((shipperVoList != null) && (shipperVoList.Count > 0))
                {
                    //新数据是否有老数据没有的项
                    foreach (ShipperVo shipperVo in shipperVoList)
                    {
                        if (!oldShippers.Any(x => x.Id == shipperVo.Id))
                        {
                            changed = true;
                            break;
                        }
                    }
                    //老数据是否有新数据没有的项
                    foreach (ShipperViewModel delSV in oldShippers)
                    {
                        if (shipperVoList.All(x => x.Id != delSV.Id))
                        {
                            changed = true;
                            break;
                        }
                    }
                }
                else
                {
                    // A null or empty result counts as a change only if there was something to
                    // remove.
                    if ((oldShippers != null) && (oldShippers.Count > 0))
                    {
                        changed = true;
                    }
                }
                //如有变化，则替换数据 
                if (changed)
                {
                    // BeginInvoke queues the swap on the UI thread without making the worker wait
                    // for it.
                    this.Dispatcher.BeginInvoke(new System.Action(() =>
                    {
                        // Tags are keyed by the view model objects themselves, so they must be
                        // removed while those objects are still at hand, before Clear drops them.
                        foreach (ShipperViewModel svm in viewModel.Shippers)
                        {
                            //首先先把Tags中的对应的也清掉
                            this.RemoveSearchTags(svm);
                        }
                        //已选择的项全部清掉
                        viewModel.Shippers.Clear();
                        if ((shipperVoList != null) && (shipperVoList.Count > 0))
                        {
                            foreach (ShipperVo shipperVo in shipperVoList)
                            {
                                // The items are new instances, so earlier selections and tags do
                                // not carry over to the rebuilt list.
                                ShipperViewModel shipperViewModel = new ShipperViewModel();
                                shipperViewModel.Id = shipperVo.Id;
                                shipperViewModel.Name = shipperVo.Name;
                                viewModel.Shippers.Add(shipperViewModel);
                            }
                        }
                    }));
                }
            }
                 ), WorkItemPriority.Lowest);
        }

        /// <summary>
        /// A selected shipper adds a tag showing its name and keyed by the item object; deselecting
        /// removes the tag by that same object.
        /// </summary>
        private void ChkCboShippers_OnSelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            if(e.Item == null) return;
            if (e.IsSelected)
            {
                this.AddSearchTags((e.Item as ShipperViewModel).Name, e.Item);
            }
            else
            {
                this.RemoveSearchTags(e.Item);
            }
        }

        /// <summary>
        /// Same pattern as the shipper drop-down: spinner, lowest-priority fetch, an id-set
        /// comparison, and a swap on the dispatcher only if the ids changed.
        /// </summary>
        private void ChkCboProducts_OnDropDownOpened(object sender, EventArgs e)
        {
            CheckDropDown checkComboBox = sender as CheckDropDown;
            RemainDetailViewModel viewModel = this.DataContext as RemainDetailViewModel;
            checkComboBox.IsLoading = true;
            FutureUtils.QueueWorkItem(new SDK.Future.Action(() =>
            {
                BizVo<List<ProductVo>> productVoOut = GBiz.ProductService.GetSimpleList();
                this.Dispatcher.Invoke(() => checkComboBox.IsLoading = false);
                if (!productVoOut.Flag)
                {
                    return;
                }
                List<ProductVo> productVoList = productVoOut.Data;
                //判断是否有差异
                List<ProductViewModel> oldProducts = viewModel.Products.ToList();
                bool changed = false;
                if ((productVoList != null) && (productVoList.Count > 0))
                {
                    //新数据是否有老数据没有的项
                    foreach (ProductVo productVo in productVoList)
                    {
                        if (!oldProducts.Any(x => x.Id == productVo.Id))
                        {
                            changed = true;
                            break;
                        }
                    }
                    //老数据是否有新数据没有的项
                    foreach (ProductViewModel productViewModel in oldProducts)
                    {
                        if (productVoList.All(x => x.Id != productViewModel.Id))
                        {
                            changed = true;
                            break;
                        }
                    }
                }
                else
                {
                    if ((oldProducts != null) && (oldProducts.Count > 0))
                    {
                        changed = true;
                    }
                }
                //如有变化，则替换数据 
                if (changed)
                {
                    // Tags for the old products are removed first, then the list is rebuilt from
                    // fresh objects, which leaves nothing selected.
                    this.Dispatcher.BeginInvoke(new System.Action(() =>
                    {
                        foreach (ProductViewModel pvm in viewModel.Products)
                        {
                            //首先先把Tags中的对应的也清掉
                            this.RemoveSearchTags(pvm);
                        }
                        //已选择的项全部清掉
                        viewModel.Products.Clear();
                        if ((productVoList != null) && (productVoList.Count > 0))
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
            }
                 ), WorkItemPriority.Lowest);
        }

        /// <summary>
        /// Unlike the other selection handlers, this one always refreshes the feature list
        /// afterwards, even when Item is null, because the feature list depends on which products
        /// are selected.
        /// </summary>
        private void ChkCboProducts_OnSelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            if (e.Item != null)
            {
                if (e.IsSelected)
                {
                    this.AddSearchTags((e.Item as ProductViewModel).Name, e.Item);
                }
                else
                {
                    this.RemoveSearchTags(e.Item);
                }
            }
            this.RefreshProductFeature();
        }

        /// <summary>
        /// The feature list is fetched again each time the drop-down opens, using the current
        /// product selection.
        /// </summary>
        private void ChkCboFeatures_OnDropDownOpened(object sender, EventArgs e)
        {
            this.RefreshProductFeature();
        }

        /// <summary>
        /// Fetches the features for the selected products and replaces ProductFeatures when the id
        /// sets differ or the result is empty. The product ids are read on the UI thread before the
        /// work item is queued.
        /// </summary>
        public void RefreshProductFeature()
        {

            RemainDetailViewModel viewModel = this.DataContext as RemainDetailViewModel;
            List<string> productIdList = this.GetSearchProductIdList();
            this.ChkCboProductFeatures.IsLoading = true;
            FutureUtils.QueueWorkItem(new SDK.Future.Action(() =>
            {
                BizVo<List<ProductFeatureVo>> productFeatureVoOut = GBiz.ProductFeatureService.GetListByProductIdList(productIdList);
                this.Dispatcher.Invoke(() => this.ChkCboProductFeatures.IsLoading = false);
                if (!productFeatureVoOut.Flag)
                {
                    return;
                }
                List<ProductFeatureVo> productFeatureVoList = productFeatureVoOut.Data;
                bool dataChanged = false;
                // A null or empty result always counts as a change, so the list below is cleared.
                if (productFeatureVoList == null || productFeatureVoList.Count == 0) dataChanged = true;  //如果数据集为空，就确认要更新数据
                // A synchronous Invoke is used because the comparison reads ProductFeatures, which
                // is bound to the UI.
                this.Dispatcher.Invoke(new System.Action(() =>
                {
                    //判断是否数据有变化，如果有变化，更新视图中的数据
                    if (!dataChanged)
                    {
                        foreach (ProductFeatureVo productFeatureVo in productFeatureVoList)
                        {
                            // Within this branch dataChanged starts false: the first mismatch sets
                            // it, and a later mismatch breaks the loop. The second loop breaks on
                            // its first mismatch if the first loop already set the flag. The
                            // result is true if either side has an id the other lacks, e.g. view
                            // {F1} and new {F1, F2} gives true through F2.
                            if (viewModel.ProductFeatures.All(x => x.FeatureId != productFeatureVo.Id))
                            {
                                if (dataChanged) break;
                                dataChanged = true;
                            }
                        }
                        foreach (ProductFeatureViewModel productFeatureViewModel in viewModel.ProductFeatures)
                        {
                            if (productFeatureVoList.All(x => x.Id != productFeatureViewModel.FeatureId))
                            {
                                if (dataChanged) break;
                                dataChanged = true;
                            }
                        }
                    }
                    if (dataChanged)
                    {
                        //首先清空已选择的数据
                        viewModel.ProductFeatures.Clear();
                        // The Count check matters here because dataChanged is also true for an
                        // empty result, in which case the list is left empty.
                        if (productFeatureVoList != null && productFeatureVoList.Count > 0)
                        {
                            foreach (ProductFeatureVo productFeatureVo in productFeatureVoList)
                            {
                                var productFeatureViewModel = new ProductFeatureViewModel();
                                productFeatureViewModel.FeatureId = productFeatureVo.Id;
                                productFeatureViewModel.FeatureName = productFeatureVo.Name;
                                // The label joins the feature and product names, e.g. feature "A"
                                // of product "P" shows as "A(P)".
                                productFeatureViewModel.DisplayName = productFeatureVo.Name + "(" + productFeatureVo.ProductName + ")";
                                productFeatureViewModel.FixSinglePrice = productFeatureVo.FixSinglePrice;
                                productFeatureViewModel.RankDifferPrice = productFeatureVo.RankDifferPrice;
                                viewModel.ProductFeatures.Add(productFeatureViewModel);
                            }
                        }
                    }
                }));
            }
                 ), WorkItemPriority.Lowest);
        }

        /// <summary>
        /// Same as the shipper handler: tag text is FeatureName, and the key is the item object.
        /// </summary>
        private void ChkCboProductFeatures_OnSelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            if(e.Item == null) return;
            if (e.IsSelected)
            {
                this.AddSearchTags((e.Item as ProductFeatureViewModel).FeatureName, e.Item);
            }
            else
            {
                this.RemoveSearchTags(e.Item);
            }
        }

        /// <summary>
        /// Called with the tags the user removed from the bar. The type of each tag's Parameter
        /// picks the drop-down, and the item is deselected there; parameters of any other type are
        /// ignored.
        /// </summary>
        private void TagParts_OnRemoveTags(List<TagDataViewModel> tagDataViewModels)
        {
            foreach (TagDataViewModel tagDataViewModel in tagDataViewModels)
            {
                if (tagDataViewModel.Parameter is ProductViewModel)
                {
                    this.ChkCboProducts.SelectedItems.Remove(tagDataViewModel.Parameter);
                }
                else if (tagDataViewModel.Parameter is ProductFeatureViewModel)
                {
                    this.ChkCboProductFeatures.SelectedItems.Remove(tagDataViewModel.Parameter);
                }
                else if (tagDataViewModel.Parameter is ShipperViewModel)
                {
                    this.ChkCboShippers.SelectedItems.Remove(tagDataViewModel.Parameter);
                }
            }
        }

        /// <summary>
        /// Full reload from page 1. All filters are read on the UI thread, then the row query and
        /// the summary query run in parallel on the thread pool, and each writes its results back
        /// on the UI context. The returned task is the row query only.
        /// </summary>
        public Task<BizVo<List<ShipperProductVo>>> RefreshData()
        {
            RemainDetailViewModel remainDetailViewModel = this.DataContext as RemainDetailViewModel;
            // A null date becomes a null filter; otherwise it is formatted as yyyy-MM-dd, so the
            // time of day is not sent.
            var sTime = remainDetailViewModel.StartDateTime == null ? null : remainDetailViewModel.StartDateTime.Value.ToString("yyyy-MM-dd");
            var eTime = remainDetailViewModel.EndDateTime == null ? null : remainDetailViewModel.EndDateTime.Value.ToString("yyyy-MM-dd");
            // Stores 1 in both PageIndex and the local in one expression; RefreshPageData counts
            // up from this value.
            int pageIndex = remainDetailViewModel.PageIndex = 1;
            int pageSize = remainDetailViewModel.PageSize;
            // Re-enables scroll paging, since the new filter may have more pages than the last one
            // did.
            canNextRefreshPage = true;
            List<string> productIdList = this.GetSearchProductIdList();
            List<string> productFeatureIdList =  this.GetSearchProductFeatureIdList();
            List<string> shipperIdList = this.GetSearchShipperIdList();
#pragma warning disable CS4014
            Task<BizVo<List<ShipperProductVo>>> task1 = Task.Run(() =>
                GBiz.ExchangeRemainService.GetDetailByPage(sTime, eTime, shipperIdList, productIdList, productFeatureIdList, pageIndex, pageSize));
#pragma warning restore CS4014
            task1.ContinueWith(task =>
                {
                    if (task.IsCompleted)
                    {
                        BizVo<List<ShipperProductVo>> corder = task.Result;
                        // On failure the result is passed to UIHelper, and the rows from the
                        // previous query stay in the grid.
                        if (!corder.Flag)
                        {
                            UIHelper.HandleRemoteResult(corder);
                            return;
                        }
                        var remainDetailVoList = corder.Data;
                        // Rows are replaced, not appended, because this is always page 1 of a new
                        // query.
                        remainDetailViewModel.ShipperProducts.Clear();
                        foreach (ShipperProductVo vo in remainDetailVoList)
                        {
                            var shipperProductViewModel = new ShipperProductViewModel()
                            {
                                ShipperId = vo.ShipperId,
                                ShipperName = vo.ShipperName,
                                ProductId = vo.ProductId,
                                ProductName = vo.ProductName,
                                FeatureId = vo.ProductFeatureId,
                                FeatureName = vo.ProductFeatureName,
                                CollectAmount = vo.CollectAmount,
                                CollectVolume = vo.CollectVolume,
                                CollectPrice = vo.CollectPrice,
                                CollectTunnage = vo.CollectTunnage,
                                CollectAvgPrice = vo.CollectAvgPrice,
                                SaleAmount = vo.SaleAmount,
                                SaleVolume = vo.SaleVolume,
                                SalePrice = vo.SalePrice,
                                SaleAvgPrice = vo.SaleAvgPrice,
                                SaleTunnage = vo.SaleTunnage,
                                RemainAmount = vo.RemainAmount,
                                RemainVolume = vo.RemainVolume,
                                RemainPrice = vo.RemainPrice,
                                RemainAvgPrice = vo.RemainAvgPrice,
                                RemainTonnage = vo.RemainTonnage
                            };
                            remainDetailViewModel.ShipperProducts.Add(shipperProductViewModel);
                        }
                        // Returns the grid to its first row so that the new page 1 is shown from
                        // its start.
                        this.GetDataGridScrollViewer().ScrollToTop();
                    }
                }, TaskScheduler.FromCurrentSynchronizationContext());

#pragma warning disable CS4014
            // The summary uses the same filters without paging, so its totals cover all matching
            // rows, not only the loaded pages.
            Task<BizVo<RemainDetailSummaryVo>> task3 = Task.Run(() =>
                GBiz.ExchangeRemainService.GetDetailSummaryBy(sTime, eTime, shipperIdList, productIdList, productFeatureIdList));
#pragma warning restore CS4014
            task3.ContinueWith(task =>
                {
                    if (task.IsCompleted)
                    {
                        BizVo<RemainDetailSummaryVo> corder = task.Result;
                        if (!corder.Flag)
                        {
                            // A failed summary is not reported, and the previous totals stay
                            // displayed.
                            return;
                        }
                        // Null data falls back to a default instance, so every total takes that
                        // instance's default value.
                        RemainDetailSummaryVo summaryVo = corder.Data ?? new RemainDetailSummaryVo();
                        remainDetailViewModel.TotalCollectPrice = summaryVo.TotalCollectPrice;
                        remainDetailViewModel.TotalCollectVolume = summaryVo.TotalCollectVolume;
                        remainDetailViewModel.TotalOrderNumber = summaryVo.TotalOrderNumber;
                        remainDetailViewModel.TotalProductNumber = summaryVo.TotalProductNumber;
                        remainDetailViewModel.TotalShipperNumber = summaryVo.TotalShipperNumber;
                        remainDetailViewModel.TotalSaleVolume = summaryVo.TotalSaleVolume;
                        remainDetailViewModel.TotalSalePrice = summaryVo.TotalSalePrice;
                        remainDetailViewModel.TotalProductFeatureNumber = summaryVo.TotalProductFeatureNumber;
                        remainDetailViewModel.TotalRemainVolume = summaryVo.TotalRemainVolume;
                        // Derived from the total remain volume through CalcUtils.DivideRoundValue
                        // with a divisor of 2000; for example, 5000 gives 2.5, with rounding as
                        // CalcUtils applies it.
                        remainDetailViewModel.TotalRemainTonnage = CalcUtils.DivideRoundValue(summaryVo.TotalRemainVolume, 2000);
                    }
                }, TaskScheduler.FromCurrentSynchronizationContext());
            // Shown after both queries have started. The WhenAll continuation hides it on the UI
            // context once both have finished, whatever their outcome.
            BusyIndicator.Show();
            Task.WhenAll(task1, task3).ContinueWith(task =>
            {
                BusyIndicator.Hide();
            }, TaskScheduler.FromCurrentSynchronizationContext());
            return task1;
        }

        /// <summary>
        /// Loads every product together with its features into viewModel.Products, replacing the
        /// list without any comparison. It runs once from the first Loaded and shows no spinner.
        /// </summary>
        public void RefreshSearchProducts()
        {
            RemainDetailViewModel viewModel = this.DataContext as RemainDetailViewModel;
            FutureUtils.QueueWorkItem(new SDK.Future.Action(() =>
            {
                BizVo<List<ProductVo>> productVoOut = GBiz.ProductService.GetSimpleList();

                if (!productVoOut.Flag)
                {
                    return;
                }
                List<ProductVo> productVoList = productVoOut.Data;
                this.Dispatcher.Invoke(new System.Action(() =>
                {
                    viewModel.Products.Clear();
                    if ((productVoList != null) && (productVoList.Count > 0))
                    {
                        foreach (ProductVo productVo in productVoList)
                        {
                            ProductViewModel productViewModel = new ProductViewModel();
                            productViewModel.Id = productVo.Id;
                            productViewModel.Name = productVo.Name;
                            // Each product carries its own features, with Sequence copied and a
                            // "feature(product)" display name.
                            foreach (ProductFeatureVo productFeatureVo in productVo.ProductFeatures)
                            {
                                ProductFeatureViewModel productFeatureViewModel = new ProductFeatureViewModel();
                                productFeatureViewModel.FeatureId = productFeatureVo.Id;
                                productFeatureViewModel.FeatureName = productFeatureVo.Name;
                                productFeatureViewModel.Sequence = productFeatureVo.Sequence;
                                productFeatureViewModel.DisplayName = productFeatureVo.Name + "(" +productViewModel.Name +")";
                                productViewModel.ProductFeatures.Add(productFeatureViewModel);
                            }
                            viewModel.Products.Add(productViewModel);
                        }
                    }
                }));
            }
                 ), WorkItemPriority.Lowest);
        }

        /// <summary>
        /// The object passed here is the key that RemoveSearchTags and TagParts_OnRemoveTags use
        /// later, so callers must pass the same instance that sits in the drop-down.
        /// </summary>
        public void AddSearchTags(string tagName, object mv)
        {
            this.TagParts.AddTagByParameter(tagName, mv);
        }

        public void RemoveSearchTags(object mv)
        {
            this.TagParts.RemoveTagByParameter(mv);
        }

        /// <summary>
        /// OfType skips any selected item of another type; with nothing selected the result is an
        /// empty list, not null.
        /// </summary>
        private List<string> GetSearchProductIdList()
        {
            return this.ChkCboProducts.SelectedItems.OfType<ProductViewModel>().Select(p => p.Id).ToList();
        }

        private List<string> GetSearchProductFeatureIdList()
        {
            return this.ChkCboProductFeatures.SelectedItems.OfType<ProductFeatureViewModel>().Select(pf => pf.FeatureId).ToList();
        }

        private List<string> GetSearchShipperIdList()
        {
            return this.ChkCboShippers.SelectedItems.OfType<ShipperViewModel>().Select(s => s.Id).ToList();
        }

        /// <summary>
        /// Same guard as in Loaded: a click while a full query is still running is ignored.
        /// </summary>
        private void BtnSearch_Click(object sender, RoutedEventArgs e)
        {
            if (!searching)
            {
                this.searching = true;
                this.RefreshData().ContinueWith(task =>
                {
                    this.searching = false;
                 }, TaskScheduler.FromCurrentSynchronizationContext());
            }
        }

        /// <summary>
        /// The button's DataContext is the grid row. The reused dialog is reloaded for that row's
        /// shipper and product; the feature is not passed.
        /// </summary>
        private void BtnInfo_Click(object sender, RoutedEventArgs e)
        {
            ShipperProductViewModel shipperProductViewModel = (sender as Button).DataContext as ShipperProductViewModel;
            if (this.remainInfoDialog == null)
            {
                this.remainInfoDialog = new RemainInfoDialog();
            }
            this.remainInfoDialog.LoadOrder(shipperProductViewModel.ShipperId, shipperProductViewModel.ProductId, shipperProductViewModel.ShipperName, shipperProductViewModel.ProductName);
            DialogHost.Show(this.remainInfoDialog);
        }
        /// <summary>
        /// Clears all three selections and restores the current-year range, but does not run a
        /// query; the search button must be used afterwards.
        /// </summary>
        private void BtnReset_OnClick(object sender, RoutedEventArgs e)
        {
            this.ChkCboProducts.SelectedItems.Clear();
            this.ChkCboShippers.SelectedItems.Clear();
            this.ChkCboProductFeatures.SelectedItems.Clear();
            RemainDetailViewModel viewModel = this.DataContext as RemainDetailViewModel;
            viewModel.StartDateTime = DateUtils.BeginOfCurrentYear();
            viewModel.EndDateTime = DateUtils.EndOfCurrentYear();
        }

        /// <summary>
        /// Fetches the next page when a vertical scroll lands exactly on the bottom. VerticalChange
        /// being 0 filters out events caused only by changes in extent or viewport size. If all
        /// rows fit without scrolling, ScrollableHeight is 0, no vertical change occurs and no
        /// further page is requested.
        /// </summary>
        private void DataGrid_OnScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            ScrollViewer scrollViewer = e.OriginalSource as ScrollViewer;
            if (e.VerticalChange != 0)
            {
                double verticalOffset = e.VerticalOffset;
                double scrollableHeight = scrollViewer.ScrollableHeight;
                if (verticalOffset == scrollableHeight)
                {
                    if (this.canNextRefreshPage)
                    {
                        this.RefreshPageData();
                    }
                }
            }
        }

        /// <summary>
        /// Appends the next page for the current filters. It re-reads the filters from the
        /// controls, so a selection changed without pressing search also applies to the pages
        /// appended here.
        /// </summary>
        private void RefreshPageData()
        {
            RemainDetailViewModel remainDetailViewModel = this.DataContext as RemainDetailViewModel;
            var sTime = remainDetailViewModel.StartDateTime == null ? null : remainDetailViewModel.StartDateTime.Value.ToString("yyyy-MM-dd");
            var eTime = remainDetailViewModel.EndDateTime == null ? null : remainDetailViewModel.EndDateTime.Value.ToString("yyyy-MM-dd");
            // Increments PageIndex before the query, e.g. 1 becomes 2, and the same value is sent
            // in the request.
            int pageIndex = remainDetailViewModel.PageIndex = remainDetailViewModel.PageIndex + 1;
            int pageSize = remainDetailViewModel.PageSize;
            List<string> productIdList = this.GetSearchProductIdList();
            var productFeatureIdList = this.GetSearchProductFeatureIdList();
            List<string> shipperIdList = this.GetSearchShipperIdList();
#pragma warning disable CS4014
            Task.Run(() =>
                GBiz.ExchangeRemainService.GetDetailByPage(sTime, eTime, shipperIdList, productIdList, productFeatureIdList, pageIndex, pageSize))
                .ContinueWith(task =>
                {
                    if (task.IsCompleted)
                    {
                        BizVo<List<ShipperProductVo>> corder = task.Result;
                        if (!corder.Flag)
                        {
                            // On failure PageIndex stays incremented and canNextRefreshPage stays
                            // true, so the next time the grid reaches the bottom the page after it
                            // is requested.
                            UIHelper.HandleRemoteResult(corder);
                            return;
                        }
                        var remainDetailVoList = corder.Data;

                        // Null data is treated as a page with no rows.
                        if (remainDetailVoList != null)
                        {
                            foreach (ShipperProductVo vo in remainDetailVoList)
                            {
                                var shipperProductViewModel = new ShipperProductViewModel()
                                {
                                    ShipperId = vo.ShipperId,
                                    ShipperName = vo.ShipperName,
                                    ProductId = vo.ProductId,
                                    ProductName = vo.ProductName,
                                    FeatureId = vo.ProductFeatureId,
                                    FeatureName = vo.ProductFeatureName,
                                    CollectAmount = vo.CollectAmount,
                                    CollectVolume = vo.CollectVolume,
                                    CollectPrice = vo.CollectPrice,
                                    CollectTunnage = vo.CollectTunnage,
                                    CollectAvgPrice = vo.CollectAvgPrice,
                                    SaleAmount = vo.SaleAmount,
                                    SaleVolume = vo.SaleVolume,
                                    SalePrice = vo.SalePrice,
                                    SaleAvgPrice = vo.SaleAvgPrice,
                                    SaleTunnage = vo.SaleTunnage,
                                    RemainAmount = vo.RemainAmount,
                                    RemainVolume = vo.RemainVolume,
                                    RemainPrice = vo.RemainPrice,
                                    RemainAvgPrice = vo.RemainAvgPrice,
                                    RemainTonnage = vo.RemainTonnage
                                };
                                remainDetailViewModel.ShipperProducts.Add(shipperProductViewModel);
                            }
                        }
                        // An empty or null page means the end of the results; paging stays off
                        // until RefreshData turns it back on.
                        if (remainDetailVoList == null || remainDetailVoList.Count == 0)
                        {
                            canNextRefreshPage = false;
                        }
                    }
                }, TaskScheduler.FromCurrentSynchronizationContext());
#pragma warning restore CS4014

        }

        private void BtnHint_OnClick(object sender, RoutedEventArgs e)
        {

        }


        /// <summary>
        /// Hovering checks the toggle, and the leave handler unchecks it, so its checked state
        /// follows the pointer. A null IsChecked, the indeterminate state, is left alone.
        /// </summary>
        private void BtnHint_OnMouseEnter(object sender, MouseEventArgs e)
        {
            ToggleButton hintBtn = sender as ToggleButton;
            if (hintBtn != null && hintBtn.IsChecked != null)
            {
                if (!hintBtn.IsChecked.Value)
                {
                    hintBtn.IsChecked = true;
                }
            }
        }

        /// <summary>
        /// The counterpart of the mouse-enter handler: it unchecks only a toggle that is currently
        /// checked, and leaves a null state unchanged.
        /// </summary>
        private void BtnHint_OnMouseLeave(object sender, MouseEventArgs e)
        {
            ToggleButton hintBtn = sender as ToggleButton;
            if (hintBtn != null && hintBtn.IsChecked != null)
            {
                if (hintBtn.IsChecked.Value)
                {
                    hintBtn.IsChecked = false;
                }
            }
        }
    }
}
