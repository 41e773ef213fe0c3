/*
 * Lists stock remain rows in pages and a summary for the DataContext's StockRemainViewModel.
 * Opening the page or pressing refresh loads page 1 together with the summary. Scrolling the grid
 * to the bottom loads the next page and appends its rows. The service calls run in the work item
 * queued with FutureUtils.QueueWorkItem, and their results are applied back through
 * Dispatcher.Invoke. The view model keeps the page counter, the row collection and the summary
 * between calls, and canRefreshPage decides whether the next bottom scroll may request another
 * page.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using SeldaTro.Service;
using SeldaTro.Support;
using Valnetia.SDK.Future;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;
using Valnetia.ViewModels.Stock;

namespace Valnetia.Pages.Stock
{
    /// <summary>
    /// StockRemainPage.xaml 的交互逻辑：库存余量（按库存、客户、商品规格列出剩余，附合计）
    /// </summary>
    public partial class StockRemainPage : Border
    {
        /// <summary>
        /// Set to false when a loaded page has no rows, so further bottom scrolls request nothing.
        /// A refresh sets it back to true when page 1 comes back with rows.
        /// </summary>
        private bool canRefreshPage = true;

        public StockRemainPage()
        {
            InitializeComponent();
        }

        private void StockRemainPage_OnLoaded(object sender, RoutedEventArgs e)
        {
            LoadPage(true);
        }

        private void BtnRefresh_Click(object sender, RoutedEventArgs e)
        {
            LoadPage(true);
        }

        private void LoadPage(bool first)
        {
            var viewModel = DataContext as StockRemainViewModel;
            // The counter is written to the view model before the request is sent. For example,
            // with PageIndex 3 a bottom scroll requests page 4, and a refresh requests page 1
            // again.
            var pageIndex = viewModel.PageIndex = first ? 1 : viewModel.PageIndex + 1;
            var pageSize = viewModel.PageSize;
            // One empty list serves as all four list arguments, for both the page query and the
            // summary, so both queries use the same criteria.
            var all = new List<string>();

            BusyIndicator.Show();
            FutureUtils.QueueWorkItem(() =>
            {
                var listVo = GBiz.GetService<StockRemainService>().GetAllByPage(null, null, all, all, all, all, pageIndex, pageSize);
                // The summary is fetched only with page 1. Later pages leave Summary unchanged.
                var summaryVo = first ? GBiz.GetService<StockRemainService>().GetStockProductSummary(null, null, all, all, all, all) : null;
                Dispatcher.Invoke(() =>
                {
                    BusyIndicator.Hide();
                    // If the list result fails, the handler chain reports it and the method
                    // returns early. The rows already shown stay, and canRefreshPage keeps its old
                    // value.
                    if (!listVo.Flag)
                    {
                        UIHelper.HandleRemoteResult(listVo);
                        return;
                    }
                    if (first)
                    {
                        // Rows are cleared only after the new page-1 result has arrived, so the
                        // old rows stay visible while it loads.
                        viewModel.StockProducts.Clear();
                        if (!summaryVo.Flag)
                        {
                            UIHelper.HandleRemoteResult(summaryVo);
                        }
                        viewModel.Summary = summaryVo.Data;
                    }
                    listVo.Data.ForEach(viewModel.StockProducts.Add);
                    canRefreshPage = listVo.Data.Count > 0;
                });
            });
        }

        private void DataGrid_OnScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            var scrollViewer = e.OriginalSource as ScrollViewer;
            // VerticalChange != 0 ignores scroll events with no vertical movement. Loading starts
            // only when the offset sits exactly at ScrollableHeight, which is the bottom.
            if (e.VerticalChange != 0 && e.VerticalOffset == scrollViewer.ScrollableHeight && canRefreshPage)
            {
                //滚动到底部自动加载更多
                LoadPage(false);
            }
        }
    }
}
