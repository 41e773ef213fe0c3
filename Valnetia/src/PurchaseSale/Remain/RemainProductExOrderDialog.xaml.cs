/*
 * Shows the exchange orders of one shipper, product and feature inside a dialog border, loading
 * them page by page from GBiz.ExchangeRemainService into the RemainProductExOrderViewModel held in
 * DataContext. Load copies the filter values into the view model and calls RefreshData.
 * RefreshData restarts paging at page 1 with 30 rows, fetches the first page and the totals on
 * background tasks, and applies both on the UI thread. When the grid is scrolled to its bottom,
 * RefreshPageData appends the next page, and it keeps doing so until a page comes back empty.
 * Order type 1 is routed to collect-order dialogs and type 2 to sale-order dialogs; each of these
 * dialogs is created once and reused.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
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

namespace Valnetia.Pages.PurchaseSale.Remain
{
	/// <summary>
	/// RemainProductExOrderDialog.xaml 的交互逻辑
	/// </summary>
	public partial class RemainProductExOrderDialog : Border
	{
	    private readonly RemainShipperPage remainShipperPage;

	    /// <summary>
	    /// Each sub-dialog field below is created on first use, with this dialog as its owner, and
	    /// then reused, so later opens only reload data into the same instance.
	    /// </summary>
	    private SaleOrderInfoDialog saleOrderInfoDialog;

	    private SaleOrderDetailEditDialog saleOrderDetailDialog;

	    private SaleOrderSuccessDialog saleOrderSuccessDialog;

        private SaleOrderDeleteDialog saleOrderDeleteDialog;

	    private CollectOrderDetailEditDialog collectOrderDetailDialog;


	    private CollectOrderInfoDialog collectOrderInfoDialog;

	    private CollectOrderSuccessDialog collectOrderSuccessDialog;

	    private CollectOrderDeleteDialog collectOrderDeleteDialog;

        /// <summary>
        /// Gates scroll paging. RefreshData sets it to true, and RefreshPageData sets it to false
        /// when a page returns no rows, so further scrolling makes no service calls until the next
        /// full refresh.
        /// </summary>
        private bool canRefreshPage = true;

        /// <summary>
        /// Cached ScrollViewer inside DgProductExOrders, used to return to the top after a full
        /// refresh.
        /// </summary>
        private ScrollViewer dataGridScrollViewer;

	    public RemainProductExOrderDialog(RemainShipperPage RemainShipperPage)
	    {
	        InitializeComponent();

	        this.remainShipperPage = RemainShipperPage;
	    }

	    /// <summary>
        /// 获取DataGrid内部的滚动控件
        /// </summary>
        /// <returns></returns>
        private ScrollViewer GetDataGridScrollViewer()
        {
            // If GetChild yields null, the field stays null and the next call searches again, so a
            // lookup made too early can still succeed later.
            if (this.dataGridScrollViewer == null)
            {
                this.dataGridScrollViewer = this.DgProductExOrders.GetChild<ScrollViewer>();
            }
            return this.dataGridScrollViewer;
        }

        public void Load(string shipperId, string shipperName, string productId, string productName, string featureId,  string featureName)
        {
            // Load requires DataContext to already be a RemainProductExOrderViewModel; with any
            // other value the cast gives null and the assignments below throw.
            var remainProductExOrderViewModel = this.DataContext as RemainProductExOrderViewModel;
            remainProductExOrderViewModel.ShipperId = shipperId;
            remainProductExOrderViewModel.ShipperName = shipperName;
            remainProductExOrderViewModel.FeatureId = featureId;
            remainProductExOrderViewModel.ProductId = productId;
            remainProductExOrderViewModel.FeatureName = featureName;
            remainProductExOrderViewModel.ProductName = productName;

            // Fills the ScrollViewer cache before the first fetch, because that fetch's
            // continuation calls ScrollToTop on it.
            GetDataGridScrollViewer();

            // 刷新数据
            RefreshData();
        }

	    private void BtnInfo_Click(object sender, RoutedEventArgs e)
	    {
	        // The button's DataContext is cast to the row's ProductExchangeOrderViewModel, so the
	        // clicked row decides which order and which dialog type open.
	        var productExchangeOrderViewModel = (sender as Button).DataContext as ProductExchangeOrderViewModel;
            ShowInfoDialog(productExchangeOrderViewModel);
        }

	    /// <summary>
	    /// 显示订单细节的编辑对话框
	    /// </summary>
	    public void ShowEditDetailDialog(string orderId, int orderType)
	    {
	        // Type 1 opens the collect-order editor. Every other value, not only 2, falls through
	        // to the sale-order editor; the other Show methods instead ignore types other than 1
	        // and 2.
	        if (orderType == 1)
	        {
	            if (collectOrderDetailDialog == null)
	            {
                    collectOrderDetailDialog = new CollectOrderDetailEditDialog(this);
                }
                // The order is prepared on every show, so a reused dialog displays the requested
                // order rather than the last one.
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
        /// 显示订单的成功对话框
        /// </summary>
        public void ShowSuccessDialog(string orderId, int orderType, string orderSn)
        {
            // Types other than 1 and 2 open nothing.
            if (orderType == 1)
            {
                if (collectOrderSuccessDialog == null)
                {
                    collectOrderSuccessDialog = new CollectOrderSuccessDialog(this);
                }

                // Loading happens before DialogHost.Show, so the dialog appears already filled.
                collectOrderSuccessDialog.LoadCollectOrder(orderId);
                DialogHost.Show(collectOrderSuccessDialog);

            }
            else if (orderType == 2)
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
        /// 显示订单、生产计划的查看详情
        /// </summary>
        /// <param name="productExchangeOrderViewModel"></param>
        public void ShowInfoDialog(ProductExchangeOrderViewModel productExchangeOrderViewModel)
        {
            var id = productExchangeOrderViewModel.Id;
            // Uses the row's Id and OrderType; a row of any other type opens no dialog.
            if (productExchangeOrderViewModel.OrderType == 1)
            {
                if (collectOrderInfoDialog == null)
                {
                    collectOrderInfoDialog = new CollectOrderInfoDialog(this);
                }
               
                collectOrderInfoDialog.LoadOrder(id);
                DialogHost.Show(collectOrderInfoDialog);
            }
            else if (productExchangeOrderViewModel.OrderType == 2)
            {
                if (saleOrderInfoDialog == null)
                {
                    saleOrderInfoDialog = new SaleOrderInfoDialog(this);
                }
               
                saleOrderInfoDialog.LoadOrder(id);
                DialogHost.Show(saleOrderInfoDialog);
            }
        }

        /// <summary>
        /// 显示删除的对话框
        /// </summary>
        /// <param name="orderId"></param>
        /// <param name="orderType"></param>
        /// <param name="postDeleteAction">删除后的回调事件，第一个参数表示订单的ID，第二个表示订单有而行的ID，第三个参数表示全选还是单行选择的</param>
        public void ShowDeleteDialog(string orderId, int orderType, string orderItemId,
            Action<string, string, bool> postDeleteAction=null)
        {
            if (orderType == 1)
            {
                // 手动采购单据
                if (collectOrderDeleteDialog == null)
                {
                    collectOrderDeleteDialog = new CollectOrderDeleteDialog(this);
                }
                // The callback is reassigned on every call, so a reused dialog never keeps the
                // callback from an earlier delete; passing nothing clears it.
                collectOrderDeleteDialog.OnPostDeleteAction = postDeleteAction;
                collectOrderDeleteDialog.LoadOrder(orderId, orderItemId);
                DialogHost.Show(collectOrderDeleteDialog);
            }
            else if (orderType == 2)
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


        /// <summary>
        /// 刷新数据
        /// </summary>
        public void RefreshData()
        {
            var remainProductExOrderViewModel = this.DataContext as RemainProductExOrderViewModel;
            // A full refresh always restarts at page 1. For example, after this call the first
            // scroll to the bottom requests page 2.
            var pageIndex = remainProductExOrderViewModel.PageIndex = 1;
            // Page size is fixed at 30 here and in RefreshPageData, so both requests use the same
            // page boundaries.
            var pageSize = remainProductExOrderViewModel.PageSize = 30;

            // 主表和子表之间的数据共用啊
            this.canRefreshPage = true;

            // The filters are read into locals before the tasks start, so the background lambdas
            // do not read the view model.
            var shipperId = remainProductExOrderViewModel.ShipperId;
            var productId = remainProductExOrderViewModel.ProductId;
            var featureId = remainProductExOrderViewModel.FeatureId;

            // The page query and the summary query run in parallel. Each has its own UI-thread
            // continuation, and a third continuation below waits for both.
            var mainTask = Task.Run(() =>
            {
                return GBiz.ExchangeRemainService.GetTraderListByShipperProduct(shipperId, productId, featureId, pageIndex, pageSize);
            });
            mainTask.ContinueWith((task) =>
            {
                if (task.IsCompleted)
                {
                    var result = task.Result;
                    // A failed result is left untouched here; the combined continuation below
                    // reports the error.
                    if (!result.Flag)
                    {
                        return;
                    }

                    var items = result.Data;
                    // The list is cleared only after the new first page has arrived, so the old
                    // rows stay visible while loading.
                    remainProductExOrderViewModel.ProductExchangeOrders.Clear();
                    foreach (var item in items)
                    {
                        var productExchangeOrder = new ProductExchangeOrderViewModel
                        {
                            Id = item.Id,
                            Sn = item.Sn,
                            OrderType = item.OrderType,
                            OrderTime = DateUtils.YmhHmsToYmh(item.OrderTime),
                            ProductId = item.ProductId,
                            ProductName = item.ProductName,
                            TotalVolume = item.TotalVolume,
                            TotalPrice = item.TotalPrice,
                            RemainVolume = item.RemainVolume
                        };

                        remainProductExOrderViewModel.ProductExchangeOrders.Add(productExchangeOrder);
                    }

                    // Jumps back to the top so the fresh list starts at its first row instead of
                    // the old scroll position.
                    this.GetDataGridScrollViewer().ScrollToTop();
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());

            var summaryTask = Task.Run(() =>
            {
                return GBiz.ExchangeRemainService.GetTraderListSummaryByShipperProduct(shipperId, productId, featureId);
            });

            summaryTask.ContinueWith((task) =>
            {
                if (task.IsCompleted)
                {
                    var result = task.Result;
                    if (!result.Flag)
                    {
                        return;
                    }

                    var summary = result.Data;
                    // A missing summary falls back to a new ProductExchangeOrderSummaryVo, so the
                    // four totals are still written with that object's default values.
                    if (summary == null)
                    {
                        summary = new ProductExchangeOrderSummaryVo();
                    }

                    remainProductExOrderViewModel.TotalCollectVolume = summary.TotalCollectVolume;
                    remainProductExOrderViewModel.TotalSaleVolume = summary.TotalSaleVolume;
                    remainProductExOrderViewModel.TotalOrderCount = summary.TotalOrderNumber;
                    remainProductExOrderViewModel.TotalRemainVolume = summary.TotalRemainVolume;
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());

            // The indicator stays visible until both queries have finished, not just the first
            // one.
            BusyIndicator.Show();
            Task.WhenAll(mainTask, summaryTask).ContinueWith((task) =>
            {
                BusyIndicator.Hide();

                // 当全部任务完成后
                var result1 = mainTask.Result;
                // The main result is checked first, and the return means that if both queries
                // failed, only the main failure is reported.
                if (!result1.Flag)
                {
                    UIHelper.HandleRemoteResult(result1);
                    return;
                }

                var result2 = summaryTask.Result;
                if (!result2.Flag)
                {
                    UIHelper.HandleRemoteResult(result2);
                    return;
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        #region 后续数据刷新

        /// <summary>
        /// 监听滚动事件来刷新页面的数据
        /// </summary>
        /// 当表格被固定高度时，会有滚动条
        private void DataGrid_OnScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            var scrollViewer = e.OriginalSource as ScrollViewer;
            // Only vertical movement counts, so horizontal scrolling and changes to size alone do
            // not trigger paging.
            if (Math.Abs(e.VerticalChange) != 0)
            {
                // 调整到了滚动条的最下面
                var bottomFlag = false;
                // The bottom is detected by exact equality: with ScrollableHeight 600, an offset
                // of 600 loads the next page, while 599.5 does not.
                if (e.VerticalOffset == scrollViewer.ScrollableHeight)
                {
                    bottomFlag = true;
                }

                if (bottomFlag)
                {
                    // A new page is requested only when the last one was not empty.
                    if (this.canRefreshPage)
                    {
                        this.RefreshPageData();
                    }
                }
            }
        }

        /// <summary>
        /// Loads the next page with the filters and page size of the last RefreshData, adding its
        /// rows to the ones already shown.
        /// </summary>
        private void RefreshPageData()
        {
            var remainProductExOrderViewModel = this.DataContext as RemainProductExOrderViewModel;
            // The stored page index advances before the query, for example from 1 to 2, so the
            // next call continues from the new value.
            var pageIndex = remainProductExOrderViewModel.PageIndex = remainProductExOrderViewModel.PageIndex + 1;
            var pageSize = remainProductExOrderViewModel.PageSize = 30;


            var shipperId = remainProductExOrderViewModel.ShipperId;
            var productId = remainProductExOrderViewModel.ProductId;
            var featureId = remainProductExOrderViewModel.FeatureId;

            var task = Task.Run(() =>
            {
                return GBiz.ExchangeRemainService.GetTraderListByShipperProduct(shipperId, productId, featureId, pageIndex, pageSize);
            });

            BusyIndicator.Show();
            task.ContinueWith((task2) =>
            {
                BusyIndicator.Hide();
                if (task2.IsCompleted)
                {
                    var result = task2.Result;
                    if (!result.Flag)
                    {
                        return;
                    }
                    var saleOrderItems = result.Data;
                    // Rows are appended, not replaced, so the grid keeps earlier pages and grows
                    // as the user scrolls.
                    foreach (var item in saleOrderItems)
                    {
                        var productExchangeOrder = new ProductExchangeOrderViewModel
                        {
                            Id = item.Id,
                            Sn = item.Sn,
                            OrderType = item.OrderType,
                            OrderTime = DateUtils.YmhHmsToYmh(item.OrderTime),
                            ProductId = item.ProductId,
                            ProductName = item.ProductName,
                            TotalVolume = item.TotalVolume,
                            TotalPrice = item.TotalPrice,
                            RemainVolume = item.RemainVolume
                        };

                        remainProductExOrderViewModel.ProductExchangeOrders.Add(productExchangeOrder);
                    }

                    // 当记录为0下次不在刷新页面
                    if (saleOrderItems == null || saleOrderItems.Count == 0)
                    {
                        // Only RefreshData sets this back to true.
                        this.canRefreshPage = false;
                    }
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        #endregion

    }
}
