/*
 * Lists stocks in a data grid using the same paging pattern as the buyer page, but with
 * FutureUtils.QueueWorkItem workers and Dispatcher.Invoke in place of Task continuations.
 * RefreshData resets to page 1 and replaces Stocks, while scrolling to the bottom runs
 * RefreshPageData. That method appends the next page and clears canRefreshPage on an empty page,
 * and only a full refresh sets the flag again. Deleting requires the "manage:stock" permission and
 * is refused when the loaded list holds exactly one stock, in which case StockCheckOneDialog is
 * shown instead.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using Valnetia.Pages.Manage.Shipper;
using Valnetia.Skin.Helper;
using Valnetia.Skin.Windows.Controls;
using Valnetia.SDK.Future;
using Valnetia.Support;
using Valnetia.ViewModels;
using Valnetia.ViewModels.Manage.Shipper;
using Valnetia.ViewModels.Manage.Stock;

namespace Valnetia.Pages.Manage.Stock
{
    public partial class StockMainPage : IPage
    {
        /// <summary>
        /// Shown in place of the delete dialog when only one stock is loaded; created once, without
        /// a page reference.
        /// </summary>
        private StockCheckOneDialog _stockCheckOneDialog;

        private StockDetailDialog stockDetailDialog;

        private StockDeleteDialog stockDeleteDialog;

        private ScrollViewer dataGridScrollViewer;

        /// <summary>
        /// Set by RefreshData and cleared by RefreshPageData on an empty page; while false,
        /// scrolling to the bottom loads nothing.
        /// </summary>
        private bool canRefreshPage = true;

        public StockMainPage()
        {
            InitializeComponent();
        }

        private void StockMainPage_OnLoaded(object sender, RoutedEventArgs e)
        {
        }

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
            var viewModel = DataContext as StockMainViewModel;
            // Clears any earlier search so arriving on the page lists stocks without a keyword
            // filter.
            viewModel.Keyword = null;
            RefreshData();
        }

        public void OnNavigatingFrom(NavigatingCancelEventArgs e)
        {
        }

        private ScrollViewer GetDataGridScrollViewer()
        {
            if (dataGridScrollViewer == null)
            {
                dataGridScrollViewer = DgStock.GetChild<ScrollViewer>();
            }

            return dataGridScrollViewer;
        }

        public void RefreshData()
        {
            var viewModel = DataContext as StockMainViewModel;
            var keyword = viewModel.Keyword;
            // Assigns 1 to both PageIndex and the local, so the next scroll load asks for page 2.
            var pageIndex = viewModel.PageIndex = 1;
            var pageSize = viewModel.PageSize;

            canRefreshPage = true;

            // Shown on the UI thread before the work is queued; hidden through the dispatcher as
            // soon as the service returns, before Flag is checked, so both the success and failure
            // paths hide it.
            BusyIndicator.Show();
            FutureUtils.QueueWorkItem(() =>
            {
                var bizVo = GBiz.StockService.GetAllPage(keyword, pageIndex, pageSize);

                Dispatcher.Invoke(() =>
                {
                    BusyIndicator.Hide();
                });

                // On failure the result is handled on the UI thread and the existing rows stay as
                // they were.
                if (!bizVo.Flag)
                {
                    Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(bizVo));
                    return;
                }

                List<StockVo> stockVoList = bizVo.Data;
                // Clearing, filling and scrolling happen in one dispatcher call, so Stocks is only
                // changed on the UI thread.
                Dispatcher.Invoke(() =>
                {
                    viewModel.Stocks.Clear();

                    // Null or empty data leaves the grid empty after the Clear above.
                    if (stockVoList != null && stockVoList.Count > 0)
                    {
                        foreach (var stockVo in stockVoList)
                        {
                            var stock = new StockViewModel
                            {
                                Id = stockVo.Id,
                                Name = stockVo.Name,
                                CustomerCount = stockVo.CustomerCount,
                                Volume = stockVo.Volume,
                                Description = stockVo.Description,
                                Status = Convert.ToString(stockVo.Enabled),
                                AddTime = stockVo.AddTime
                            };
                            viewModel.Stocks.Add(stock);
                        }
                    }

                    GetDataGridScrollViewer().ScrollToTop();
                });
            }, WorkItemPriority.Normal);
        }

        private void BtnAddStock_Click(object sender, RoutedEventArgs e)
        {
            if (stockDetailDialog == null)
            {
                stockDetailDialog = new StockDetailDialog(this);
            }

            // Reconfigures the shared dialog for a new entry before each show.
            stockDetailDialog.PrepareAddShipper();
            DialogHost.Show(stockDetailDialog);
        }

        private void BtnSearch_Click(object sender, RoutedEventArgs e)
        {
            RefreshData();
        }

        private void BtnEditStock_Click(object sender, RoutedEventArgs e)
        {
            Button button = sender as Button;
            if (stockDetailDialog == null)
            {
                stockDetailDialog = new StockDetailDialog(this);
            }

            var stockViewModel = button.DataContext as StockViewModel;
            // Only the row's Id is passed on to the shared detail dialog.
            stockDetailDialog.PrepareEditShipper(stockViewModel.Id);
            DialogHost.Show(stockDetailDialog);
        }

        private void BtnDeleteStock_Click(object sender, RoutedEventArgs e)
        {
            // Without the "manage:stock" permission the handler stops here and no dialog opens.
            if (!UI.CheckPerms("manage:stock"))
            {
                return;
            }

            var stockMainViewModel = (DataContext as StockMainViewModel);

            // Counts only the rows currently loaded in Stocks, not the total held by the service.
            if (stockMainViewModel.Stocks.Count == 1)
            {
                if (_stockCheckOneDialog == null)
                {
                    _stockCheckOneDialog = new StockCheckOneDialog();
                }
                DialogHost.Show(_stockCheckOneDialog);
                return;
            }

            Button button = sender as Button;
            if (stockDeleteDialog == null)
            {
                stockDeleteDialog = new StockDeleteDialog(this);
            }

            var stockViewModel = button.DataContext as StockViewModel;
            // The Id is copied into the delete dialog's own StockDeleteViewModel; if either cast
            // yields null, the dialog still opens with whatever Id it held before.
            if (stockViewModel != null)
            {
                var stockDeleteViewModel = stockDeleteDialog.DataContext as StockDeleteViewModel;
                if (stockDeleteViewModel != null)
                {
                    stockDeleteViewModel.Id = stockViewModel.Id;
                }
            }
            DialogHost.Show(stockDeleteDialog);
        }

        private void DataGrid_OnScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            ScrollViewer dataGridScrollViewer = e.OriginalSource as ScrollViewer;
            
            if (e.VerticalChange != 0)
            {
                double verticalOffset = e.VerticalOffset;
                double scrollableHeight = dataGridScrollViewer.ScrollableHeight;
                // Exact equality with ScrollableHeight: an offset of 480 against 480 loads a page,
                // while 479.5 does not.
                if (verticalOffset == scrollableHeight && canRefreshPage)
                {
                    RefreshPageData();
                }
            }
        }

        /// <summary>
        /// Appends the next page without showing the busy indicator and without scrolling.
        /// </summary>
        private void RefreshPageData()
        {
            var viewModel = DataContext as StockMainViewModel;
            var keyword = viewModel.Keyword;
            // The pre-increment stores the new index before the request; PageIndex 1 becomes 2 and
            // page 2 is fetched.
            var pageIndex = ++viewModel.PageIndex;
            var pageSize = viewModel.PageSize;

            FutureUtils.QueueWorkItem(() =>
            {
                var bizVo = GBiz.StockService.GetAllPage(keyword, pageIndex, pageSize);

                if (!bizVo.Flag)
                {
                    Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(bizVo));
                    return;
                }

                List<StockVo> stockVoList = bizVo.Data;

                // Rows are added after the existing ones on the UI thread; Stocks is not cleared.
                Dispatcher.Invoke(() =>
                {
                    foreach (var stockVo in stockVoList)
                    {
                        var stock = new StockViewModel
                        {
                            Id = stockVo.Id,
                            Name = stockVo.Name,
                            CustomerCount = stockVo.CustomerCount,
                            Volume = stockVo.Volume,
                            Description = stockVo.Description,
                            Status = Convert.ToString(stockVo.Enabled),
                            AddTime = stockVo.AddTime
                        };
                        viewModel.Stocks.Add(stock);
                    }
                });

                // Runs on the worker thread after the dispatcher call returns; an empty page stops
                // further scroll loads until RefreshData.
                if (stockVoList == null || stockVoList.Count == 0)
                {
                    canRefreshPage = false;
                }
            }, WorkItemPriority.Normal);
        }
    }
}
