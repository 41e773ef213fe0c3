/*
 * Shows one month of attendance per staff member, one column per day. On load the search is set to
 * the current year and month and RefreshData runs. RefreshData queues two background work items:
 * one builds the day-column headers, and the other fetches the month's records from the attendance
 * service and turns them into rows. Both push results to the bound view model through
 * Dispatcher.Invoke. The data item waits on the header item before filling rows, so the columns
 * exist first.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using SeldaTro.Model.Vo;
using SeldaTro.Service;
using SeldaTro.Support;
using Valnetia.SDK.Future;
using Valnetia.Skin.Helper;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;
using Valnetia.ViewModels.MyApp.Attendance;

namespace Valnetia.Pages.MyApp.Attendance
{
    /// <summary>
    /// 考勤月统计
    /// </summary>
    public partial class AttendanceStatisticsMonthPage
    {
        public AttendanceStatisticsMonthPage()
        {
            InitializeComponent();

            // 考勤月统计
            CboYear.ItemsSource = DataConstantService.YearDictionary;
            // The selections in these combo boxes feed SearchYear and SearchMonth on the view
            // model, which RefreshData reads to build the query date.
            CboMonth.ItemsSource = DataConstantService.MonthDictionary;
        }

        /// <summary>
        /// 月统计
        /// </summary>
        private void RioBtnMonth_OnClick(object sender, RoutedEventArgs e)
        {
            // Both radio buttons navigate the shared AttendancePageFrame, so choosing the month
            // view while on it reloads this page.
            UIPage.GoToPage("AttendancePageFrame", this, "/Pages/MyApp/Attendance/AttendanceStatisticsMonthPage.xaml");
        }

        /// <summary>
        /// 年统计
        /// </summary>
        private void RioBtnYear_OnClick(object sender, RoutedEventArgs e)
        {
            UIPage.GoToPage("AttendancePageFrame", this, "/Pages/MyApp/Attendance/AttendanceStatisticsYearPage.xaml");
        }

        /// <summary>
        /// 根据查询关键字刷新数据
        /// </summary>
        private void BtnSearch_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            RefreshData();
        }

        /// <summary>
        /// 首次加载页面时加载数据
        /// </summary>
        private void AttendanceStatisticsMonthPage_OnLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // The `as` cast gives null if DataContext is not this view model type, and the next
            // line would then throw a NullReferenceException.
            AttendanceStatisticsMonthViewModel statisticsMonthViewModel = this.DataContext as AttendanceStatisticsMonthViewModel;
            statisticsMonthViewModel.SearchYear = DateTime.Now.Year;
            statisticsMonthViewModel.SearchMonth = DateTime.Now.Month;
            RefreshData();
        }

        /// <summary>
        /// 根据查询条件和视图显示数量刷新界面表格
        /// </summary>
        public void RefreshData()
        {
            // 视图模型
            AttendanceStatisticsMonthViewModel statisticsMonthViewModel = this.DataContext as AttendanceStatisticsMonthViewModel;
            // 日期时间
            DateTime searchDateTime = new DateTime(statisticsMonthViewModel.SearchYear, statisticsMonthViewModel.SearchMonth, 1);
            // 关键字
            string keyword = statisticsMonthViewModel.Keyword;

            // 日期头绑定
            DateTime startDateTime = searchDateTime;
            // The last day of the month comes from going to the first of the next month and
            // stepping back one day. For example, 2024-02-01 becomes 2024-03-01 and then
            // 2024-02-29.
            DateTime endDateTime = startDateTime.AddMonths(1).AddDays(-1);
            // The handle is kept so the data work item can block on it with GetResult before
            // adding rows.
            var dateHeaderWir = FutureUtils.QueueWorkItem(() =>
            {
                List<AttendStaDateHeaderViewModel> attendStaDateHeaders = new List<AttendStaDateHeaderViewModel>(); // 头日期集合
                // The comparison is inclusive, so the last day gets a header: 29 headers for
                // February 2024 and 31 for January.
                for (var date = startDateTime; date.CompareTo(endDateTime) <= 0; date = date.AddDays(1))
                {
                    var model = new AttendStaDateHeaderViewModel();
                    model.Date = date;
                    model.DateName = Convert.ToString(date.Day);
                    attendStaDateHeaders.Add(model);
                }
                //刷新日期头
                Dispatcher.Invoke(() =>
                {
                    // The headers are built off the UI thread, then the bound collection is
                    // cleared and refilled in a single Invoke on the UI thread.
                    statisticsMonthViewModel.AttendStaDateHeaders.Clear();
                    foreach (var dateHeaderModel in attendStaDateHeaders)
                    {
                        statisticsMonthViewModel.AttendStaDateHeaders.Add(dateHeaderModel);
                    }
                });
            }, WorkItemPriority.Normal);

            //显示繁忙
            BusyIndicator.Show();

            // The busy indicator is shown on the calling thread before this item is queued. It is
            // hidden once the remote call returns, on both the success path and the failure path.
            FutureUtils.QueueWorkItem(() =>
            {
                //远程获取数据
                BizVo<List<StaffAttendStaMonthVo>> bizVo = GBiz.AttendanceRegisterService.GetStaListByMonth(searchDateTime, keyword);

                //停止繁忙显示
                Dispatcher.Invoke(() =>
                {
                    BusyIndicator.Hide();
                });
                //远程获取数据后的前端信息处理
                if (!bizVo.Flag)
                {
                    // On failure the result is passed to UIHelper on the UI thread, and the
                    // existing rows and new headers are left as they are.
                    Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(bizVo));
                    return;
                }
                List<StaffAttendStaMonthVo> staffAttendStaMonthVoList = bizVo.Data;

                //设置列虚表头绑定
                dateHeaderWir.GetResult();

                //刷新月份员工工资登记列表
                Dispatcher.Invoke(() =>
                {
                    //刷新界面
                    statisticsMonthViewModel.AttendMonths.Clear();
                    //更新日登记视图
                    if (staffAttendStaMonthVoList != null && staffAttendStaMonthVoList.Count > 0)
                    {
                        foreach (StaffAttendStaMonthVo vo in staffAttendStaMonthVoList)
                        {
                            AttendStaMonthViewModel attendStaMonthViewModel = new AttendStaMonthViewModel();
                            // The label uses the first of the searched month, for example
                            // "2024年02月".
                            attendStaMonthViewModel.Month = searchDateTime.ToString("yyyy年MM月");
                            attendStaMonthViewModel.StaffId = vo.StaffId;
                            attendStaMonthViewModel.StaffName = vo.StaffName;
                            attendStaMonthViewModel.AllTimeSalary = vo.AllTimeSalary;
                            attendStaMonthViewModel.PartTimeSalary = vo.PartTimeSalary;
                            attendStaMonthViewModel.EarlyTimeSalary = vo.EarlyTimeSalary;
                            // Null counts become 0.
                            attendStaMonthViewModel.AllTimeNumber = vo.AllTimeNumber.GetValueOrDefault();
                            attendStaMonthViewModel.PartTimeNumber = vo.PartTimeNumber.GetValueOrDefault();
                            attendStaMonthViewModel.EarlyTimeNumber = vo.EarlyTimeNumber.GetValueOrDefault();
                            attendStaMonthViewModel.ClearAllDay();
                            foreach (StaffAttendStaDateOfMonthVo dateVo in vo.StaffAttendDateList)
                            {
                                // RegTime gives the registration date, and only its day of the
                                // month (1 to 31) is used as the column key.
                                DateTime dateTime = Convert.ToDateTime(dateVo.RegTime);
                                // A null SalaryType is stored as 0.
                                attendStaMonthViewModel.SetDayValue(dateTime.Day, dateVo.SalaryType.GetValueOrDefault());
                            }
                            statisticsMonthViewModel.AttendMonths.Add(attendStaMonthViewModel);
                        }
                    }

                });
            }, WorkItemPriority.Normal);
        }

        /// <summary>
        /// 页面关闭
        /// </summary>
        private void AttendanceStatisticsMonthPage_OnUnloaded(object sender, RoutedEventArgs e)
        {
            //刷新界面数据后及时释放搜索关键字内存
            ((AttendanceStatisticsMonthViewModel)this.DataContext).Keyword = null;
        }
    }
}
