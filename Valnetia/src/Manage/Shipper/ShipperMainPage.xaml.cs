/*
 * Lists shippers in a data grid with keyword search and load-on-scroll paging, and opens the add,
 * edit and delete dialogs. RefreshData and RefreshPageData each fetch one page from ShipperService
 * on a thread-pool task and apply it in a continuation on the UI synchronization context; the
 * first resets to page one and replaces the list, the second advances PageIndex and appends. The
 * canRefreshPage flag links them: an empty appended page stops scroll loading until the next
 * RefreshData turns it back on. Dialogs are created on first use, kept in fields and reused.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using Valnetia.Skin.Helper;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;
using Valnetia.ViewModels;
using Valnetia.ViewModels.Manage.Shipper;

namespace Valnetia.Pages.Manage.Shipper
{
    /// <summary>
    /// ShipperMainPage.xaml 的交互逻辑
    /// </summary>
    public partial class ShipperMainPage : IPage
    {
        private ShipperCheckOneDialog _shipperCheckOneDialog;
        private ShipperDetailDialog shipperDetailDialog;
        private ShipperDeleteDialog shipperDeleteDialog;

        // 数据集Grid的滚动条
        private ScrollViewer dataGridScrollViewer;

        // 允许刷新分页数据
        private bool canRefreshPage = true;

        // 防止搜索过快
        private bool searching = false;

        public ShipperMainPage()
        {
            InitializeComponent();
        }

        private void BtnSearch_Click(object sender, RoutedEventArgs e)
        {
            RefreshData();
        }

        /// <summary>
        /// 刷新数据
        /// </summary>
        public void RefreshData()
        {
            var shipperMainViewModel = DataContext as ShipperMainViewModel;
            var keyword = shipperMainViewModel.Keyword;
            // Setting PageIndex to 1 here is what lets RefreshPageData continue from page two
            // after a search or reload.
            var pageIndex = shipperMainViewModel.PageIndex = 1;
            var pageSize = shipperMainViewModel.PageSize;
            // Re-enables scroll loading that an earlier empty page may have turned off.
            canRefreshPage = true;

            // Keyword, page index and size are copied into locals first, so the background task
            // reads these values rather than the view model.
            var pageTask = System.Threading.Tasks.Task<BizVo<System.Collections.Generic.List<ShipperVo>>>.Run(() =>
            {
                var result = GBiz.ShipperService.GetAllPage(keyword, pageIndex, pageSize);
                return result;
            });

            BusyIndicator.Show(null, null);
            // FromCurrentSynchronizationContext captures the caller's context, so RefreshData must
            // be called on the UI thread for the continuation to update ShipperList and the busy
            // indicator there.
            pageTask
                .ContinueWith(task =>
                {
                    BusyIndicator.Hide();
                    if (task.IsCompleted)
                    {
                        var result = task.Result;
                        if (!result.Flag)
                        {
                            UIHelper.HandleRemoteResult(result);
                            return;
                        }

                        var shipperVos = result.Data;
                        // The old rows are removed only after a successful result, so a failed
                        // reload leaves the previous list on screen.
                        shipperMainViewModel.ShipperList.Clear();
                        foreach (var shipperVo in shipperVos)
                        {
                            var shipperViewModel = new ShipperViewModel
                            {
                                Id = shipperVo.Id,
                                Name = shipperVo.Name,
                                Phone = shipperVo.Phone,
                                RemainVolume = shipperVo.RemainVolume,
                                Description = shipperVo.Description,
                                Status = Convert.ToString(shipperVo.Enabled),
                                AddTime = shipperVo.AddTime
                            };
                            shipperMainViewModel.ShipperList.Add(shipperViewModel);
                        }
                        // Returns the grid to the first row of the freshly loaded page one.
                        GetDataGridScrollViewer().ScrollToTop();
                    }
                }, System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());    // UI线程
        }

        /// <summary>
        /// 查找数据集的ScrollViewer
        /// </summary>
        /// <returns></returns>
        private ScrollViewer GetDataGridScrollViewer()
        {
            // The ScrollViewer is looked up inside DgShipper on the first call and cached for
            // later calls.
            if (dataGridScrollViewer == null)
            {
                dataGridScrollViewer = VisualHelper.GetChild<ScrollViewer>(DgShipper);
            }
            return dataGridScrollViewer;
        }

        private void BtnAddShipper_Click(object sender, RoutedEventArgs e)
        {
            // One ShipperDetailDialog serves both add and edit; PrepareAddShipper or
            // PrepareEditShipper sets it up before each showing.
            if (shipperDetailDialog == null)
                shipperDetailDialog = new ShipperDetailDialog(this);
            shipperDetailDialog.PrepareAddShipper();
            DialogHost.Show(shipperDetailDialog);
        }

        private void BtnEditShipper_Click(object sender, RoutedEventArgs e)
        {
            var button = sender as Button;
            if (shipperDetailDialog == null)
                shipperDetailDialog = new ShipperDetailDialog(this);
            // The clicked button's DataContext is the row's ShipperViewModel, which supplies the
            // Id to edit.
            var shipperViewModel = button.DataContext as ShipperViewModel;
            shipperDetailDialog.PrepareEditShipper(shipperViewModel.Id);
            DialogHost.Show(shipperDetailDialog);
        }

        private void BtnDeleteShipper_Click(object sender, RoutedEventArgs e)
        {
            // Deleting requires the manage:shipper permission; without it the handler goes no
            // further.
            if (!UI.CheckPerms("manage:shipper"))
                return;

            var shipperMainViewModel = DataContext as ShipperMainViewModel;
            // The count is of rows currently loaded in ShipperList, not of all shippers; with
            // exactly one row, ShipperCheckOneDialog is shown instead of the delete dialog.
            if (shipperMainViewModel.ShipperList.Count == 1)
            {
                // 只有一个人员的情况
                if(_shipperCheckOneDialog == null)
                    _shipperCheckOneDialog = new ShipperCheckOneDialog();
                DialogHost.Show(_shipperCheckOneDialog);
                return;
            }

            var button = sender as Button;
            if (shipperDeleteDialog == null)
                shipperDeleteDialog = new ShipperDeleteDialog(this);
            var shipperViewModel = button.DataContext as ShipperViewModel;
            var shipperDeleteViewModel = shipperDeleteDialog.DataContext as ShipperDeleteViewModel;
            // The Id is set only when the dialog's DataContext is a ShipperDeleteViewModel; the
            // dialog reads it back when its delete button is clicked.
            if (shipperDeleteViewModel != null) shipperDeleteViewModel.Id = shipperViewModel.Id;
            DialogHost.Show(shipperDeleteDialog);
        }

        private void ShipperMainPage_OnLoaded(object sender, RoutedEventArgs e)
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
            // Each arrival clears the search keyword and reloads page one, so an earlier filter is
            // not kept.
            var shipperMainViewModel = DataContext as ShipperMainViewModel;
            shipperMainViewModel.Keyword = null;
            RefreshData();
        }

        public void OnNavigatingFrom(NavigatingCancelEventArgs e)
        {
        }

        // 监听数据集Grid的滚动
        private void DataGrid_OnScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            var originScrollViewer = e.OriginalSource as ScrollViewer;

            // 判断是否垂直滚动
            if (e.VerticalChange != 0)
            {
                // 判断是否已经滚动到底部
                var currentVerticalPosition = e.VerticalOffset;
                // Example: with ScrollableHeight 400, a scroll that lands the offset exactly at
                // 400 loads the next page; an offset of 399.5 does not, since the comparison is
                // exact.
                var maxVerticalPosition = originScrollViewer.ScrollableHeight;
                if (currentVerticalPosition == maxVerticalPosition && canRefreshPage)
                {
                    RefreshPageData();
                }
            }
        }

        // 分页数据下拉刷新
        private void RefreshPageData()
        {
            var shipperMainViewModel = DataContext as ShipperMainViewModel;
            var keyword = shipperMainViewModel.Keyword;
            // PageIndex is advanced before the request, so each scroll to the bottom asks for the
            // following page; after RefreshData set it to 1, the first one requests page 2.
            var pageIndex = shipperMainViewModel.PageIndex = shipperMainViewModel.PageIndex + 1;
            var pageSize = shipperMainViewModel.PageSize;

            var pageTask = System.Threading.Tasks.Task<BizVo<System.Collections.Generic.List<ShipperVo>>>.Run(() =>
            {
                var result = GBiz.ShipperService.GetAllPage(keyword, pageIndex, pageSize);
                return result;
            });

            BusyIndicator.Show(null, null);
            pageTask
            .ContinueWith(task =>
            {
                BusyIndicator.Hide();
                if (task.IsCompleted)
                {
                    var result = task.Result;
                    if (!result.Flag)
                    {
                        UIHelper.HandleRemoteResult(result);
                        return;
                    }
                    var shipperVos = result.Data;
                    foreach (var shipperVo in shipperVos)
                    {
                        var shipperViewModel = new ShipperViewModel
                        {
                            Id = shipperVo.Id,
                            Name = shipperVo.Name,
                            Phone = shipperVo.Phone,
                            RemainVolume = shipperVo.RemainVolume,
                            Description = shipperVo.Description,
                            Status = Convert.ToString(shipperVo.Enabled),
                            AddTime = shipperVo.AddTime,
                        };
                        // Rows are appended, keeping earlier pages in the grid.
                        shipperMainViewModel.ShipperList.Add(shipperViewModel);
                    }

                    // 如果加载为空，则禁止再次加载
                    if (shipperVos == null || shipperVos.Count == 0)
                    {
                        // An empty page stops further scroll loading; only RefreshData turns it
                        // back on.
                        canRefreshPage = false;
                    }
                }
            }, System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());    // UI线程
        }
    }
}
