/*
 * Lists buyers in a data grid that loads one page at a time. A full refresh resets to page 1 and
 * replaces the rows, while reaching the bottom of the grid's scroll area appends the next page.
 * Both loads read their filters from BuyerMainViewModel on the UI thread and call
 * GBiz.BuyerService.GetAllByPage in a Task.Run worker. A continuation scheduled on the captured
 * synchronization context then applies the results. The canRefreshPage flag is shared by both
 * loads: RefreshData sets it and RefreshPageData clears it when a page comes back empty.
 * Navigating to the page clears the keyword, loads biz counts in the background, then runs
 * RefreshData.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using SeldaTro.Model.Entity;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using Valnetia.Skin.Helper;
using Valnetia.Skin.Windows.Controls;
using Valnetia.SDK.Future;
using Valnetia.Support;
using Valnetia.ViewModels;
using Valnetia.ViewModels.Manage.Buyer;

namespace Valnetia.Pages.Manage.Buyer
{
    public partial class BuyerMainPage : IPage
    {
        /// <summary>
        /// Created on the first add or edit click and then reused; each use reconfigures it through
        /// PrepareAddBuyer or PrepareEditBuyer before it is shown.
        /// </summary>
        private BuyerDetailDialog buyerDetailDialog;

        private BuyerDeleteDialog buyerDeleteDialog;

        /// <summary>
        /// Filled once by GetDataGridScrollViewer and cached for later ScrollToTop calls.
        /// </summary>
        private ScrollViewer dataGridScrollViewer;

        /// <summary>
        /// Gates scroll-triggered paging: true after every RefreshData, false once RefreshPageData
        /// receives an empty page.
        /// </summary>
        private bool canRefreshPage = true;

        public BuyerMainPage()
        {
            InitializeComponent();
        }

        private void BtnAddBuyer_Click(object sender, RoutedEventArgs e)
        {
            if (buyerDetailDialog == null)
            {
                buyerDetailDialog = new BuyerDetailDialog(this);
            }

            buyerDetailDialog.PrepareAddBuyer();
            DialogHost.Show(buyerDetailDialog);
        }

        private void BtnSearch_Click(object sender, RoutedEventArgs e)
        {
            RefreshData();
        }

        private void BtnEditBuyer_Click(object sender, RoutedEventArgs e)
        {
            Button button = sender as Button;
            if (buyerDetailDialog == null)
            {
                buyerDetailDialog = new BuyerDetailDialog(this);
            }

            // The clicked button sits in a grid row, so its DataContext is that row's
            // BuyerViewModel; only its Id is handed to the dialog.
            BuyerViewModel buyerViewModel = button.DataContext as BuyerViewModel;
            buyerDetailDialog.PrepareEditBuyer(buyerViewModel.Id);
            DialogHost.Show(buyerDetailDialog);
        }

        private void BtnDeleteBuyer_Click(object sender, RoutedEventArgs e)
        {
            Button button = sender as Button;
            if (buyerDeleteDialog == null)
            {
                buyerDeleteDialog = new BuyerDeleteDialog(this);
            }
            // The delete dialog binds to the row's view model object itself rather than to a
            // copied Id.
            buyerDeleteDialog.DataContext = button.DataContext;
            DialogHost.Show(buyerDeleteDialog);
        }

        private void BuyerMainPage_OnLoaded(object sender, RoutedEventArgs e)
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
            var viewModel = DataContext as BuyerMainViewModel;
            // Clearing the keyword keeps a search typed on an earlier visit out of the refresh
            // below; the order-count range is left as it was.
            viewModel.Keyword = null;
            // GetBizCounts runs off the UI thread, and all view-model changes are marshalled back
            // with Dispatcher.Invoke.
            FutureUtils.QueueWorkItem(() =>
            {
                var dataValueVoList = GBiz.DataConstantService.GetBizCounts();
                Dispatcher.Invoke(() =>
                {
                    viewModel.BizCounts.Clear();
                    if (dataValueVoList != null && dataValueVoList.Count > 0)
                    {
                        foreach (var d in dataValueVoList)
                        {
                            var dataValueViewModel = new DataValueViewModel
                            {
                                DataName = d.DataName,
                                DataValue = d.DataValue
                            };
                            viewModel.BizCounts.Add(dataValueViewModel);

                            // Each pass assigns the first entry's value, so BizCountValue ends as
                            // dataValueVoList[0].DataValue whenever the list is non-empty.
                            viewModel.BizCountValue = dataValueVoList[0].DataValue;
                        }
                    }
                    
                    // Runs after BizCounts is rebuilt, and also when the counts list is null or
                    // empty.
                    RefreshData();
                });
            }, WorkItemPriority.Normal);
        }

        public void OnNavigatingFrom(NavigatingCancelEventArgs e)
        {
        }

        /// <summary>
        /// Looks up the ScrollViewer inside DgBuyerRecord with GetChild on first use and returns
        /// the cached instance afterwards.
        /// </summary>
        private ScrollViewer GetDataGridScrollViewer()
        {
            if (dataGridScrollViewer == null)
            {
                dataGridScrollViewer = DgBuyerRecord.GetChild<ScrollViewer>();
            }

            return dataGridScrollViewer;
        }

        public void RefreshData()
        {
            var viewModel = DataContext as BuyerMainViewModel;

            // Re-enables paging, because a new search may have further pages even if the previous
            // one ran out.
            canRefreshPage = true;
            // Filters are copied into locals on the UI thread so the worker task uses a fixed
            // snapshot instead of reading the view model.
            string keyword = viewModel.Keyword;
            int startOrderCount = viewModel.StartOrderCount;
            int endOrderCount = viewModel.EndOrderCount;
            // Assigns 1 to both PageIndex and the local; RefreshPageData increments from here, so
            // the first scroll load asks for page 2.
            int pageIndex = viewModel.PageIndex = 1;
            int pageSize = viewModel.PageSize;

            var task = Task.Run(() => GBiz.BuyerService.GetAllByPage(keyword, startOrderCount, endOrderCount, pageIndex, pageSize));
            BusyIndicator.Show();
            // The continuation runs on the context captured when RefreshData is called, so hiding
            // the indicator and editing BuyerCollection happen there.
            task.ContinueWith(task1 =>
            {
                BusyIndicator.Hide();
                if (task1.IsCompleted)
                {
                    BizVo<List<BuyerVo>> bizVo = task1.Result;

                    // On a false Flag the result goes to UIHelper.HandleRemoteResult and the
                    // current rows are left untouched.
                    if (!bizVo.Flag)
                    {
                        UIHelper.HandleRemoteResult(bizVo);
                        return;
                    }

                    List<BuyerVo> buyerVos = bizVo.Data;

                    // A full refresh replaces the rows instead of appending.
                    viewModel.BuyerCollection.Clear();

                    foreach (var buyerVo in buyerVos)
                    {
                        var buyerViewModel = new BuyerViewModel
                        {
                            Id = buyerVo.Id,
                            Name = buyerVo.Name,
                            Phone = buyerVo.Phone,
                            ExchangeOrderCount = buyerVo.ExchangeOrderCount,
                            Description = buyerVo.Description,
                            ExchangeOrderVolume = buyerVo.ExchangeOrderVolume,
                            ExchangeLastTime = buyerVo.ExchangeLastTime,
                            ExchangeOrderPrice = buyerVo.ExchangeOrderPrice
                        };
                        viewModel.BuyerCollection.Add(buyerViewModel);
                    }

                    // Returns the view to the first row of the new result set.
                    GetDataGridScrollViewer().ScrollToTop();
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Triggers loading of the next page when the user scrolls to the very bottom of the grid.
        /// </summary>
        private void DataGrid_OnScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            ScrollViewer dataGridScrollViewer = e.OriginalSource as ScrollViewer;

            // Only actual vertical movement counts; extent or viewport changes with no offset
            // change report a VerticalChange of 0.
            if (e.VerticalChange != 0)
            {
                double verticalOffset = e.VerticalOffset;
                double scrollableHeight = dataGridScrollViewer.ScrollableHeight;
                // Exact equality: with ScrollableHeight 480, an offset of 480 loads a page, while
                // 479.5 does not.
                if (verticalOffset == scrollableHeight && canRefreshPage)
                {
                    RefreshPageData();
                }
            }
        }

        /// <summary>
        /// Appends the next page without clearing rows or scrolling, so the user's position is
        /// kept.
        /// </summary>
        private void RefreshPageData()
        {
            var viewModel = DataContext as BuyerMainViewModel;
            string keyword = viewModel.Keyword;
            int startOrderCount = viewModel.StartOrderCount;
            int endOrderCount = viewModel.EndOrderCount;
            // The pre-increment stores the new index before the request; for example, PageIndex 1
            // becomes 2 and page 2 is requested, and the index stays advanced whatever the result.
            int pageIndex = ++viewModel.PageIndex;
            int pageSize = viewModel.PageSize;

            var task = Task.Run(() => GBiz.BuyerService.GetAllByPage(keyword, startOrderCount, endOrderCount, pageIndex, pageSize));
            BusyIndicator.Show();
            task.ContinueWith(task1 =>
            {
                BusyIndicator.Hide();
                if (task1.IsCompleted)
                {
                    BizVo<List<BuyerVo>> bizVo = task1.Result;

                    if (!bizVo.Flag)
                    {
                        UIHelper.HandleRemoteResult(bizVo);
                        return;
                    }

                    List<BuyerVo> buyerVos = bizVo.Data;

                    // Rows are added after the existing ones; BuyerCollection is not cleared here.
                    foreach (var buyerVo in buyerVos)
                    {
                        var buyerViewModel = new BuyerViewModel
                        {
                            Id = buyerVo.Id,
                            Name = buyerVo.Name,
                            Phone = buyerVo.Phone,
                            ExchangeOrderCount = buyerVo.ExchangeOrderCount,
                            Description = buyerVo.Description,
                            ExchangeOrderVolume = buyerVo.ExchangeOrderVolume,
                            ExchangeLastTime = buyerVo.ExchangeLastTime,
                            ExchangeOrderPrice = buyerVo.ExchangeOrderPrice
                        };
                        viewModel.BuyerCollection.Add(buyerViewModel);
                    }

                    // An empty page marks the end of the results and stops scroll loads until the
                    // next RefreshData.
                    if (buyerVos == null || buyerVos.Count == 0)
                    {
                        canRefreshPage = false;
                    }
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }
    }
}
