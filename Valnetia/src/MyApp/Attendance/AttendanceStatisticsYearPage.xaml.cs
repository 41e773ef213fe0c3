/*
 * Shows a yearly attendance summary per staff member. On load the page sets the view model's
 * search year to the current year and queries, and the search button queries again. RefreshData
 * reads the filters on the UI thread, runs the service call in a queued work item, and sends every
 * UI change back through the Dispatcher. The month and year buttons switch the
 * "AttendancePageFrame" frame between the monthly and yearly pages. Unloading clears the keyword.
 */
using System;
using System.Windows;
using SeldaTro.Model.Vo;
using SeldaTro.Service;
using SeldaTro.Support;
using SeldaTro.Utils;
using Valnetia.SDK.Future;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;
using Valnetia.ViewModels.MyApp.Attendance;

namespace Valnetia.Pages.MyApp.Attendance
{
    /// <summary>
    /// AttendanceStatisticsYearPage.xaml 的交互逻辑
    /// </summary>
    public partial class AttendanceStatisticsYearPage
    {
        public AttendanceStatisticsYearPage()
        {
            InitializeComponent();
            this.CboYear.ItemsSource = DataConstantService.YearDictionary;
        }

        private void RioBtnMonth_OnClick(object sender, RoutedEventArgs e)
        {
            UIPage.GoToPage("AttendancePageFrame", this, "/Pages/MyApp/Attendance/AttendanceStatisticsMonthPage.xaml");
        }

        private void RioBtnYear_OnClick(object sender, RoutedEventArgs e)
        {
            UIPage.GoToPage("AttendancePageFrame", this, "/Pages/MyApp/Attendance/AttendanceStatisticsYearPage.xaml");
        }

        private void BtnSearch_Click(object sender, RoutedEventArgs e)
        {
            this.RefreshData();
        }

        private void AttendanceStatisticsYearPage_OnLoaded(object sender, RoutedEventArgs e)
        {
            var vm = this.DataContext as AttendanceStatisticsYearViewModel;
            // Any year picked on an earlier visit is replaced each time the page loads.
            vm.SearchYear = DateTime.Now.Year;
            this.RefreshData();
        }

        public void RefreshData()
        {
            // Keyword and year are copied into locals on the UI thread, so the queued query uses
            // the values at call time even if the filters change while it runs.
            var statisticsYearViewModel = this.DataContext as AttendanceStatisticsYearViewModel;
            var keyword = statisticsYearViewModel.Keyword;
            var searchYear = statisticsYearViewModel.SearchYear;
            BusyIndicator.Show();
            FutureUtils.QueueWorkItem(() =>
            {
                var bizVo = GBiz.AttendanceRegisterService.GetStaListByYear(searchYear, keyword);
                // The busy indicator is hidden before the result is checked, so it goes away on
                // both the failure and the success path.
                this.Dispatcher.Invoke(() =>
                {
                    BusyIndicator.Hide();
                });
                // On failure the error goes to UIHelper and the method returns, so the rows
                // already shown stay as they are.
                if (!bizVo.Flag)
                {
                    this.Dispatcher.Invoke(() =>
                    {
                        UIHelper.HandleRemoteResult(bizVo);
                    });
                    return;
                }

                var attendStaffs = bizVo.Data;
                this.Dispatcher.Invoke(() =>
                {
                    // The list is cleared before it is refilled, so a null or empty result leaves
                    // it empty rather than showing the previous rows.
                    statisticsYearViewModel.AttendYears.Clear();
                    if (attendStaffs != null && attendStaffs.Count > 0)
                    {
                        foreach (var attendanceStaffVo in attendStaffs)
                        {
                            var attendYearViewModel = new AttendStaYearViewModel();
                            // The label is the searched year followed by the 年 suffix.
                            attendYearViewModel.Year = $"{searchYear}年";
                            attendYearViewModel.StaffId = attendanceStaffVo.StaffId;
                            attendYearViewModel.StaffName = attendanceStaffVo.StaffName;
                            attendYearViewModel.AllTimeSalary = attendanceStaffVo.AllTimeSalary;
                            attendYearViewModel.PartTimeSalary = attendanceStaffVo.PartTimeSalary;
                            attendYearViewModel.EarlyTimeSalary = attendanceStaffVo.EarlyTimeSalary;
                            // These counts are nullable on the record, and a missing count shows
                            // as 0. Salaries are copied as they are.
                            attendYearViewModel.AllTimeNumber = attendanceStaffVo.AllTimeNumber.GetValueOrDefault();
                            attendYearViewModel.PartTimeNumber = attendanceStaffVo.PartTimeNumber.GetValueOrDefault();
                            attendYearViewModel.EarlyTimeNumber = attendanceStaffVo.EarlyTimeNumber.GetValueOrDefault();

                            var attendStaffByMonthList = attendanceStaffVo.StaffAttendMonthList;
                            // All month slots are reset first, then only the listed months are
                            // set. For example, a list holding only month 3 with AttendCount 5
                            // calls SetMonthValue(3, 5), and every other month keeps its cleared
                            // value.
                            attendYearViewModel.ClearAllMonth();
                            foreach (var attendStaffByMonthVo in attendStaffByMonthList)
                            {
                                attendYearViewModel.SetMonthValue(attendStaffByMonthVo.Month, attendStaffByMonthVo.AttendCount);
                            }
                            statisticsYearViewModel.AttendYears.Add(attendYearViewModel);
                        }
                    }
                });
            });
        }

        private void AttendanceStatisticsYearPage_OnUnloaded(object sender, RoutedEventArgs e)
        {
            var vm = this.DataContext as AttendanceStatisticsYearViewModel;
            // Clearing the keyword means the next visit's Loaded query is not filtered by an old
            // keyword.
            vm.Keyword = null;
        }
    }
}
