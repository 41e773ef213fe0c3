/*
 * Operation log page that loads its rows in pages as the user scrolls. The first Loaded sets both
 * date filters to today and loads page 1. Search reloads from page 1, and scrolling the grid to
 * its bottom fetches the next page and appends it. The current page number is kept in the view
 * model, and canRefreshPage stops further paging once a page comes back empty.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using SeldaTro.Support;
using Valnetia.SDK.Future;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;
using Valnetia.ViewModels.Profile;

namespace Valnetia.Pages.Profile
{
    /// <summary>
    /// 操作日志页面
    /// </summary>
    public partial class ProfileOperationLogPage : Border
    {
        /// <summary>
        /// Limits the initial reset and query to the first Loaded. Later Loaded events keep the
        /// current filters and rows.
        /// </summary>
        private bool firstInitialized;
        private bool canRefreshPage = true;

        public ProfileOperationLogPage()
        {
            InitializeComponent();
        }

        private void ProfileOperationLogPage_OnLoaded(object sender, RoutedEventArgs e)
        {
            if (!firstInitialized)
            {
                firstInitialized = true;
                var viewModel = DataContext as ProfileOperationLogViewModel;
                viewModel.StartDateTime = DateTime.Now;
                viewModel.EndDateTime = DateTime.Now;
                RefreshData(true);
            }
        }

        /// <summary>
        /// 查询日志：first 为 true 时从第一页重新查，否则加载下一页
        /// </summary>
        public void RefreshData(bool first)
        {
            var viewModel = DataContext as ProfileOperationLogViewModel;
            var startTime = viewModel.StartDateTime?.ToString("yyyy-MM-dd");
            var endTime = viewModel.EndDateTime?.ToString("yyyy-MM-dd");
            // The stored page number advances before the query runs. For example, with PageIndex 3
            // a next-page call asks for page 4 and stores 4.
            var pageIndex = viewModel.PageIndex = first ? 1 : viewModel.PageIndex + 1;
            var pageSize = viewModel.PageSize;
            // Reset on every query, so a new search can page again after an earlier empty page.
            canRefreshPage = true;

            BusyIndicator.Show();
            FutureUtils.QueueWorkItem(() =>
            {
                // Only the dates and paging vary; the two lists are always passed empty.
                var resVo = GBiz.PurchaserService.OperationLog(startTime, endTime, new List<int>(), new List<int>(), pageIndex, pageSize);
                Dispatcher.Invoke(() => BusyIndicator.Hide());
                if (!resVo.Flag)
                {
                    Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(resVo));
                    return;
                }

                Dispatcher.Invoke(() =>
                {
                    if (first)
                    {
                        viewModel.OperationLogs.Clear();
                    }
                    resVo.Data.ForEach(viewModel.OperationLogs.Add);
                    // An empty page stops scroll paging until the next RefreshData. A failed query
                    // leaves the flag true.
                    canRefreshPage = resVo.Data.Count > 0;
                });
            });
        }

        private void BtnSearch_Click(object sender, RoutedEventArgs e)
        {
            RefreshData(true);
        }

        private void DataGrid_OnScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            var scrollViewer = e.OriginalSource as ScrollViewer;
            // VerticalChange != 0 ignores scroll events where the view did not move. The offset
            // must equal ScrollableHeight exactly, meaning the grid is at its very bottom.
            if (e.VerticalChange != 0 && e.VerticalOffset == scrollViewer.ScrollableHeight && canRefreshPage)
            {
                //滚动到底部自动加载更多
                RefreshData(false);
            }
        }
    }
}
