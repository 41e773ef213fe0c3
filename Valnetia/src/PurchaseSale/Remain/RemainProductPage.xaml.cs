/*
 * Shows remaining stock per product, and for the selected product its breakdown per shipper.
 * Loading the page resets the view model and fetches the first product page. Selecting a product
 * reloads the shipper filter list, the first shipper-detail page and the shipper totals. Scrolling
 * to the bottom of either list appends the next page, and stops once a page comes back empty.
 * Server calls run on background threads (Task.Run or the Future work-item queue), and their
 * results reach the view model on the UI thread through continuations on the captured
 * synchronization context or Dispatcher.Invoke. Page indexes live in the view model, while the
 * paging flags and the scanning guard are fields of this page.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using Valnetia.Skin.Helper;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;
using Valnetia.ViewModels;
using Valnetia.ViewModels.PurchaseSale;
using Valnetia.ViewModels.PurchaseSale.Remain;
using Future = Valnetia.SDK.Future;

namespace Valnetia.Pages.PurchaseSale.Remain
{
    /// <summary>
    /// RemainProductPage.xaml 的交互逻辑
    /// </summary>
    public partial class RemainProductPage : Border
    {
        /// <summary>
        /// Created on the first exchange-order click and reused afterwards; each click only reloads
        /// its contents through Load.
        /// </summary>
        private RemainShipperExOrderDialog remainShipperExOrderDialog;
        /// <summary>
        /// Cached ScrollViewer from the shipper grid's visual tree, used to scroll back to the top
        /// after a fresh first page.
        /// </summary>
        private ScrollViewer dataGridShipperScrollViewer;
        private ScrollViewer dataGridProductScrollViewer;
        /// <summary>
        /// Set true whenever the shipper details restart at page 1, and set false when a later page
        /// comes back empty. Scrolling to the bottom fetches more only while it is true.
        /// </summary>
        private bool canShipperRefreshPage;
        /// <summary>
        /// Same role as canShipperRefreshPage, but for the product list and its next-page requests.
        /// </summary>
        private bool canProductRefreshPage;
        /// <summary>
        /// True from the start of a product reload until its second work item has read both
        /// results. RefreshProductRemainData does nothing while it is set.
        /// </summary>
        private bool scanning;
        /// <summary>
        /// Guards the check-and-set of scanning, so two callers cannot both start a product reload.
        /// </summary>
        private readonly object productScanLock = new object();
        public RemainProductPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Clears the keyword, both lists and the product selection before fetching, so the reload
        /// starts from page 1 with no filter. Clearing SelectedItem lets the reload auto-select the
        /// first product. Scanning is reset so that a flag left over from an earlier load cannot
        /// block this refresh.
        /// </summary>
        private void RemainProductPage_OnLoaded(object sender, RoutedEventArgs e)
        {
            RemainProductViewModel model = DataContext as RemainProductViewModel;
            model.Keyword = null;
            model.ProductRemainInfos.Clear();
            model.ShipperProducts.Clear();
            
            ListBoxProductRemain.SelectedItem = null;

            scanning = false;
            RefreshProductRemainData();
        }

        /// <summary>
        /// The grid's ScrollViewer is found in its visual tree and cached after the first lookup. A
        /// null result is not cached, so the lookup is retried on the next call.
        /// </summary>
        private ScrollViewer GetDataGridShipperScrollViewer()
        {
            if (dataGridShipperScrollViewer == null)
            {
                dataGridShipperScrollViewer = VisualHelper.GetChild<ScrollViewer>(DgShipperRemain);
            }
            return dataGridShipperScrollViewer;
        }

        private ScrollViewer GetDataGridProductScrollViewer()
        {
            if (dataGridProductScrollViewer == null)
            {
                dataGridProductScrollViewer = VisualHelper.GetChild<ScrollViewer>(ListBoxProductRemain);
            }
            return dataGridProductScrollViewer;
        }

        /// <summary>
        /// Restarts the shipper details at page 1 for the current selection. Only the first
        /// selected product and feature are sent, together with every checked shipper. It starts
        /// two independent requests, the detail page and the totals, and errors are reported once
        /// by the WhenAll continuation.
        /// </summary>
        public void RefreshShipperData()
        {
            RemainProductViewModel remainProductViewModel = DataContext as RemainProductViewModel;
            // The chained assignment writes 1 both into the view model and into the local value
            // captured by the background call.
            int pageIndex = remainProductViewModel.ShipperPageIndex = 1;
            int pageSize = remainProductViewModel.ShipperPageSize;
            canShipperRefreshPage = true;

            List<string> productIdList = GetSearchProductIdList();
            List<string> productFeatureIdList = GetSearchProductFeatureIdList();
            List<string> shipperIdList = GetSearchShipperIdList();

            string productId = productIdList.FirstOrDefault();
            string featureId = productFeatureIdList.FirstOrDefault();

            Task<BizVo<List<ShipperProductVo>>> mainTask = Task.Run(() =>
            {
                return GBiz.ExchangeRemainService.GetDetailByProduct(productId, featureId, shipperIdList, pageIndex, pageSize);
            });
            // Runs on the UI synchronization context because it changes ShipperProducts, a
            // view-model collection bound to the grid.
            mainTask.ContinueWith(task =>
            {
                if (task.IsCompleted)
                {
                    BizVo<List<ShipperProductVo>> bizVo = task.Result;
                    // Returns silently on failure here; the error message is shown only by the
                    // WhenAll continuation below.
                    if (!bizVo.Flag) return;

                    List<ShipperProductVo> shipperProductVos = bizVo.Data;
                    // The old rows are cleared only after a successful response, so a failed call
                    // leaves the previous rows visible.
                    remainProductViewModel.ShipperProducts.Clear();
                    foreach (var shipperProductVo in shipperProductVos)
                    {
                        ShipperProductViewModel shipperProductViewModel = new ShipperProductViewModel
                        {
                            ShipperId = shipperProductVo.ShipperId,
                            ShipperName = shipperProductVo.ShipperName,

                            CollectVolume = shipperProductVo.CollectVolume,
                            SaleVolume = shipperProductVo.SaleVolume,
                            RemainVolume = shipperProductVo.RemainVolume,
                            RemainTonnage = shipperProductVo.RemainTonnage
                        };
                        remainProductViewModel.ShipperProducts.Add(shipperProductViewModel);
                    }
                    // Resets the scroll position so the new first page is shown from its start.
                    GetDataGridShipperScrollViewer().ScrollToTop();
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());

            Task<BizVo<RemainDetailSummaryVo>> summaryTask = Task.Run(() =>
            {
                return GBiz.ExchangeRemainService.GetDetailSummaryByProduct(productId, featureId, shipperIdList);
            });
            summaryTask.ContinueWith(task =>
            {
                if (task.IsCompleted)
                {
                    BizVo<RemainDetailSummaryVo> bizVo = task.Result;
                    if (!bizVo.Flag) return;

                    RemainDetailSummaryVo summaryVo = bizVo.Data;
                    // A null summary is replaced by a fresh RemainDetailSummaryVo, so the totals
                    // are overwritten instead of keeping the previous product's values.
                    if (summaryVo == null) summaryVo = new RemainDetailSummaryVo();
                    remainProductViewModel.TotalCollectVolume = summaryVo.TotalCollectVolume;
                    remainProductViewModel.TotalOrderNumber = summaryVo.TotalOrderNumber;
                    remainProductViewModel.TotalShipperNumber = summaryVo.TotalShipperNumber;
                    remainProductViewModel.TotalSaleVolume = summaryVo.TotalSaleVolume;
                    remainProductViewModel.TotalRemainVolume = summaryVo.TotalRemainVolume;
                    remainProductViewModel.TotalRemainTunnage = summaryVo.TotalRemainTonnage;
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());

            // Reports at most one error. The detail result is checked first, so if both calls
            // fail, only the detail failure is shown.
            Task.WhenAll(mainTask, summaryTask).ContinueWith((task) =>
            {
                var bizVo1 = mainTask.Result;
                if (!bizVo1.Flag)
                {
                    UIHelper.HandleRemoteResult(bizVo1);
                    return;
                }

                var bizVo2 = summaryTask.Result;
                if (!bizVo2.Flag)
                {
                    UIHelper.HandleRemoteResult(bizVo2);
                    return;
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Double-checked guard. The outer test avoids taking the lock when a reload is already
        /// running, and the inner test catches a second caller that passed the outer test at the
        /// same time.
        /// </summary>
        public void RefreshProductRemainData()
        {
            if (!scanning)
            {
                lock (productScanLock)
                {
                    if (scanning)
                    {
                        return;
                    }

                    scanning = true;
                    RemainProductViewModel remainProductViewModel = DataContext as RemainProductViewModel;
                    string keyword = remainProductViewModel.Keyword;
                    // Restarts product paging at 1 and re-enables next-page loading.
                    int pageIndex = remainProductViewModel.ProductPageIndex = 1;
                    int pageSize = remainProductViewModel.ProductPageSize;
                    canProductRefreshPage = true;

                    // The first work item fetches the first product page and rebuilds
                    // ProductRemainInfos through Dispatcher.Invoke. It returns the BizVo so the
                    // second work item can read it through GetResult.
                    var mainWir = Future.FutureUtils.QueueWorkItem(state =>
                    {
                        var bizVo = GBiz.ExchangeRemainService.GetRemainProductByPage(keyword, pageIndex, pageSize);
                        // A failed result returns without touching the list, so the previous rows
                        // stay visible.
                        if (!bizVo.Flag) return bizVo;

                        var remainProductInfoVoList = bizVo.Data;
                        Dispatcher.Invoke(() =>
                        {
                            remainProductViewModel.ProductRemainInfos.Clear();
                            foreach (var remainProductInfoVo in remainProductInfoVoList)
                            {
                                var productRemainInfoViewModel =new ProductRemainInfoViewModel();
                                productRemainInfoViewModel.ProductId = remainProductInfoVo.ProductId;
                                productRemainInfoViewModel.ProductName = remainProductInfoVo.ProductName;
                                productRemainInfoViewModel.ProductImageUrl = remainProductInfoVo.ProductImageUrl;
                                productRemainInfoViewModel.FeatureId = remainProductInfoVo.ProductFeatureId;
                                productRemainInfoViewModel.FeatureName = remainProductInfoVo.ProductFeatureName;
                                productRemainInfoViewModel.ProductNumber = remainProductInfoVo.ProductNumber;
                                productRemainInfoViewModel.ShipperNumber = remainProductInfoVo.ShipperNumber;
                                productRemainInfoViewModel.RemainVolume = remainProductInfoVo.RemainVolume;
                                productRemainInfoViewModel.RemainTunnage = remainProductInfoVo.RemainTunnage;
                                remainProductViewModel.ProductRemainInfos.Add(productRemainInfoViewModel);
                            }
                            GetDataGridProductScrollViewer().ScrollToTop();
                        });
                        return bizVo;
                    });

                    // Shown on the calling thread. It is hidden by the second work item once both
                    // results are in.
                    BusyIndicator.Show();
                    // Queued at REALTIME priority. It fetches the summary and then waits on the
                    // first work item. Because of that wait, the auto-selection and totals below
                    // are applied only after the list has been repopulated.
                    Future.FutureUtils.QueueWorkItem(() =>
                    {
                        var summaryBizVo = GBiz.ExchangeRemainService.GetRemainProductSummaryBy(keyword);
                        // The cast restores the type of the value returned by the first work item.
                        var mainBizVo = (mainWir.GetResult()) as BizVo<List<RemainProductInfoVo>>;
                        Dispatcher.Invoke(() => BusyIndicator.Hide());
                        // Cleared before the results are examined, so a failed call still lets the
                        // next refresh run.
                        this.scanning = false;

                        // When the product page fails, the method returns before the summary is
                        // applied, and the product totals keep their old values.
                        if (!mainBizVo.Flag)
                        {
                            Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(mainBizVo));
                            return;
                        }
                        else
                        {
                            Dispatcher.Invoke(() =>
                            {
                                // Selects the first product only when nothing is selected yet. For
                                // example, after the page loads and 20 products arrive, the first
                                // one becomes selected, and its selection-changed handler loads
                                // that product's shippers and shipper details.
                                if (remainProductViewModel.ProductRemainInfos.Count > 0 && ListBoxProductRemain.SelectedItem == null)
                                {
                                    ListBoxProductRemain.SelectedItem = remainProductViewModel.ProductRemainInfos.FirstOrDefault();
                                }
                            });
                        }

                        if (!summaryBizVo.Flag)
                        {
                            Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(summaryBizVo));
                        }
                        else
                        {
                            var summaryVo = summaryBizVo.Data;
                            Dispatcher.Invoke(() =>
                            {
                                // Product-level totals for the whole keyword search, independent
                                // of how many pages have been loaded.
                                remainProductViewModel.TotalProductFeatureNumber = summaryVo.TotalFeatureNumber;
                                remainProductViewModel.TotalProductRemainTunnage = summaryVo.TotalRemainTunnage;
                                remainProductViewModel.TotalProductShipperNumber = summaryVo.TotalShipperNumber;
                                remainProductViewModel.TotalProductRemainVolume = summaryVo.TotalRemainVolume;
                            });
                        }
                    }, Future.WorkItemPriority.REALTIME);
                }
            }
        }

        /// <summary>
        /// Reloads the shipper filter choices for the first selected product and feature. The
        /// returned task is the fetch itself, not the continuation, so awaiting it does not wait
        /// for Shippers to be refilled.
        /// </summary>
        public Task<BizVo<List<ShipperVo>>> RefreshSearchShippers()
        {
            RemainProductViewModel remainProductViewModel = DataContext as RemainProductViewModel;

            List<string> productIdList = GetSearchProductIdList();
            List<string> productFeatureIdList = GetSearchProductFeatureIdList();

            string productId = productIdList.FirstOrDefault();
            string featureId = productFeatureIdList.FirstOrDefault();
            Task<BizVo<List<ShipperVo>>> task = Task.Run(() =>
            {
                return GBiz.ExchangeRemainService.GetShipperListByProduct(productId, featureId);
            });
            task.ContinueWith(t =>
            {
                if (t.IsCompleted)
                {
                    BizVo<List<ShipperVo>> bizVo = t.Result;

                    if (!bizVo.Flag)
                    {
                        UIHelper.HandleRemoteResult(bizVo);
                        return;
                    }
                    var shipperVos = bizVo.Data;
                    // Cleared whenever the call succeeds, so a null or empty result leaves no
                    // shipper choices from the previous product.
                    remainProductViewModel.Shippers.Clear();
                    if (shipperVos != null && shipperVos.Count > 0)
                    {
                        foreach (ShipperVo shipperVo in shipperVos)
                        {
                            ShipperViewModel shipperViewModel = new ShipperViewModel();
                            shipperViewModel.Id = shipperVo.Id;
                            shipperViewModel.Name = shipperVo.Name;
                            remainProductViewModel.Shippers.Add(shipperViewModel);
                        }
                    }
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());

            return task;
        }

        /// <summary>
        /// Reads the current list selection. The product and feature lists are built from the same
        /// items in the same order, and callers use only their first entries. An empty selection
        /// gives empty lists, so FirstOrDefault yields null.
        /// </summary>
        private List<string> GetSearchProductIdList()
        {
            return ListBoxProductRemain.SelectedItems.OfType<ProductRemainInfoViewModel>().Select(p=>p.ProductId).ToList();
        }

        private List<string> GetSearchProductFeatureIdList()
        {
            return ListBoxProductRemain.SelectedItems.OfType<ProductRemainInfoViewModel>().Select(pf => pf.FeatureId).ToList();
        }


        /// <summary>
        /// Ids of the shippers currently checked in the combo box, passed whole to the detail and
        /// paging requests.
        /// </summary>
        private List<string> GetSearchShipperIdList()
        {
            return ChkCboShippers.SelectedItems.OfType<ShipperViewModel>().Select(s => s.Id).ToList();
        }

        private void BtnSearchShipper_Click(object sender, RoutedEventArgs e)
        {
            RefreshShipperData();
        }

        private void BtnSearchProductRemainInfo_Click(object sender, RoutedEventArgs e)
        {
            RefreshProductRemainData();
        }

        private void BtnShipperExOrder_Click(object sender, RoutedEventArgs e)
        {
            // The clicked button's DataContext is the shipper row it belongs to.
            ShipperProductViewModel shipperProductViewModel = (sender as Button).DataContext as ShipperProductViewModel;
            if (remainShipperExOrderDialog == null)
            {
                remainShipperExOrderDialog = new RemainShipperExOrderDialog(this);
            }

            // First requires at least one selected product and throws on an empty selection. The
            // dialog is loaded with the first selected product and the clicked shipper.
            ProductRemainInfoViewModel informationViewModel = ListBoxProductRemain.SelectedItems.OfType<ProductRemainInfoViewModel>().First();
            remainShipperExOrderDialog.Load(shipperProductViewModel.ShipperId, shipperProductViewModel.ShipperName, 
                informationViewModel.ProductId, informationViewModel.ProductName, informationViewModel.FeatureId, informationViewModel.FeatureName);
            DialogHost.Show(remainShipperExOrderDialog, true);
        }

        /// <summary>
        /// Reacts only when items are added, so a pure deselection does not reload.
        /// RefreshShipperData runs without waiting for the shipper list reload, so it filters by
        /// whichever shippers are checked at that moment.
        /// </summary>
        private void ListBoxProductRemain_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems != null && e.AddedItems.Count > 0) {
                RefreshSearchShippers();
                RefreshShipperData();
            }
        }

        /// <summary>
        /// Loads the next product page when the list is scrolled exactly to its bottom. Changes
        /// with no vertical movement, such as horizontal scrolls or resizes, are ignored.
        /// </summary>
        private void ListBox_OnScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            var scrollViewer = e.OriginalSource as ScrollViewer;
            if (e.VerticalChange != 0)
            {
                var verticalOffset = e.VerticalOffset;
                var scrollableHeight = scrollViewer.ScrollableHeight;
                if (verticalOffset == scrollableHeight && canProductRefreshPage)
                {
                    RefreshProductPageData(); 
                }
            }
        }

        /// <summary>
        /// Appends the next product page without clearing the list. For example, with
        /// ProductPageIndex at 1, it stores 2 and requests page 2 for the current keyword. The
        /// index is advanced before the request is sent.
        /// </summary>
        private void RefreshProductPageData()
        {
            RemainProductViewModel remainProductViewModel = DataContext as RemainProductViewModel;
            string keyword = remainProductViewModel.Keyword;
            int pageIndex = remainProductViewModel.ProductPageIndex = remainProductViewModel.ProductPageIndex + 1;
            int pageSize = remainProductViewModel.ProductPageSize;

            Task<BizVo<List<RemainProductInfoVo>>> task = Task.Run(() =>
            {
                return GBiz.ExchangeRemainService.GetRemainProductByPage(keyword, pageIndex, pageSize);
            });
            BusyIndicator.Show();
            task.ContinueWith(task1 =>
            {
                // Runs on the UI context, so the busy indicator is hidden before the result is
                // examined, whatever the outcome.
                BusyIndicator.Hide();
                if (task1.IsCompleted)
                {
                    BizVo<List<RemainProductInfoVo>> bizVo = task1.Result;
                    if (!bizVo.Flag)
                    {
                        UIHelper.HandleRemoteResult(bizVo);
                        return;
                    }
                    List<RemainProductInfoVo> remainProductInfoVoList = bizVo.Data;
                    foreach (var remainProductInfoVo in remainProductInfoVoList)
                    {
                        ProductRemainInfoViewModel productRemainInfoViewModel = new ProductRemainInfoViewModel();
                        productRemainInfoViewModel.ProductId = remainProductInfoVo.ProductId;
                        productRemainInfoViewModel.ProductName = remainProductInfoVo.ProductName;
                        productRemainInfoViewModel.ProductImageUrl = remainProductInfoVo.ProductImageUrl;
                        productRemainInfoViewModel.FeatureId = remainProductInfoVo.ProductFeatureId;
                        productRemainInfoViewModel.FeatureName = remainProductInfoVo.ProductFeatureName;
                        productRemainInfoViewModel.ProductNumber = remainProductInfoVo.ProductNumber;
                        productRemainInfoViewModel.ShipperNumber = remainProductInfoVo.ShipperNumber;
                        productRemainInfoViewModel.RemainVolume = remainProductInfoVo.RemainVolume;
                        productRemainInfoViewModel.RemainTunnage = remainProductInfoVo.RemainTunnage;
                        remainProductViewModel.ProductRemainInfos.Add(productRemainInfoViewModel);
                    }

                    // An empty page stops further product paging until RefreshProductRemainData
                    // resets the flag.
                    if (remainProductInfoVoList == null || remainProductInfoVoList.Count == 0)
                    {
                        canProductRefreshPage = false;
                    }
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Same bottom-of-scroll rule as the product list, but for shipper details and guarded by
        /// canShipperRefreshPage.
        /// </summary>
        private void DataGrid_OnScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            var scrollViewer = e.OriginalSource as ScrollViewer;
            if (e.VerticalChange != 0)
            {
                var verticalOffset = e.VerticalOffset;
                var scrollableHeight = scrollViewer.ScrollableHeight;
                if (verticalOffset == scrollableHeight && canShipperRefreshPage)
                {
                    RefreshShipperPageData();
                }
            }
        }

        /// <summary>
        /// Appends the next shipper-detail page using the current product selection and checked
        /// shippers. For example, with ShipperPageIndex at 3, it requests page 4. A failed result
        /// is dropped without a message.
        /// </summary>
        private void RefreshShipperPageData()
        {
            RemainProductViewModel remainProductViewModel = DataContext as RemainProductViewModel;
            int pageIndex = remainProductViewModel.ShipperPageIndex = remainProductViewModel.ShipperPageIndex + 1;
            int pageSize = remainProductViewModel.ShipperPageSize;

            List<string> productIdList = GetSearchProductIdList();
            List<string> productFeatureIdList = GetSearchProductFeatureIdList();
            List<string> shipperIdList = GetSearchShipperIdList();

            string productId = productIdList.FirstOrDefault();
            string featureId = productFeatureIdList.FirstOrDefault();

            Task.Run(() =>
            {
                return GBiz.ExchangeRemainService.GetDetailByProduct(productId, featureId, shipperIdList, pageIndex, pageSize);
            }).ContinueWith(task =>
            {
                if (task.IsCompleted)
                {
                    BizVo<List<ShipperProductVo>> bizVo = task.Result;
                    if (!bizVo.Flag)
                    {
                        return;
                    }
                    List<ShipperProductVo> shipperProductVos = bizVo.Data;
                    foreach (var shipperProductVo in shipperProductVos)
                    {
                        ShipperProductViewModel shipperProductViewModel = new ShipperProductViewModel
                        {
                            ShipperId = shipperProductVo.ShipperId,
                            ShipperName = shipperProductVo.ShipperName,

                            CollectVolume = shipperProductVo.CollectVolume,
                            SaleVolume = shipperProductVo.SaleVolume,
                            RemainVolume = shipperProductVo.RemainVolume,
                            RemainTonnage = shipperProductVo.RemainTonnage
                        };
                        remainProductViewModel.ShipperProducts.Add(shipperProductViewModel);
                    }
                    // An empty page stops further shipper paging until RefreshShipperData sets the
                    // flag again.
                    if (shipperProductVos == null || shipperProductVos.Count == 0)
                    {
                        canShipperRefreshPage = false;
                    }
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Only unchecks the shippers. The detail grid is refreshed with the cleared filter when
        /// the shipper search button is next pressed.
        /// </summary>
        private void BtnReset_OnClick(object sender, RoutedEventArgs e)
        {
            ChkCboShippers.SelectedItems.Clear();
        }
    }
}
