/*
 * Shows a paged list of stock-out orders for a date range and keyword, with totals for the whole
 * query. When the page loads, it sets a default one-month range if no end date exists, then calls
 * RefreshData. That call requests page 1 and the summary on a worker thread and applies both on
 * the UI thread. Scrolling to the bottom requests the next page while the previous page returned
 * rows. Viewing a row opens a reused info dialog, except for status 1 rows, which are fetched and
 * passed to the enclosing StockMasterPage for editing. Delete opens a reused dialog bound to the
 * clicked row.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using SeldaTro.Support;
using Valnetia.SDK.Future;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;
using Valnetia.ViewModels.Stock;

namespace Valnetia.Pages.Stock
{
    /// <summary>
    /// StockOutDetailPage.xaml 的交互逻辑：出库明细（按时间、关键字查询与合计；查看、删除出库单，挂单回到出库单继续编辑）
    /// </summary>
    public partial class StockOutDetailPage : Border
    {
        /// <summary>
        /// Both dialogs are created on first use with this page as their owner and then reused for
        /// every later row.
        /// </summary>
        private StockOutOrderInfoDialog stockOutOrderInfoDialog;
        private StockOutDeleteDialog stockOutDeleteDialog;
        /// <summary>
        /// Recomputed after each successful load as "the page had rows", so an empty page stops
        /// scroll loading until a query returns rows again.
        /// </summary>
        private bool canRefreshPage = true;

        public StockOutDetailPage()
        {
            InitializeComponent();
        }

        private void StockOutDetailPage_OnLoaded(object sender, RoutedEventArgs e)
        {
            var viewModel = DataContext as StockOutDetailViewModel;
            // The only trigger for the default range is a missing end date, e.g. on 15 March it
            // becomes 15 February to 15 March; once set, the user's conditions survive later
            // loads.
            if (!viewModel.EndDateTime.HasValue)
            {
                viewModel.StartDateTime = DateTime.Today.AddMonths(-1);
                viewModel.EndDateTime = DateTime.Today;
                viewModel.Keyword = null;
            }
            // Runs on every Loaded event, so returning to the page queries again with the current
            // conditions.
            RefreshData();
        }

        /// <summary>
        /// 从第一页重新查询明细与合计
        /// </summary>
        public void RefreshData()
        {
            LoadPage(true);
        }

        private void LoadPage(bool first)
        {
            var viewModel = DataContext as StockOutDetailViewModel;
            var startTime = viewModel.StartDateTime?.ToString("yyyy-MM-dd");
            var endTime = viewModel.EndDateTime?.ToString("yyyy-MM-dd");
            var keyword = viewModel.Keyword;
            // A first load stores page 1; otherwise the stored index is increased before the
            // request, e.g. a stored 2 asks for page 3.
            var pageIndex = viewModel.PageIndex = first ? 1 : viewModel.PageIndex + 1;
            var pageSize = viewModel.PageSize;
            var all = new List<string>();

            BusyIndicator.Show();
            // The summary is fetched only with page 1, so appending later pages keeps the totals
            // from the first query.
            FutureUtils.QueueWorkItem(() =>
            {
                var listVo = GBiz.StockOutOrderService.GetAllByPage(startTime, endTime, keyword, -1, all, all, all, all, pageIndex, pageSize);
                var summaryVo = first ? GBiz.StockOutOrderService.GetAllSummary(startTime, endTime, keyword, -1, all, all, all, all) : null;
                Dispatcher.Invoke(() =>
                {
                    BusyIndicator.Hide();
                    // A failed list result is reported and leaves the rows and totals untouched.
                    if (!listVo.Flag)
                    {
                        UIHelper.HandleRemoteResult(listVo);
                        return;
                    }
                    if (first)
                    {
                        // Rows are cleared only after page 1 succeeds, so a failed refresh keeps
                        // the old list; a failed summary is reported while the new rows are still
                        // shown.
                        viewModel.StockOrders.Clear();
                        if (!summaryVo.Flag)
                        {
                            UIHelper.HandleRemoteResult(summaryVo);
                        }
                        else
                        {
                            viewModel.TotalOrderNumber = summaryVo.Data.TotalOrderNumber;
                            viewModel.TotalAmount = summaryVo.Data.TotalOutAmount;
                            viewModel.TotalVolume = summaryVo.Data.TotalOutVolume;
                            viewModel.TotalTonnage = summaryVo.Data.TotalOutTonnage;
                        }
                    }
                    // Each result row is copied into a new view model and appended, so later pages
                    // extend the list.
                    foreach (var descVo in listVo.Data)
                    {
                        viewModel.StockOrders.Add(new StockOutOrderDescViewModel
                        {
                            Id = descVo.Id,
                            Sn = descVo.Sn,
                            StockName = descVo.StockName,
                            StockCustomerName = descVo.StockCustomerName,
                            OrderTime = descVo.OrderTime,
                            Status = descVo.Status,
                            ProductName = descVo.ProductName,
                            ProductFeatureName = descVo.ProductFeatureName,
                            Amount = descVo.Amount,
                            Volume = descVo.Volume
                        });
                    }
                    canRefreshPage = listVo.Data.Count > 0;
                });
            });
        }

        private void BtnSearch_Click(object sender, RoutedEventArgs e)
        {
            RefreshData();
        }

        private void DataGrid_OnScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            var scrollViewer = e.OriginalSource as ScrollViewer;
            // Requires a real vertical scroll ending exactly at the bottom. Appending rows changes
            // only the extent with a zero VerticalChange, so it does not start another load by
            // itself.
            if (e.VerticalChange != 0 && e.VerticalOffset == scrollViewer.ScrollableHeight && canRefreshPage)
            {
                //滚动到底部自动加载更多
                LoadPage(false);
            }
        }

        private void BtnView_Click(object sender, RoutedEventArgs e)
        {
            // The button's DataContext is the row view model of the grid row that holds it.
            var descViewModel = (sender as Button).DataContext as StockOutOrderDescViewModel;
            if (descViewModel.Status == 1)
            {
                //挂单：取出后回到出库单继续编辑
                FutureUtils.QueueWorkItem(() =>
                {
                    var orderVo = GBiz.StockOutOrderService.FetchStockOutOrder(descViewModel.Id);
                    Dispatcher.Invoke(() =>
                    {
                        if (!orderVo.Flag)
                        {
                            UIHelper.HandleRemoteResult(orderVo);
                            return;
                        }
                        // The fetched order is passed to the master page with mode 1; without a
                        // StockMasterPage ancestor nothing happens.
                        FindMasterPage()?.RedirectStockOut(orderVo.Data, 1);
                    });
                });
                return;
            }

            if (stockOutOrderInfoDialog == null)
            {
                stockOutOrderInfoDialog = new StockOutOrderInfoDialog(this);
            }
            stockOutOrderInfoDialog.Load(descViewModel.Id);
            DialogHost.Show(stockOutOrderInfoDialog);
        }

        private void BtnDelete_Click(object sender, RoutedEventArgs e)
        {
            if (stockOutDeleteDialog == null)
            {
                stockOutDeleteDialog = new StockOutDeleteDialog(this);
            }
            // The clicked row's view model becomes the dialog's DataContext before every show, so
            // the single reused dialog always acts on the row that was clicked.
            stockOutDeleteDialog.DataContext = (sender as Button).DataContext;
            DialogHost.Show(stockOutDeleteDialog);
        }

        private StockMasterPage FindMasterPage()
        {
            // Walks up the visual tree from the page itself; reaching the root without a
            // StockMasterPage returns null.
            DependencyObject parent = this;
            while (parent != null && !(parent is StockMasterPage))
            {
                parent = VisualTreeHelper.GetParent(parent);
            }
            return parent as StockMasterPage;
        }
    }
}
