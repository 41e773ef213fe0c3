/*
 * Shows the current purchaser's login log in a data grid, filtered by device and date range and
 * loaded one page at a time from a remote service. On the first Loaded event the page fills the
 * device choices from data constants, sets the filters to today and device -1, and calls
 * RefreshData. RefreshData starts again at page 1 and replaces the rows. Scrolling to the bottom
 * calls RefreshPageData, which fetches the next page and appends its rows. Service calls run on a
 * worker via FutureUtils.QueueWorkItem, and the results are applied through Dispatcher.Invoke. The
 * shared canRefreshPage flag is set again by RefreshData and cleared by RefreshPageData when a
 * page comes back empty, which stops further loading on scroll.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using SeldaTro.Support;
using Valnetia.SDK.Future;
using Valnetia.Skin.Helper;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;
using Valnetia.ViewModels.Profile;

namespace Valnetia.Pages.Profile
{
    /// <summary>
    /// ProfileLoginLogPage.xaml 的交互逻辑
    /// </summary>
    public partial class ProfileLoginLogPage : Border
    {

        /// <summary>
        /// Cached ScrollViewer from inside DgLoginLog's visual tree, looked up lazily by
        /// GetDataGridScrollViewer.
        /// </summary>
        private ScrollViewer dataGridScrollViewer;
        /// <summary>
        /// Allows scroll-to-bottom paging while true. RefreshData sets it to true, and
        /// RefreshPageData sets it to false after an empty or null page.
        /// </summary>
        private bool canRefreshPage = true;

        private ScrollViewer GetDataGridScrollViewer()
        {
            // The visual tree is searched again on each call until a viewer is found, because a
            // null result is not cached.
            if (dataGridScrollViewer == null)
            {
                dataGridScrollViewer = VisualHelper.GetChild<ScrollViewer>(DgLoginLog);
            }

            return dataGridScrollViewer;
        }




        /// <summary>
        /// WPF can raise Loaded more than once for the same element, so this keeps the one-time
        /// setup and the first query from repeating.
        /// </summary>
        bool firstInitialized = false;

        /// <summary>
        /// 构造函数
        /// </summary>
        public ProfileLoginLogPage()
        {
            InitializeComponent();
        }

        private void ProfileLoginLogPage_OnLoaded(object sender, RoutedEventArgs e)
        {
            if (!firstInitialized)
            {
                firstInitialized = true;

                var viewModel = DataContext as ProfileLoginLogViewModel;

                // The list is cleared first, so it holds only the constants fetched here.
                viewModel.LoginLogDevices.Clear();
                var consVos = GBiz.DataConstantService.GetLoginDevices();
                foreach (var consVo in consVos)
                {
                    var deviceViewModel = new ProfileLoginLogDeviceViewModel();
                    // DataValue becomes the integer device code, and DataName is the label shown
                    // for it.
                    deviceViewModel.Device = Convert.ToInt32(consVo.DataValue);
                    deviceViewModel.DeviceName = consVo.DataName;
                    viewModel.LoginLogDevices.Add(deviceViewModel);
                }

                // -1 is the same device value that BtnReset_OnClick restores.
                viewModel.Device = -1;
                viewModel.StartDateTime = DateTime.Now;
                viewModel.EndDateTime = DateTime.Now;
                // The first query uses start and end both set to today.
                RefreshData();
            }
        }

        /// <summary>
        /// 刷新数据
        /// </summary>
        public void RefreshData()
        {
            var viewModel = DataContext as ProfileLoginLogViewModel;

            var device = viewModel.Device;
            string startTime = null;
            string endTime = null;
            // This chained assignment writes 1 to both viewModel.PageIndex and the local, so a new
            // search always starts from the first page.
            var pageIndex = viewModel.PageIndex = 1;
            var pageSize = viewModel.PageSize;

            // A new query can be paged again, even if an earlier result set was exhausted.
            canRefreshPage = true;

            if (viewModel.StartDateTime != null)
            {
                if (viewModel.StartDateTime != null)
                {
                    // Only the date part is sent. For example, start and end both set to today
                    // give two identical date strings, and the time of day is dropped.
                    startTime = viewModel.StartDateTime.Value.ToString("yyyy-MM-dd");
                }
            }

            if (viewModel.EndDateTime != null)
            {
                if (viewModel.EndDateTime != null)
                {
                    endTime = viewModel.EndDateTime.Value.ToString("yyyy-MM-dd");
                }
            }

            BusyIndicator.Show();

            // The worker uses the locals captured above, not the view model's properties, so later
            // edits to the filters do not change this request.
            FutureUtils.QueueWorkItem(() =>
            {
                var resVo = GBiz.PurchaserService.LoginLog(device, startTime, endTime, pageIndex, pageSize);


                // The busy indicator is hidden before the Flag check, so both the failure path and
                // the success path clear it.
                Dispatcher.Invoke(() => { BusyIndicator.Hide(); });

                if (!resVo.Flag)
                {
                    Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(resVo));
                    return;
                }

                // Collections bound to the grid are changed only on the UI thread, through the
                // Dispatcher.
                Dispatcher.Invoke(() =>
                {
                    var purchaserLoginLogVos = resVo.Data;

                    // Rows are replaced here, while RefreshPageData appends to the existing rows.
                    viewModel.PurchaserLoginLogs.Clear();

                    foreach (var purchaserLoginLogVo in purchaserLoginLogVos)
                    {
                        var purchaserLoginLogViewModel = new Valnetia.ViewModels.Profile.PurchaserLoginLogViewModel();
                        purchaserLoginLogViewModel.Id = purchaserLoginLogVo.Id;
                        purchaserLoginLogViewModel.CityId = purchaserLoginLogVo.CityId;
                        purchaserLoginLogViewModel.CityName = purchaserLoginLogVo.CityName;
                        purchaserLoginLogViewModel.IpAddress = purchaserLoginLogVo.IpAddress;
                        // A null DeviceStatus becomes the default value of its type.
                        purchaserLoginLogViewModel.DeviceStatus = purchaserLoginLogVo.DeviceStatus.GetValueOrDefault();
                        purchaserLoginLogViewModel.DeviceDriver = purchaserLoginLogVo.DeviceDriver;
                        purchaserLoginLogViewModel.AddTime = purchaserLoginLogVo.AddTime;

                        viewModel.PurchaserLoginLogs.Add(purchaserLoginLogViewModel);
                    }

                    // After a new search the grid returns to the first row.
                    GetDataGridScrollViewer().ScrollToTop();
                });
            });

        }


        private void DataGrid_OnScrollChanged(object sender, ScrollChangedEventArgs e)
        {

            var scrollViewer = e.OriginalSource as ScrollViewer;
            // Events with no vertical movement are ignored, for example horizontal scrolling or
            // extent changes.
            if (e.VerticalChange != 0)
            {
                // The bottom is reached when VerticalOffset equals ScrollableHeight. The
                // canRefreshPage check stops requests once the results have run out.
                if (e.VerticalOffset == scrollViewer.ScrollableHeight && canRefreshPage)
                {
                    //滚动到底部自动加载更多
                    RefreshPageData();
                }
            }
        }

        private void RefreshPageData()
        {
            var viewModel = DataContext as ProfileLoginLogViewModel;

            var device = viewModel.Device;
            string startTime = null;
            string endTime = null;
            // The page number moves forward before the request. For example, after page 1 this
            // requests page 2 and stores 2.
            var pageIndex = viewModel.PageIndex = viewModel.PageIndex + 1;
            var pageSize = viewModel.PageSize;

            if (viewModel.StartDateTime != null)
            {
                if (viewModel.StartDateTime != null)
                {
                    startTime = viewModel.StartDateTime.Value.ToString("yyyy-MM-dd");
                }
            }

            if (viewModel.EndDateTime != null)
            {
                if (viewModel.EndDateTime != null)
                {
                    endTime = viewModel.EndDateTime.Value.ToString("yyyy-MM-dd");
                }
            }

            // No busy indicator is shown here, so loading more rows does not block the page.
            FutureUtils.QueueWorkItem(() =>
            {
                var resVo = GBiz.PurchaserService.LoginLog(device, startTime, endTime, pageIndex, pageSize);


                if (!resVo.Flag)
                {
                    Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(resVo));
                    return;
                }

                Dispatcher.Invoke(() =>
                {
                    var purchaserLoginLogVos = resVo.Data;
                    if (purchaserLoginLogVos != null)
                    {
                        foreach (var purchaserLoginLogVo in purchaserLoginLogVos)
                        {
                            var purchaserLoginLogViewModel = new Valnetia.ViewModels.Profile.PurchaserLoginLogViewModel();
                            purchaserLoginLogViewModel.Id = purchaserLoginLogVo.Id;
                            purchaserLoginLogViewModel.CityId = purchaserLoginLogVo.CityId;
                            purchaserLoginLogViewModel.CityName = purchaserLoginLogVo.CityName;
                            purchaserLoginLogViewModel.IpAddress = purchaserLoginLogVo.IpAddress;
                            purchaserLoginLogViewModel.DeviceStatus = purchaserLoginLogVo.DeviceStatus.GetValueOrDefault();
                            purchaserLoginLogViewModel.DeviceDriver = purchaserLoginLogVo.DeviceDriver;
                            purchaserLoginLogViewModel.AddTime = purchaserLoginLogVo.AddTime;

                            viewModel.PurchaserLoginLogs.Add(purchaserLoginLogViewModel);
                        }
                    }

                    // An empty or null page turns off scroll loading until the next RefreshData
                    // call.
                    if (purchaserLoginLogVos == null || purchaserLoginLogVos.Count == 0)
                    {
                        canRefreshPage = false;
                    }
                });
            });
        }



        private void BtnSearch_Click(object sender, RoutedEventArgs e)
        {

            RefreshData();
        }

        private void BtnReset_OnClick(object sender, RoutedEventArgs e)
        {
            // Reset only restores the filter values and does not run a query. The user has to
            // press Search to apply it.
            var viewModel = DataContext as ProfileLoginLogViewModel;

            viewModel.StartDateTime = DateTime.Now;
            viewModel.EndDateTime = DateTime.Now;

            viewModel.Device = -1;
        }

        private void BtnHelp_OnClick(object sender, RoutedEventArgs e)
        {
            BusyIndicator.Show();

            FutureUtils.QueueWorkItem(() =>
            {
                // The fixed key "printerTutorial" selects which document URLs the common service
                // returns.
                var resVo = GBiz.CommonService.GetDocUrlList("printerTutorial");


                Dispatcher.Invoke(() => { BusyIndicator.Hide(); });

                if (!resVo.Flag)
                {
                    Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(resVo));
                    return;
                }

                var urlVos = resVo.Data;

                if (urlVos != null && urlVos.Count > 0)
                {
                    // Only the first returned entry is opened, and an empty or null list does
                    // nothing.
                    var goUrl = urlVos[0].DocUrl;

                    Dispatcher.Invoke(() =>
                    {
                        try
                        {
                            // Any exception from opening the URL is caught and ignored, so a
                            // failure shows no message.
                            System.Diagnostics.Process.Start(goUrl);
                        }
                        catch (Exception)
                        {
                        }
                    });
                }
            });
        }
    }
}
