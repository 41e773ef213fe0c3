/*
 * Shows a paged list of exchange orders for one shipper, product and feature, with summary totals,
 * and opens detail, edit, success and delete dialogs for a chosen order. Load copies the
 * identifiers into the RemainShipperExOrderViewModel held in DataContext and then calls
 * RefreshData. RefreshData fetches page 1 and the summary on background tasks and applies the
 * results on the UI thread. Scrolling the grid to its bottom calls RefreshPageData, which appends
 * the next page until an empty or null page turns paging off through the shared canRefreshPage
 * flag. Order type 1 goes to the collect-order dialogs and type 2 to the sale-order dialogs; each
 * dialog is created on first use, given this dialog, and reused after that.
 */
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using SeldaTro.Utils;
using Valnetia.Pages.PurchaseSale.Collect;
using Valnetia.Pages.PurchaseSale.Sale;
using Valnetia.Skin.Helper;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;
using Valnetia.ViewModels;
using Valnetia.ViewModels.PurchaseSale.Remain;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace Valnetia.Pages.PurchaseSale.Remain
{
    /// <summary>
    /// RemainShipperExOrderDialog.xaml
    /// </summary>
    public partial class RemainShipperExOrderDialog : Border
    {
        /// <summary>
        /// Page passed in at construction and kept for the lifetime of this dialog.
        /// </summary>
        private RemainProductPage remainProductPage;

        /** 销售单详情页面(销售单列表中进入 */
        SaleOrderInfoDialog saleOrderInfoDialog;

        /** 编辑销售单明细页面 */
        SaleOrderDetailEditDialog saleOrderDetailDialog;

        /** 销售单成功页面 */
        SaleOrderSuccessDialog saleOrderSuccessDialog;

        //** 完成销售订单 */
        SaleOrderDeleteDialog saleOrderDeleteDialog;

        /** 编辑收购单明细页面 */
        CollectOrderDetailEditDialog collectOrderDetailDialog;

        /** 订单详情页面 */
        CollectOrderInfoDialog collectOrderInfoDialog;

        /** 成功页面 */
        CollectOrderSuccessDialog collectOrderSuccessDialog;

        //** 完成收购订单 */
        CollectOrderDeleteDialog collectOrderDeleteDialog;


        public RemainShipperExOrderDialog(RemainProductPage remainProductPage)
        {
            // InitializeComponent must run before anything else so that DgShipperExOrders and the
            // other XAML elements exist.
            InitializeComponent();
            this.remainProductPage = remainProductPage;
        }

        /// <summary>
        /// Looks up the ScrollViewer inside DgShipperExOrders only once and caches it in
        /// dataGridScrollViewer; later calls return the cached instance.
        /// </summary>
        private ScrollViewer GetDataGridScrollViewer()
        {
            if (dataGridScrollViewer == null)
            {
                dataGridScrollViewer = VisualHelper.GetChild<ScrollViewer>(DgShipperExOrders);
            }
            return dataGridScrollViewer;
        }
        /// <summary>
        /// Precondition: DataContext must already be a RemainShipperExOrderViewModel, because the
        /// cast result is used without a null check. The identifiers are stored on the view model
        /// first because RefreshData and RefreshPageData read them from there.
        /// </summary>
        public void Load(string shipperId, string shipperName, string productId, string productName, string featureId, string featureName)
        {
            var viewModel = this.DataContext as RemainShipperExOrderViewModel;
            viewModel.ShipperId = shipperId;
            viewModel.ShipperName = shipperName;
            viewModel.FeatureId = featureId;
            viewModel.ProductId = productId;
            viewModel.FeatureName = featureName;
            viewModel.ProductName = productName;

            // Primes the scroll viewer cache; the return value is not needed here.
            GetDataGridScrollViewer();
            RefreshData();
        }

        /** 查看订单 */
        private void BtnInfo_Click(object sender, RoutedEventArgs e)
        {
            // The clicked button's DataContext is expected to be a ProductExchangeOrderViewModel,
            // whose Id and OrderType choose the dialog to open.
            ProductExchangeOrderViewModel exchangeOrderViewModel = (sender as Button).DataContext as ProductExchangeOrderViewModel;
            ShowInfoDialog(exchangeOrderViewModel);
        }

        /** 编辑 */
        public void ShowEditDetailDialog(string orderId, int orderType)
        {
            // Type 1 opens the collect-order editor and type 2 the sale-order editor; any other
            // value returns without showing anything.
            if (orderType == 1)
            {
                if (collectOrderDetailDialog == null)
                {
                    collectOrderDetailDialog = new CollectOrderDetailEditDialog(this);
                }
                // The cached editor is reused, so it is prepared with the new orderId on every
                // call before it is shown.
                collectOrderDetailDialog.PrepareEditCollectOrder(orderId);
                DialogHost.Show(collectOrderDetailDialog);
                return;
            }
            if (orderType == 2)
            {
                if (saleOrderDetailDialog == null)
                {
                    saleOrderDetailDialog = new SaleOrderDetailEditDialog(this);
                }
                saleOrderDetailDialog.PrepareEditSaleOrder(orderId);
                DialogHost.Show(saleOrderDetailDialog);
                return;
            }

        }

        /** 成功 */
        public void ShowSuccessDialog(string orderId, int orderType, string orderSn)
        {
            // Same routing as ShowEditDetailDialog: type 1 shows the collect success dialog, type
            // 2 the sale success dialog, and other values do nothing.
            if (orderType == 1)
            {
                if (collectOrderSuccessDialog == null)
                {
                    collectOrderSuccessDialog = new CollectOrderSuccessDialog(this);
                }
                collectOrderSuccessDialog.LoadCollectOrder(orderId);
                DialogHost.Show(collectOrderSuccessDialog);
                return;
            }
            if (orderType == 2)
            {
                if (saleOrderSuccessDialog == null)
                {
                    saleOrderSuccessDialog = new SaleOrderSuccessDialog(this);
                }
                saleOrderSuccessDialog.LoadSaleOrder(orderId);
                DialogHost.Show(saleOrderSuccessDialog);
                return;
            }

        }

        public void ShowInfoDialog(ProductExchangeOrderViewModel productExchangeOrderViewModel)
        {
            string orderId = productExchangeOrderViewModel.Id;
            // The routing reads OrderType from the view model rather than taking it as a
            // parameter; only 1 (collect) and 2 (sale) open a dialog.
            if (productExchangeOrderViewModel.OrderType == 1)
            {
                if (collectOrderInfoDialog == null)
                {
                    collectOrderInfoDialog = new CollectOrderInfoDialog(this);
                }
                collectOrderInfoDialog.LoadOrder(orderId);
                DialogHost.Show(collectOrderInfoDialog);
                return;
            }
            if (productExchangeOrderViewModel.OrderType == 2)
            {
                if (saleOrderInfoDialog == null)
                {
                    saleOrderInfoDialog = new SaleOrderInfoDialog(this);
                }
                saleOrderInfoDialog.LoadOrder(orderId);
                DialogHost.Show(saleOrderInfoDialog);
                return;
            }

        }


        /** 删除 */
        public void ShowDeleteDialog(string orderId, int orderType, string orderItemId, Action<string, string, bool> postDeleteAction = null)
        {
            if (orderType == 1)
            {
                if (collectOrderDeleteDialog == null)
                {
                    collectOrderDeleteDialog = new CollectOrderDeleteDialog(this);
                }
                // The callback is assigned on every call, including when it is null. Because the
                // dialog instance is reused, this stops a callback from an earlier call from
                // firing for a later delete.
                collectOrderDeleteDialog.OnPostDeleteAction = postDeleteAction;
                collectOrderDeleteDialog.LoadOrder(orderId, orderItemId);
                DialogHost.Show(collectOrderDeleteDialog);
                return;
            }
            if (orderType == 2)
            {
                if (saleOrderDeleteDialog == null)
                {
                    saleOrderDeleteDialog = new SaleOrderDeleteDialog(this);
                }
                saleOrderDeleteDialog.OnPostDeleteAction = postDeleteAction;
                saleOrderDeleteDialog.LoadOrder(orderId, orderItemId);
                DialogHost.Show(saleOrderDeleteDialog);
                return;
            }


        }

        /// <summary>
        /// 刷新数据
        /// </summary>
        public void RefreshData()
        {
            RemainShipperExOrderViewModel viewModel = this.DataContext as RemainShipperExOrderViewModel;
            // Chained assignment: the view model is reset to page 1 with a page size of 30, and
            // local copies are kept for the background lambdas. For example, after several pages
            // have been loaded by scrolling, a refresh starts again at page 1.
            int pageIndex = viewModel.PageIndex = 1;
            int pageSize = viewModel.PageSize = 30;
            // Turns infinite scroll back on, because an earlier RefreshPageData may have switched
            // it off when it reached the last page.
            canRefreshPage = true;
            // The identifiers are copied to locals so the background tasks do not read the view
            // model off the UI thread.
            string shipperId = viewModel.ShipperId;
            string featureId = viewModel.FeatureId;
            string productId = viewModel.ProductId;
            Task<BizVo<List<ShipperExchangeOrderVo>>> mainTask = Task.Run(() =>
            {
                return GBiz.ExchangeRemainService.GetTraderListByProductShipper(shipperId, productId, featureId, pageIndex, pageSize);
            });
            // FromCurrentSynchronizationContext runs this continuation on the UI thread, so the
            // observable ShipperExchangeOrders can be changed here. It also means RefreshData has
            // to be called from the UI thread.
            mainTask.ContinueWith((task) =>
            {
                if (task.IsCompleted)
                {
                    BizVo<List<ShipperExchangeOrderVo>> result = task.Result;
                    if (!result.Flag) return;
                    List<ShipperExchangeOrderVo> shipperExchangeOrderVos = result.Data;
                    // Unlike RefreshPageData, this clears the list first, so the grid shows only
                    // page 1 after a refresh.
                    viewModel.ShipperExchangeOrders.Clear();
                    foreach (ShipperExchangeOrderVo orderVo in shipperExchangeOrderVos)
                    {
                        ProductExchangeOrderViewModel productExchangeOrderViewModel = new ProductExchangeOrderViewModel();
                        productExchangeOrderViewModel.Id = orderVo.Id;
                        productExchangeOrderViewModel.Sn = orderVo.Sn;
                        productExchangeOrderViewModel.OrderType = orderVo.OrderType;
                        // OrderTime is passed through DateUtils.YmhHmsToYmh before it is stored
                        // for display.
                        productExchangeOrderViewModel.OrderTime = DateUtils.YmhHmsToYmh(orderVo.OrderTime);
                        productExchangeOrderViewModel.ProductId = orderVo.ProductId;
                        productExchangeOrderViewModel.ProductName = orderVo.ProductName;
                        productExchangeOrderViewModel.TotalVolume = orderVo.TotalVolume;
                        productExchangeOrderViewModel.TotalPrice = orderVo.TotalPrice;
                        productExchangeOrderViewModel.RemainVolume = orderVo.RemainVolume;
                        viewModel.ShipperExchangeOrders.Add(productExchangeOrderViewModel);
                    }
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());

            // The summary request runs in parallel with the list request, and its totals are
            // independent of paging.
            Task<BizVo<ShipperExchangeOrderSummaryVo>> summaryTask = Task.Run(() =>
            {
                return GBiz.ExchangeRemainService.GetTraderListSummaryByProductShipper(shipperId, productId, featureId);
            });
            summaryTask.ContinueWith((task) =>
            {
                if (task.IsCompleted)
                {
                    BizVo<ShipperExchangeOrderSummaryVo> result = task.Result;
                    if (!result.Flag) return;
                    ShipperExchangeOrderSummaryVo summaryVo = result.Data;
                    // A successful result with null Data is replaced by a freshly constructed
                    // summary, so the totals take that object's default values instead of keeping
                    // the previous figures.
                    if (summaryVo == null)
                    {
                        summaryVo = new ShipperExchangeOrderSummaryVo();
                    }
                    viewModel.TotalCollectVolume = summaryVo.TotalCollectVolume;
                    viewModel.TotalSaleVolume = summaryVo.TotalSaleVolume;
                    viewModel.TotalOrderCount = summaryVo.TotalOrderNumber;
                    viewModel.TotalRemainVolume = summaryVo.TotalRemainVolume;
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());

            // The busy indicator is shown once both requests have been started and is hidden only
            // in the WhenAll continuation, after both have finished.
            BusyIndicator.Show();
            // This continuation only hides the indicator and reports a failed result through
            // UIHelper.HandleRemoteResult; the data itself is applied by the two continuations
            // above.
            Task.WhenAll(new Task[] { mainTask, summaryTask }).ContinueWith((task) =>
            {
                BusyIndicator.Hide();
                var result = mainTask.Result;
                if (!result.Flag)
                {
                    UIHelper.HandleRemoteResult(result);
                    return;
                }
                if (!summaryTask.Result.Flag)
                {
                    UIHelper.HandleRemoteResult(result);
                    return;
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Shared gate for infinite scroll: RefreshData sets it to true, and RefreshPageData sets
        /// it to false when a page comes back null or empty.
        /// </summary>
        private bool canRefreshPage = true;
        private ScrollViewer dataGridScrollViewer;

        /// <summary>
        /// Handles ScrollChanged on the data grid and loads another page when the vertical scroll
        /// reaches the bottom.
        /// </summary>
        private void DataGrid_OnScrollChanged(object sender, ScrollChangedEventArgs scrollChangedEventArgs)
        {
            ScrollViewer scrollViewer = scrollChangedEventArgs.OriginalSource as ScrollViewer;
            // A zero VerticalChange means the event came from horizontal scrolling or a size or
            // extent change, so paging is skipped in that case.
            if (scrollChangedEventArgs.VerticalChange != 0)
            {
                //Decrease or Increase
                var vOffSet = scrollChangedEventArgs.VerticalOffset;
                var scrollableHeight = scrollViewer.ScrollableHeight;
                // Exact equality means the bottom has been reached. For example, with
                // ScrollableHeight 500 an offset of 500 loads the next page, but 499.5 does not.
                if (vOffSet == scrollableHeight && canRefreshPage)
                {
                    RefreshPageData();
                }
            }
        }

        /// <summary>
        /// Loads the next page and appends it to the existing rows.
        /// </summary>
        private void RefreshPageData()
        {
            RemainShipperExOrderViewModel viewModel = this.DataContext as RemainShipperExOrderViewModel;
            // Pre-increment: after RefreshData has set PageIndex to 1, the first scroll requests
            // page 2, the next one page 3, and so on.
            int pageIndex = ++viewModel.PageIndex;
            // The page size is reset to 30 so that page numbers stay consistent with the size
            // RefreshData used.
            int pageSize = viewModel.PageSize = 30;
            string shipperId = viewModel.ShipperId;
            string featureId = viewModel.FeatureId;
            string productId = viewModel.ProductId;
            Task<BizVo<List<ShipperExchangeOrderVo>>> mainTask = Task.Run(() =>
            {
                return GBiz.ExchangeRemainService.GetTraderListByProductShipper(shipperId, productId, featureId, pageIndex, pageSize);
            });
            // The busy indicator is shown only after the request has started and is hidden as the
            // first step of the continuation, whether or not the call succeeded.
            BusyIndicator.Show();
            mainTask.ContinueWith((task) =>
            {
                BusyIndicator.Hide();
                if (task.IsCompleted)
                {
                    BizVo<List<ShipperExchangeOrderVo>> result = task.Result;
                    // A failed page result returns quietly, with no UIHelper report, and leaves
                    // paging enabled.
                    if (!result.Flag) return;
                    List<ShipperExchangeOrderVo> shipperExchangeOrderVos = result.Data;
                    // A null page means there is no more data, so further scroll-triggered loads
                    // are turned off.
                    if (shipperExchangeOrderVos == null)
                    {
                        canRefreshPage = false;
                        return;
                    }
                    foreach (ShipperExchangeOrderVo orderVo in shipperExchangeOrderVos)
                    {
                        ProductExchangeOrderViewModel productExchangeOrderViewModel = new ProductExchangeOrderViewModel();
                        productExchangeOrderViewModel.Id = orderVo.Id;
                        productExchangeOrderViewModel.Sn = orderVo.Sn;
                        productExchangeOrderViewModel.OrderType = orderVo.OrderType;
                        productExchangeOrderViewModel.OrderTime = DateUtils.YmhHmsToYmh(orderVo.OrderTime);
                        productExchangeOrderViewModel.ProductId = orderVo.ProductId;
                        productExchangeOrderViewModel.ProductName = orderVo.ProductName;
                        productExchangeOrderViewModel.TotalVolume = orderVo.TotalVolume;
                        productExchangeOrderViewModel.TotalPrice = orderVo.TotalPrice;
                        productExchangeOrderViewModel.RemainVolume = orderVo.RemainVolume;
                        viewModel.ShipperExchangeOrders.Add(productExchangeOrderViewModel);
                    }
                    // An empty page also ends paging; the rows added before it stay in the list.
                    if (shipperExchangeOrderVos == null || shipperExchangeOrderVos.Count == 0)
                    {
                        canRefreshPage = false;
                    }
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());

        }

    }
}
