/*
 * Shows each staff member's salary sheet for one year and sends sheets for printing, as the month
 * page does for a month. RefreshData copies the year and keyword out of the
 * AttendanceSalaryYearViewModel. It then runs GetSalaryListByYear on a FutureUtils work item and
 * returns to the UI thread through the Dispatcher to hide BusyIndicator and rebuild
 * StaffSalarySheets. Single and batch printing map rows to StaffSalaryPrintVo and call Print in
 * the background, surfacing only failures. Loading resets the year to the current one, and
 * unloading clears the keyword.
 */
#region using

using System.Linq;
using SeldaTro.Model.Vo;
using SeldaTro.Service;
using SeldaTro.Support;
using Valnetia.SDK.Future;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;
using Valnetia.ViewModels.MyApp.Attendance;

#endregion

namespace Valnetia.Pages.MyApp.Attendance
{
    /// <summary>
    /// AttendanceSalaryYearPage.xaml 的交互逻辑
    /// </summary>
    public partial class AttendanceSalaryYearPage
    {
        /// <summary>
        /// Only the year picker is filled, because this page has no month selection.
        /// </summary>
        public AttendanceSalaryYearPage()
        {
            InitializeComponent();
            CboYear.ItemsSource = DataConstantService.YearDictionary;
        }

        /// <summary>
        /// Switches AttendancePageFrame to the month page, while RioBtnYear_OnClick reloads this
        /// page's own XAML.
        /// </summary>
        private void RioBtnMonth_OnClick(object sender, System.Windows.RoutedEventArgs e)
        {
            UIPage.GoToPage("AttendancePageFrame", this, "/Pages/MyApp/Attendance/AttendanceSalaryMonthPage.xaml");
        }

        private void RioBtnYear_OnClick(object sender, System.Windows.RoutedEventArgs e)
        {
            UIPage.GoToPage("AttendancePageFrame", this, "/Pages/MyApp/Attendance/AttendanceSalaryYearPage.xaml");
        }

        /// <summary>
        /// Sets the search to the current year and queries, leaving the keyword as it is.
        /// DataContext must be an AttendanceSalaryYearViewModel, or the as-cast yields null and the
        /// next line throws.
        /// </summary>
        private void AttendanceSalaryMonthPage_OnLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            var viewModel = DataContext as AttendanceSalaryYearViewModel;
            viewModel.SearchYear = System.DateTime.Now.Year;
            RefreshData();
        }

