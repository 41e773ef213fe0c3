/*
 * Shows one staff member's attendance register entries in a dialog and loads them page by page
 * from the attendance register service. Loading the dialog calls RefreshData, which resets
 * PageIndex to 1, clears the view model's AttendList and refills it. Scrolling the grid to its
 * bottom calls RefreshPageData, which asks for the next page and appends it. Both loaders fetch on
 * a work item queued through FutureUtils and change the list back on the UI thread through the
 * Dispatcher. The canRefreshPage flag is shared by both loaders and the scroll handler: it stops
 * further page requests once a page comes back empty, and RefreshData turns it back on.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using SeldaTro.Model.Remote.RBO;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using Valnetia.SDK.Future;
using Valnetia.Skin.Helper;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;
using Valnetia.ViewModels.MyApp.Attendance;

namespace Valnetia.Pages.MyApp.Attendance
{
    /// <summary>
    ///     员工考勤登记弹出框
    /// </summary>
    public partial class AttendanceStaffRegisterDialog
    {
        /// <summary>
        ///     获取数据控件ScrollViewer
        /// </summary>
        private ScrollViewer dataGridScrollViewer;

        /// <summary>
        ///     是否能刷新页面：分页时，数据全部加载完毕后，不进行分页刷新
        /// </summary>
        private bool canRefreshPage = true;

        /// <summary>
        /// Page that opened the dialog, kept as object and later tested against AttendanceDeptPage
        /// and AttendanceStaffPage to pick the page passed to UIPage.GoToPage.
        /// </summary>
        private object _attendancePage;

        public AttendanceStaffRegisterDialog(object attendancePage)
        {
            InitializeComponent();
            _attendancePage = attendancePage;
        }

        /// <summary>
        ///     关闭
        /// </summary>
        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            DialogHost.Hide("MainDialogHost");
        }

        /// <summary>
        ///     编辑
        /// </summary>
        private void BtnAttendChange_OnClick(object sender, RoutedEventArgs e)
        {
            // The clicked button sits in a grid row, so its DataContext is that row's
            // AttendViewModel, whose RegTime is passed to the register page as the regTime
            // parameter.
            var attendViewModel = (sender as Button).DataContext as AttendViewModel;
            var pageParamDictionary = new Dictionary<string, string>
            {
                {"regTime", attendViewModel.RegTime} //考勤日期
            };

            // A department page is checked first, and a staff page is tried only when the opener
            // is not a department page. For any other opener no navigation happens, but the dialog
            // is still hidden.
            var deptPage = _attendancePage as AttendanceDeptPage;
            if (deptPage != null)
            {
                UIPage.GoToPage("AttendancePageFrame", deptPage, "/Pages/MyApp/Attendance/AttendanceRegisterPage.xaml", pageParamDictionary);
                DialogHost.Hide("MainDialogHost");
            }
            else
            {
                var staffPage = _attendancePage as AttendanceStaffPage;
                if (staffPage != null)
                {
                    UIPage.GoToPage("AttendancePageFrame", staffPage, "/Pages/MyApp/Attendance/AttendanceRegisterPage.xaml", pageParamDictionary);
                }
            }

            DialogHost.Hide("MainDialogHost");
        }

        /// <summary>
        ///     刷新数据（第1页数据）
        /// </summary>
        public void RefreshData()
        {
            var staffRegisterDialogViewModel = DataContext as AttendanceStaffRegisterDialogViewModel;
            // Re-enables paging in case an earlier scroll had reached the end of the data.
            canRefreshPage = true;
            var staffId = staffRegisterDialogViewModel.StaffId; //考勤登记员工Id
            // Starts again from page 1 so the list is rebuilt from the top; RefreshPageData
            // increments PageIndex from this value.
            var pageIndex = staffRegisterDialogViewModel.PageIndex = 1; //页码
            var pageSize = staffRegisterDialogViewModel.PageSize; //单页数据条数
            BusyIndicator.Show();

            //加载考勤登记列表
            FutureUtils.QueueWorkItem(() =>
            {
                // Runs off the UI thread; the first and third arguments are left null, and the
                // staff Id and paging values are sent.
                var bizVo = GBiz.AttendanceRegisterService.GetRegisterList(null, staffId, null, pageIndex, pageSize);

                //隐藏加载提示
                Dispatcher.Invoke(() => { BusyIndicator.Hide(); });

                // The busy indicator is hidden before the result is checked, so it also goes away
                // on failure. A failed call is handed to UIHelper.HandleRemoteResult on the UI
                // thread, and the list is left unchanged.
                if (!bizVo.Flag)
                {
                    Dispatcher.Invoke(() => { return UIHelper.HandleRemoteResult(bizVo); });
                    return;
                }

                var attendRegisterVoList = bizVo.Data;
                Dispatcher.Invoke(() =>
                {
                    // Clearing happens inside the same dispatcher call as the refill, so an empty
                    // or null result leaves an empty list rather than the old rows.
                    staffRegisterDialogViewModel.AttendList.Clear();
                    if (attendRegisterVoList != null && attendRegisterVoList.Count > 0)
                    {
                        foreach (var attendVo in attendRegisterVoList)
                        {
                            var attendViewModel = new AttendViewModel
                            {
                                RegTime = attendVo.RegTime, //考勤日期
                                StaffId = attendVo.StaffId, //员工Id
                                StaffName = attendVo.StaffName, //员工姓名
                                SalaryType = attendVo.SalaryType, //考勤工资类型
                                UserName = attendVo.UserName //用户名
                            };

                            staffRegisterDialogViewModel.AttendList.Add(attendViewModel);
                        }
                    }

                    // Moves the grid back to the top so the reloaded first page is shown from its
                    // first row.
                    GetDataGridScrollViewer().ScrollToTop();
                });
            });
        }

        /// <summary>
        ///     获取数据控件ScrollViewer
        /// </summary>
        private ScrollViewer GetDataGridScrollViewer()
        {
            // The ScrollViewer is looked up once in DgStaffRegister's visual tree and cached in
            // dataGridScrollViewer for later calls.
            if (dataGridScrollViewer == null)
            {
                dataGridScrollViewer = VisualHelper.GetChild<ScrollViewer>(DgStaffRegister);
            }

            return dataGridScrollViewer;
        }

        /// <summary>
        ///     页面加载完成
        /// </summary>
        private void AttendanceStaffRegisterDialog_OnLoaded(object sender, RoutedEventArgs e)
        {
            RefreshData();
        }

        /// <summary>
        ///     滚动发生变化
        /// </summary>
        private void DataGrid_OnScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            //滚动ScrollViewer
            var scrollViewer = e.OriginalSource as ScrollViewer;
            // Only vertical movement counts. The bottom is reached when the offset equals
            // ScrollableHeight: for example, offset 480 with ScrollableHeight 480 requests the
            // next page while canRefreshPage is still true.
            if (e.VerticalChange != 0) //垂直滚动
            {
                var verticalOffset = e.VerticalOffset;
                var scrollableHeight = scrollViewer.ScrollableHeight;
                if (verticalOffset == scrollableHeight && canRefreshPage)
                {
                    RefreshPageData();
                }
            }
        }

        /// <summary>
        ///     刷新分页数据
        /// </summary>
        private void RefreshPageData()
        {
            var staffRegisterDialogViewModel = DataContext as AttendanceStaffRegisterDialogViewModel;
            var staffId = staffRegisterDialogViewModel.StaffId; //考勤登记员工Id
            // Advances the page before the request, for example from 1 to 2 after the first load.
            // The view model keeps the new index even if the request fails.
            var pageIndex = staffRegisterDialogViewModel.PageIndex += 1; //页码
            var pageSize = staffRegisterDialogViewModel.PageSize; //单页数据条数

            //加载考勤登记列表
            FutureUtils.QueueWorkItem(() =>
            {
                var bizVo = GBiz.AttendanceRegisterService.GetRegisterList(null, staffId, null, pageIndex, pageSize);
                if (!bizVo.Flag)
                {
                    Dispatcher.Invoke(() => { return UIHelper.HandleRemoteResult(bizVo); });
                    return;
                }

                var attendRegisterVoList = bizVo.Data;
                // Rows are appended without clearing, so pages build up in AttendList, and no busy
                // indicator is shown for these loads.
                if (attendRegisterVoList != null && attendRegisterVoList.Count > 0)
                {
                    Dispatcher.Invoke(() =>
                    {
                        foreach (var attendVo in attendRegisterVoList)
                        {
                            var attendViewModel = new AttendViewModel
                            {
                                RegTime = attendVo.RegTime, //考勤日期
                                StaffId = attendVo.StaffId, //员工Id
                                StaffName = attendVo.StaffName, //员工姓名
                                SalaryType = attendVo.SalaryType, //考勤工资类型
                                UserName = attendVo.UserName //用户名
                            };

                            staffRegisterDialogViewModel.AttendList.Add(attendViewModel);
                        }
                    });
                }
                else
                {
                    // An empty or null page marks the end of the data, so later scrolls to the
                    // bottom stop requesting pages until RefreshData sets the flag again.
                    canRefreshPage = false;
                }
            });
        }
    }
}
