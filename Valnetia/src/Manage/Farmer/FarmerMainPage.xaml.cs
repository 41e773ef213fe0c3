/*
 * Code-behind for a WPF page that lists farmer records in a data grid, loads more rows as the grid
 * is scrolled to the bottom, and opens reusable dialogs to add, edit or delete a farmer. On
 * navigation to the page it clears the keyword, fetches business counts on a background work item,
 * fills BizCounts on the UI thread through the Dispatcher and then calls RefreshData. RefreshData
 * resets to page 1 and replaces the grid's collection, while RefreshPageData increments PageIndex
 * and appends rows. The canRefreshPage flag, shared by both, stops further page loads once a page
 * comes back empty, and RefreshData turns it back on. Both loads run the service call through
 * Task.Run and continue on the captured synchronization context, so the collection is changed on
 * the UI thread.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using SeldaTro.Model.Entity;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using Valnetia.SDK.Future;
using Valnetia.Skin.Helper;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;
using Valnetia.ViewModels;
using Valnetia.ViewModels.Manage.Farmer;
using System.Windows.Controls;
namespace Valnetia.Pages.Manage.Farmer
{
    public partial class FarmerMainPage : Border, IPage
    {
        /// <summary>
        /// Created on first use and then reused for every later click; each dialog receives this
        /// page.
        /// </summary>
        private FarmerDetailDialog farmerDetailDialog;
        private FarmerDeleteDialog farmerDeleteDialog;
        /// <summary>
        /// Cached ScrollViewer from inside the grid's visual tree, looked up once by
        /// GetDataGridScrollViewer.
        /// </summary>
        private ScrollViewer dataGridScrollViewer;
        /// <summary>
        /// True while more pages may exist; it is set to false after an empty page and back to true
        /// on each full refresh.
        /// </summary>
        private bool canRefreshPage = true;
        public FarmerMainPage()
        {
            InitializeComponent();
        }
        private void BtnAddFarmer_Click(object sender, RoutedEventArgs e)
        {
            if (farmerDetailDialog == null)
            {
                farmerDetailDialog = new FarmerDetailDialog(this);
            }
            // Called before every showing so the reused dialog starts in add mode.
            farmerDetailDialog.PrepareAddFarmer();
            DialogHost.Show(farmerDetailDialog);
        }
        private void BtnSearch_Click(object sender, RoutedEventArgs e)
        {
            RefreshData();
        }
        private void BtnEditFarmer_Click(object sender, RoutedEventArgs e)
        {
            var theSender = sender as Button;
            if (farmerDetailDialog == null)
            {
                farmerDetailDialog = new FarmerDetailDialog(this);
            }
            // The button sits in a grid row, so its DataContext is that row's FarmerViewModel;
            // only the Id is passed to the dialog.
            var farmerViewModel = theSender.DataContext as FarmerViewModel;
            farmerDetailDialog.PrepareEditFarmer(farmerViewModel.Id);
            DialogHost.Show(farmerDetailDialog);
        }
        private void BtnDeleteFarmer_Click(object sender, RoutedEventArgs e)
        {
            Button theSender = sender as Button;
            if (farmerDeleteDialog == null)
            {
                farmerDeleteDialog = new FarmerDeleteDialog(this);
            }
            // The delete dialog is bound to the same row view model object that the grid displays.
            farmerDeleteDialog.DataContext = theSender.DataContext;
            DialogHost.Show(farmerDeleteDialog);
        }
        private void FarmerMainPage_OnLoaded(object sender, RoutedEventArgs e)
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
            var farmerMainViewModel = DataContext as FarmerMainViewModel;
            // Clearing the keyword makes each arrival on the page load the unfiltered list.
            farmerMainViewModel.Keyword = null;
            FutureUtils.QueueWorkItem(() => {
                // Runs on a worker thread; everything that touches the view model afterwards goes
                // through Dispatcher.Invoke.
                var dataValueVoList = GBiz.DataConstantService.GetBizCounts();
                // 界面操作
                Dispatcher.Invoke(() =>
                {
                    farmerMainViewModel.BizCounts.Clear();
                    if (dataValueVoList != null && dataValueVoList.Count > 0)
                    {
                        foreach (var dataValueVo in dataValueVoList)
                        {
                            var dataValueViewModel = new DataValueViewModel
                            {
                                DataName = dataValueVo.DataName,
                                DataValue = dataValueVo.DataValue
                            };
                            farmerMainViewModel.BizCounts.Add(dataValueViewModel);
                        }
                        // The first entry's value becomes the selected count; with an empty or
                        // null result BizCountValue keeps its earlier value.
                        farmerMainViewModel.BizCountValue = dataValueVoList[0].DataValue;
                    }
                    // The farmer list is refreshed after the counts are filled, whether or not any
                    // counts came back.
                    RefreshData();
                });
            }, WorkItemPriority.Normal);
        }
        public void OnNavigatingFrom(NavigatingCancelEventArgs e)
        {
        }
        public void RefreshData()
        {
            var farmerMainViewModel = DataContext as FarmerMainViewModel;
            // Re-enables scroll paging that an earlier empty page may have switched off.
            canRefreshPage = true;
            string keyword = farmerMainViewModel.Keyword;
            int startOrderCount = farmerMainViewModel.StartOrderCount;
            int endOrderCount = farmerMainViewModel.EndOrderCount;
            // The chained assignment stores 1 in both the view model and the local, so the next
            // scroll load requests page 2.
            int pageIndex = farmerMainViewModel.PageIndex = 1;
            int pageSize = farmerMainViewModel.PageSize;
            // Filter values are copied into locals first so the background task never reads the
            // view model off the UI thread.
            Task<BizVo<List<FarmerVo>>> punterRecordTask = Task.Run(() => GBiz.FarmerService.GetAllByPage(keyword,
                startOrderCount, endOrderCount, pageIndex, pageSize));
            BusyIndicator.Show();
            // 最后在UI线程显示结果
            punterRecordTask.ContinueWith((task) => { 
                BusyIndicator.Hide();
                if (task.IsCompleted)
                {
                    BizVo<List<FarmerVo>> punterRecordsResp = task.Result;
                    // When Flag is false the response goes to UIHelper and the grid keeps its
                    // current rows.
                    if (!punterRecordsResp.Flag)
                    {
                        UIHelper.HandleRemoteResult(punterRecordsResp);
                        return;
                    }
                    var punterVos = punterRecordsResp.Data;
                    // A full refresh replaces the rows instead of appending them.
                    farmerMainViewModel.FarmerCollection.Clear();
                    foreach (var farmerVo in punterVos)
                    {
                        var farmerModel = new FarmerViewModel
                        {
                            Id = farmerVo.Id,
                            Name = farmerVo.Name,
                            Phone = farmerVo.Phone,
                            ExchangeOrderCount = farmerVo.ExchangeOrderCount,
                            Description = farmerVo.Description,
                            ExchangeOrderVolume = farmerVo.ExchangeOrderVolume,
                            ExchangeLastTime = farmerVo.ExchangeLastTime,
                            ExchangeOrderPrice = farmerVo.ExchangeOrderPrice
                        };
                        farmerMainViewModel.FarmerCollection.Add(farmerModel);
                    }
                    // Returns to the top so the newly loaded first page is in view.
                    GetDataGridScrollViewer().ScrollToTop();
                }
            },TaskScheduler.FromCurrentSynchronizationContext());
        }

        private ScrollViewer GetDataGridScrollViewer()
        {
            if (dataGridScrollViewer == null)
            {
                // Looked up on first use and cached for all later calls.
                dataGridScrollViewer = VisualHelper.GetChild<ScrollViewer>(DgFarmerRecord);
            }
            return dataGridScrollViewer;
        }

        private void DataGrid_OnScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            var theSender = e.OriginalSource as ScrollViewer;
            // Skips events that carry no vertical movement, such as extent or viewport changes
            // alone.
            if (e.VerticalChange != 0)
            {
                double verticalOffset = e.VerticalOffset;
                double scrollableHeight = theSender.ScrollableHeight;
                // Exact equality: with ScrollableHeight 480, an offset of 480 loads another page,
                // while 479.5 does not.
                if (verticalOffset == scrollableHeight)  // 滚动条位置到达末尾
                {
                    // Once a page has come back empty, reaching the bottom again sends no further
                    // requests.
                    if (canRefreshPage)
                    {
                        RefreshPageData();
                    }
                }
            }
        }

        private void RefreshPageData()
        {
            var farmerMainViewModel = DataContext as FarmerMainViewModel;
            string keyword = farmerMainViewModel.Keyword;
            int startOrderCount = farmerMainViewModel.StartOrderCount;
            int endOrderCount = farmerMainViewModel.EndOrderCount;
            // Pre-increment: if PageIndex is 1, page 2 is requested and PageIndex stays at 2 even
            // if the call fails.
            int pageIndex = ++farmerMainViewModel.PageIndex;
            int pageSize = farmerMainViewModel.PageSize;
            Task<BizVo<List<FarmerVo>>> punterRecordTask = Task.Run(() => GBiz.FarmerService.GetAllByPage(keyword,
                startOrderCount, endOrderCount, pageIndex, pageSize));
            BusyIndicator.Show();
            // 最后在UI线程显示结果
            punterRecordTask.ContinueWith((task) => { 
                BusyIndicator.Hide();
                if (task.IsCompleted)
                {
                    BizVo<List<FarmerVo>> punterRecordsResp = task.Result;
                    if (!punterRecordsResp.Flag)
                    {
                        UIHelper.HandleRemoteResult(punterRecordsResp);
                        return;
                    }
                    var farmerVos = punterRecordsResp.Data;
                    // A null page adds nothing and is treated the same as an empty one below.
                    if (farmerVos != null)
                    {
                        foreach (var farmerVo in farmerVos)
                        {
                            var farmerModel = new FarmerViewModel
                            {
                                Id = farmerVo.Id,
                                Name = farmerVo.Name,
                                Phone = farmerVo.Phone,
                                ExchangeOrderCount = farmerVo.ExchangeOrderCount,
                                Description = farmerVo.Description,
                                ExchangeOrderVolume = farmerVo.ExchangeOrderVolume,
                                ExchangeLastTime = farmerVo.ExchangeLastTime,
                                ExchangeOrderPrice = farmerVo.ExchangeOrderPrice
                            };
                            farmerMainViewModel.FarmerCollection.Add(farmerModel);
                        }
                    }
                    // An empty page marks the end, for example page 4 returning 0 rows, so paging
                    // stops until RefreshData resets the flag.
                    if (farmerVos == null || farmerVos.Count == 0)
                    {
                        canRefreshPage = false;
                    }
                }
            },TaskScheduler.FromCurrentSynchronizationContext());
        }

      
    }
}