        /// <summary>
        /// Runs on load and from BtnSearch_Click. Year and keyword are captured on the UI thread,
        /// so later edits to the view model do not change a query already queued.
        /// </summary>
        public void RefreshData()
        {
            var viewModel = DataContext as AttendanceSalaryYearViewModel;
            var searchYear = viewModel.SearchYear;
            var keyword = viewModel.Keyword;

            BusyIndicator.Show();
            FutureUtils.QueueWorkItem(() =>
            {
                var vo = GBiz.AttendanceRegisterService.GetSalaryListByYear(searchYear, keyword);
                // The indicator is hidden before the Flag test, so both outcomes close it. A
                // failed result goes to UIHelper and the list is left untouched.
                this.Dispatcher.Invoke(() => { BusyIndicator.Hide(); });
                if (vo.Flag == false)
                {
                    this.Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(vo));
                    return;
                }
                var authority = LocalSession.AuthUser;
                // begin is 1 January of the year. For end, AddDays(1 - begin.Day) is AddDays(0)
                // because Day is 1; adding a year and subtracting a day then gives 31 December of
                // the same year.
                var begin = new System.DateTime(searchYear, 1, 1);
                var end = new System.DateTime(searchYear, 1, 1).AddDays(1 - begin.Day).AddYears(1).AddDays(-1);
                var startTime = begin.ToString("yyyy-MM-dd");
                var endTime = end.ToString("yyyy-MM-dd");
                // The period strings and today's account date are computed once and shared by
                // every row.
                var accountTime = System.DateTime.Now.ToString("yyyy-MM-dd");
                var list = vo.Data;
                this.Dispatcher.Invoke(() =>
                {
                    // Clear and refill run in one dispatcher call, replacing the bound list
                    // instead of appending to the results of an earlier search.
                    viewModel.StaffSalarySheets.Clear();
                    foreach (var lite in list)
                    {
                        var item = new StaffSalarySheetViewModel();
                        item.StaffId = lite.StaffId;
                        item.StaffName = lite.StaffName;
                        item.DeptId = lite.DeptId;
                        item.DeptName = lite.DeptName;
                        item.AllTimeSalary = lite.AllTimeSalary;
                        // Nulls become 0 for the part-time and early salaries, the day counts and
                        // the all-time total. The other amounts stay nullable until printing.
                        item.PartTimeSalary = lite.PartTimeSalary ?? 0;
                        item.EarlyTimeSalary = lite.EarlyTimeSalary ?? 0;
                        item.AllTimeDayCount = lite.AllTimeDayCount ?? 0;
                        item.PartTimeDayCount = lite.PartTimeDayCount ?? 0;
                        item.EarlyTimeDayCount = lite.EarlyTimeDayCount ?? 0;
                        item.AllTimeTotalSalary = lite.AllTimeTotalSalary ?? 0;
                        item.PartTimeTotalSalary = lite.PartTimeTotalSalary;
                        item.EarlyTimeTotalSalary = lite.EarlyTimeTotalSalary;
                        item.ActualSalary = lite.ActualSalary;
                        // Header fields are filled only when a user is logged in. Here WorkerName
                        // comes from the user's Nickname, whereas the month page uses WorkerName.
                        if (authority != null)
                        {
                            item.CompanyName = authority.CompanyName;
                            item.WorkerName = authority.Nickname;
                            item.StartTime = startTime;
                            item.EndTime = endTime;
                            item.AccountTime = accountTime;
                        }
                        viewModel.StaffSalarySheets.Add(item);
                    }
                });
            });
        }

        private void BtnSearch_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            RefreshData();
        }

        /// <summary>
        /// Prints the row behind the clicked button, whose DataContext is a
        /// StaffSalarySheetViewModel. Nullable amounts go out as 0, and only a failed Print result
        /// is reported.
        /// </summary>
        private void BtnPrint_OnClick(object sender, System.Windows.RoutedEventArgs e)
        {
            var item = (sender as System.Windows.Controls.Button).DataContext as StaffSalarySheetViewModel;
            var main = new StaffSalaryPrintVo();
            main.StaffId = item.StaffId;
            main.StaffName = item.StaffName;
            main.DeptId = item.DeptId;
            main.DeptName = item.DeptName;
            main.AllTimeSalary = item.AllTimeSalary ?? 0;
            main.PartTimeSalary = item.PartTimeSalary ?? 0;
            main.EarlyTimeSalary = item.EarlyTimeSalary ?? 0;
            main.AllTimeDayCount = item.AllTimeDayCount;
            main.PartTimeDayCount = item.PartTimeDayCount;
            main.EarlyTimeDayCount = item.EarlyTimeDayCount;
            main.AllTimeTotalSalary = item.AllTimeTotalSalary;
            main.PartTimeTotalSalary = item.PartTimeTotalSalary ?? 0;
            main.EarlyTimeTotalSalary = item.EarlyTimeTotalSalary ?? 0;
            main.ActualSalary = item.ActualSalary ?? 0;
            main.CompanyName = item.CompanyName;
            main.WorkerName = item.WorkerName;
            main.StartTime = item.StartTime;
            main.EndTime = item.EndTime;
            main.AccountTime = item.AccountTime;

            BusyIndicator.Show();
            FutureUtils.QueueWorkItem(() =>
            {
                var vo = GBiz.AttendanceRegisterService.Print(main);
                this.Dispatcher.Invoke(() => { BusyIndicator.Hide(); });
                if (vo.Flag == false)
                {
                    this.Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(vo));
                    return;
                }
            });
        }

        /// <summary>
        /// Copies every loaded row on the UI thread, then prints them one by one in a single
        /// background item. A failure does not stop later rows, and after all calls the first
        /// failed BizVo, if any, is shown. An empty list sends nothing.
        /// </summary>
        private void BtnBatchPrint_OnClick(object sender, System.Windows.RoutedEventArgs e)
        {
            var viewModel = DataContext as AttendanceSalaryYearViewModel;
            var mainList = new System.Collections.Generic.List<StaffSalaryPrintVo>();
            foreach (var data in viewModel.StaffSalarySheets)
            {
                var main = new StaffSalaryPrintVo();
                main.StaffId = data.StaffId;
                main.StaffName = data.StaffName;
                main.DeptId = data.DeptId;
                main.DeptName = data.DeptName;
                main.AllTimeSalary = data.AllTimeSalary ?? 0;
                main.PartTimeSalary = data.PartTimeSalary ?? 0;
                main.EarlyTimeSalary = data.EarlyTimeSalary ?? 0;
                main.AllTimeDayCount = data.AllTimeDayCount;
                main.PartTimeDayCount = data.PartTimeDayCount;
                main.EarlyTimeDayCount = data.EarlyTimeDayCount;
                main.AllTimeTotalSalary = data.AllTimeTotalSalary;
                main.PartTimeTotalSalary = data.PartTimeTotalSalary ?? 0;
                main.EarlyTimeTotalSalary = data.EarlyTimeTotalSalary ?? 0;
                main.ActualSalary = data.ActualSalary ?? 0;
                main.CompanyName = data.CompanyName;
                main.WorkerName = data.WorkerName;
                main.StartTime = data.StartTime;
                main.EndTime = data.EndTime;
                main.AccountTime = data.AccountTime;

                mainList.Add(main);
            }

            BusyIndicator.Show();
            FutureUtils.QueueWorkItem(() =>
            {
                var voList = new System.Collections.Generic.List<BizVo>();
                foreach (var x in mainList)
                {
                    voList.Add(GBiz.AttendanceRegisterService.Print(x));
                }
                this.Dispatcher.Invoke(() => { BusyIndicator.Hide(); });
                var vo = voList.FirstOrDefault(x => x.Flag == false);
                if (vo != null)
                {
                    this.Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(vo));
                    return;
                }
            });
        }

        /// <summary>
        /// Drops the keyword when the page unloads, so a later load searches without it, while
        /// OnLoaded supplies a fresh year.
        /// </summary>
        private void AttendanceSalaryYearPage_OnUnloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            var viewModel = DataContext as AttendanceSalaryYearViewModel;
            viewModel.Keyword = null;
        }
    }
}
