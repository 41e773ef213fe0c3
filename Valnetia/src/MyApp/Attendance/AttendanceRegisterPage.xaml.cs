/*
 * Shows the staff list for one attendance date and lets the user register or cancel each person's
 * attendance, one row at a time or as a batch. RefreshData loads page 1 from
 * GBiz.AttendanceRegisterService and replaces the list. RefreshPageData runs when the grid is
 * scrolled to the bottom and appends the next page, until an empty page clears canRefreshPage.
 * Service calls run on FutureUtils work items, and every change to the view model or the UI goes
 * back through Dispatcher.Invoke. The row buttons call RegisterStaff, which reloads page 1 after a
 * successful call.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using SeldaTro.Support;
using SeldaTro.Model.Vo;
using Valnetia.Skin.Helper;
using Valnetia.Skin.Windows.Controls;
using Valnetia.SDK.Future;
using Valnetia.Support;
using Valnetia.ViewModels.MyApp.Attendance;

namespace Valnetia.Pages.MyApp.Attendance
{
    /// <summary>
    /// AttendanceRegisterPage.xaml 的交互逻辑
    /// </summary>
    public partial class AttendanceRegisterPage : Border, IPage
    {
        /// <summary>
        /// Created on the first batch click, given this page, and reused on later clicks.
        /// </summary>
        private AttendanceRegisterBatchDialog attendanceRegisterBatchDialog;
        /// <summary>
        /// Set to true by every RefreshData and to false when an appended page comes back null or
        /// empty, so further scrolling stops requesting pages until the next full reload.
        /// </summary>
        private bool canRefreshPage = true;
        /// <summary>
        /// Holds the ScrollViewer found inside DgRegisterStaff, cached by GetDataGridScrollViewer.
        /// </summary>
        private ScrollViewer dataGridScrollViewer;
        /// <summary>
        /// Running row number given to each new row. RefreshData resets it to 1 and RefreshPageData
        /// carries on from there, so with a page size of 20 the second page is numbered 21 to 40.
        /// </summary>
        private int series = 1;

        public AttendanceRegisterPage()
        {
            InitializeComponent();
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
            // The "regTime" parameter is required; without it an error is shown and the current
            // date and list stay as they were.
            var parameter = e.Parameters;
            var viewModel = DataContext as AttendanceRegisterViewModel;
            if (!parameter.ContainsKey("regTime"))
            {
                Growl.Error("登录时间发生错误");
                return;
            }

            // The parameter value is converted to a DateTime before the full reload reads it as
            // the attendance date.
            viewModel.AttendanceDate = Convert.ToDateTime(parameter["regTime"]);

            RefreshData();
        }
        public void OnNavigatingFrom(NavigatingCancelEventArgs e)
        {
        }

        private void DataGrid_OnScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            var scrollViewer = e.OriginalSource as ScrollViewer;

            // Horizontal scrolling leaves VerticalChange at 0 and never triggers loading.
            if (e.VerticalChange != 0) //垂直滚动
            {
                var verticalOffsetValue = e.VerticalOffset; //获取列表 滚动偏移量（0--ScrollableHeight）
                var marginValue = scrollViewer.ScrollableHeight; //获取列表最大滚动偏移量

                // Exact comparison: with a ScrollableHeight of 800, an offset of 800 loads more
                // rows and an offset of 799.5 does not.
                if (verticalOffsetValue == marginValue) //滚动偏移量为最大值，到达最底
                {
                    if (this.canRefreshPage)
                    {
                        RefreshPageData();
                    }
                }
            }
        }

        private void RefreshPageData()
        {
            // Date, page and keyword are read on the UI thread before the work item is queued, so
            // the background lambda only uses these copies.
            var viewModel = this.DataContext as AttendanceRegisterViewModel;
            var regTime = viewModel.AttendanceDate.ToString("yyyy-MM-dd");
            // Pre-increment: after RefreshData sets PageIndex to 1, the first append asks for page
            // 2.
            var pageIndex = ++viewModel.PageIndex;
            var pageSize = viewModel.PageSize;
            var keyword = viewModel.Keyword;

            FutureUtils.QueueWorkItem(() =>
            {
                var bizVo = GBiz.AttendanceRegisterService.GetRegisterStaffList(regTime, keyword, pageIndex, pageSize);
                // On failure the error is shown and canRefreshPage stays true, but PageIndex has
                // already advanced, so the next scroll to the bottom asks for the following page.
                if (!bizVo.Flag)
                {
                    Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(bizVo));
                    return;
                }
                var attendRegisterStaffVoList = bizVo.Data;
                if (attendRegisterStaffVoList != null && attendRegisterStaffVoList.Count > 0)
                {
                    // Rows are built and added on the UI thread, because the row view models and
                    // the collection belong to the page's UI.
                    Dispatcher.Invoke(() =>
                    {
                        foreach (var attendRegisterStaffVo in attendRegisterStaffVoList)
                        {
                            var viewModelAttendRegisterStaff = new AttendRegisterStaffViewModel
                            {
                                Id = attendRegisterStaffVo.Id,
                                StaffId = attendRegisterStaffVo.StaffId,
                                StaffName = attendRegisterStaffVo.StaffName,
                                DeptId = attendRegisterStaffVo.DeptId,
                                DeptName = attendRegisterStaffVo.DeptName,
                                Phone = attendRegisterStaffVo.Phone,
                                Gender = attendRegisterStaffVo.Gender,
                                Address = attendRegisterStaffVo.Address,
                                SalaryPrice = attendRegisterStaffVo.SalaryPrice,
                                SalaryType = attendRegisterStaffVo.SalaryType,
                                Series = series++
                            };

                            viewModel.RegisterStaffs.Add(viewModelAttendRegisterStaff);
                        }
                    });
                }
                else
                {
                    // A null or empty page marks the end of the data for this date and keyword.
                    this.canRefreshPage = false;
                }

            }, WorkItemPriority.Normal);
        }

        private void BtnSearch_Click(object sender, RoutedEventArgs e)
        {
            this.RefreshData();
        }

        public void RefreshData()
        {
            // Resets paging to page 1 and re-enables scroll loading before the request, so later
            // appends continue from this result.
            var viewModel = this.DataContext as AttendanceRegisterViewModel;
            var regTime = viewModel.AttendanceDate.ToString("yyyy-MM-dd");
            var pageIndex = viewModel.PageIndex = 1;
            var pageSize = viewModel.PageSize;
            var keyword = viewModel.Keyword;

            this.canRefreshPage = true;
            BusyIndicator.Show();
            FutureUtils.QueueWorkItem(() =>
            {
                var bizVo = GBiz.AttendanceRegisterService.GetRegisterStaffList(regTime, keyword, pageIndex, pageSize);
                // The busy indicator is hidden as soon as the call returns, before the result is
                // checked, so it goes away on both success and failure.
                this.Dispatcher.Invoke(() => { BusyIndicator.Hide(); });
                if (!bizVo.Flag)
                {
                    Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(bizVo));
                    return;
                }
                var attendRegisterStaffVoList = bizVo.Data;
                Dispatcher.Invoke(() =>
                {
                    // Clearing the list, unchecking "all" and resetting the row number happen in
                    // the same UI callback as the adds, so old and new rows are never shown
                    // together.
                    viewModel.RegisterStaffs.Clear();
                    viewModel.IsAllChecked = false;
                    series = 1; //设定序
                    // An empty or null result leaves the list empty and skips the scroll.
                    if (attendRegisterStaffVoList != null && attendRegisterStaffVoList.Count > 0)
                    {
                        foreach (var attendRegisterStaffVo in attendRegisterStaffVoList)
                        {
                            var viewModelAttendRegisterStaff = new AttendRegisterStaffViewModel
                            {
                                Id = attendRegisterStaffVo.Id,
                                StaffId = attendRegisterStaffVo.StaffId,
                                StaffName = attendRegisterStaffVo.StaffName,
                                DeptId = attendRegisterStaffVo.DeptId,
                                DeptName = attendRegisterStaffVo.DeptName,
                                Phone = attendRegisterStaffVo.Phone,
                                Gender = attendRegisterStaffVo.Gender,
                                Address = attendRegisterStaffVo.Address,
                                SalaryPrice = attendRegisterStaffVo.SalaryPrice,
                                SalaryType = attendRegisterStaffVo.SalaryType,
                                Series = series++
                            };

                            viewModel.RegisterStaffs.Add(viewModelAttendRegisterStaff);
                        }

                        //滚动到顶部
                        GetDataGridScrollViewer().ScrollToTop();
                    }
                });
            });
        }

        #region 取得DataGrid的滚动条

        private ScrollViewer GetDataGridScrollViewer()
        {
            // The lookup is repeated while the result is still null, for example before the grid's
            // template has created its ScrollViewer.
            if (dataGridScrollViewer == null) //查询DgRegisterStaff里面包含的ScrollViewer （就是滚动条scroll）
            {
                dataGridScrollViewer = VisualHelper.GetChild<ScrollViewer>(DgRegisterStaff);
            }

            return dataGridScrollViewer;
        }

        #endregion

        private void BtnReturn_OnClick(object sender, RoutedEventArgs e)
        {
            // Navigates the "AttendancePageFrame" frame back to the scan page.
            UIPage.GoToPage("AttendancePageFrame", this, "/Pages/MyApp/Attendance/AttendanceRegisterScanPage.xaml");
        }

        private void BtnAllSalary_OnClick(object sender, RoutedEventArgs e)
        {
            // Each row button reads its row's view model from its DataContext and passes that
            // row's StaffId with a type code: 1 full, 3 early, 2 half, -1 cancel.
            var button = sender as Button;
            var viewModelAttendRegisterStaff = button.DataContext as AttendRegisterStaffViewModel;
            this.RegisterStaff(viewModelAttendRegisterStaff.StaffId, 1); //整劳登记
        }

        private void BtnEarlySalary_OnClick(object sender, RoutedEventArgs e)
        {
            var button = sender as Button;
            var viewModelAttendRegisterStaff = button.DataContext as AttendRegisterStaffViewModel;
            this.RegisterStaff(viewModelAttendRegisterStaff.StaffId, 3); //早劳登记
        }

        private void BtnPartSalary_OnClick(object sender, RoutedEventArgs e)
        {
            var button = sender as Button;
            var viewModelAttendRegisterStaff = button.DataContext as AttendRegisterStaffViewModel;
            this.RegisterStaff(viewModelAttendRegisterStaff.StaffId, 2); //半劳登记
        }

        private void BtnCancelSalary_OnClick(object sender, RoutedEventArgs e)
        {
            var button = sender as Button;
            var viewModelAttendRegisterStaff = button.DataContext as AttendRegisterStaffViewModel;
            // The -1 code asks the service to cancel the registration.
            this.RegisterStaff(viewModelAttendRegisterStaff.StaffId, -1); //取消登记
        }

        /// <summary>
        /// 考勤登记
        /// </summary>
        /// <param name="staffId">员工ID</param>
        /// <param name="salaryType">考勤登记类型：-1取消登记，1整劳，2半劳，3早劳</param>
        public void RegisterStaff(string staffId, int salaryType)
        {
            // The date is sent to the service in yyyy-MM-dd form.
            var viewModel = this.DataContext as AttendanceRegisterViewModel;
            var regTime = viewModel.AttendanceDate.ToString("yyyy-MM-dd");
            if (string.IsNullOrWhiteSpace(regTime))
            {
                Growl.Error("登录时间发生错误");
                return;
            }

            BusyIndicator.Show();
            FutureUtils.QueueWorkItem(() =>
            {
                // Runs on a work item, and the busy indicator shown above is hidden when the call
                // returns, whatever the result.
                var bizVo = GBiz.AttendanceRegisterService.RegisterStaff(regTime, staffId, salaryType);

                this.Dispatcher.Invoke(() => { BusyIndicator.Hide(); });
                if (!bizVo.Flag)
                {
                    Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(bizVo));
                    return;
                }

                Dispatcher.Invoke(() =>
                {
                    // Codes 1, 2 and 3 are reported as a registration, and any other code is
                    // reported as a cancellation.
                    if (salaryType == 1 || salaryType == 2 || salaryType == 3)
                    {
                        Growl.Success("登记成功");
                    }
                    else
                    {
                        Growl.Success("取消登记成功");
                    }

                    // Reloads from page 1 so the rows show the state after the change; this also
                    // resets paging and scrolls to the top.
                    this.RefreshData(); //刷新页面状态
                });
            });
        }

        private void BtnChk_OnClick(object sender, RoutedEventArgs e)
        {
            var viewModel = this.DataContext as AttendanceRegisterViewModel;
            // A single row's checkbox changed, so the view model recalculates the "all checked"
            // state.
            viewModel.RefreshAllCheck();
        }

        private void BtnAllChk_OnClick(object sender, RoutedEventArgs e)
        {
            var viewModel = this.DataContext as AttendanceRegisterViewModel;
            var checkBox = sender as CheckBox;
            // Copies the header checkbox to every row loaded so far; an indeterminate (null) state
            // counts as unchecked.
            foreach (var viewModelStaff in viewModel.RegisterStaffs)
            {
                viewModelStaff.IsChecked = checkBox.IsChecked ?? false;
            }
        }

        private void BtnRegisterBatch_OnClick(object sender, RoutedEventArgs e)
        {
            var viewModel = this.DataContext as AttendanceRegisterViewModel;

            // At least one loaded row must be checked before the batch dialog opens.
            if (viewModel.RegisterStaffs.Any(x => x.IsChecked) == false)
            {
                Growl.Error("至少要选择一个员工");
                return;
            }

            if (attendanceRegisterBatchDialog == null)
            {
                attendanceRegisterBatchDialog = new AttendanceRegisterBatchDialog(this);
            }

            DialogHost.Show(attendanceRegisterBatchDialog);
        }

        private void AttendanceRegisterPage_OnUnloaded(object sender, RoutedEventArgs e)
        {
            var viewModel = this.DataContext as AttendanceRegisterViewModel;
            // Clears the search keyword held in the view model when the page unloads.
            viewModel.Keyword = null;
        }

        private void BtnMonthPrev_OnClick(object sender, RoutedEventArgs e)
        {
            var viewModel = this.DataContext as AttendanceRegisterViewModel;
            // Steps the attendance date back one day and reloads from page 1.
            viewModel.AttendanceDate = viewModel.AttendanceDate.AddDays(-1); //上一天
            RefreshData();
        }

        private void BtnMonthNext_OnClick(object sender, RoutedEventArgs e)
        {
            var viewModel = this.DataContext as AttendanceRegisterViewModel;
            // Steps the attendance date forward one day and reloads from page 1.
            viewModel.AttendanceDate = viewModel.AttendanceDate.AddDays(1); //下一天
            RefreshData();
        }
    }
}
