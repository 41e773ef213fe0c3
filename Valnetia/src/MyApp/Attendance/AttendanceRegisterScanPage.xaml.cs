/*
 * Code-behind for a month-calendar attendance page. RefreshData runs two background jobs for the
 * month in the view model's AttendanceDate: one fills each day cell's date and labels, the other
 * fills each cell's registration summary. A ManualResetEvent makes the summary job wait until the
 * day job has written its dates, because summaries are matched to cells by those dates. Month
 * buttons shift the date and refresh. Day buttons, and navigation that carries the command value
 * 20202, open the register page with a regTime parameter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using SeldaTro.Utils;
using Valnetia.SDK.Future;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;
using Valnetia.ViewModels.MyApp.Attendance;

namespace Valnetia.Pages.MyApp.Attendance
{
    /// <summary>
	/// Interaction logic for AttendanceRegisterScanPage.xaml
	/// </summary>
    public partial class AttendanceRegisterScanPage : Border, IPage
    {
        public AttendanceRegisterScanPage()
        {
            InitializeComponent();
        }

        public void OnFragmentNavigation(FragmentNavigationEventArgs e)
        {
        }

        public void OnNavigatedFrom(NavigationEventArgs e)
        {
        }

        /// <summary>
        /// When this page navigates to itself with DIRECT_ATTENDANCE_REGISTER_CMD set to 20202, it
        /// goes straight on to the register page in the AttendancePageFrame. regTime is the string
        /// from DateUtils.ToDayCharYmh, not a date picked on the calendar. Any other value, or a
        /// missing key, leaves the calendar shown.
        /// </summary>
        public void OnSelfNavigated(NavigationEventArgs e)
        {
            Dictionary<string, string> parameters = e.Parameters;

            if(parameters.ContainsKey("DIRECT_ATTENDANCE_REGISTER_CMD") && parameters["DIRECT_ATTENDANCE_REGISTER_CMD"] == "20202"){
                Dictionary<string, string> pageParameters = new Dictionary<string, string>();
                pageParameters.Add("regTime",DateUtils.ToDayCharYmh());
                UIPage.GoToPage("AttendancePageFrame", this, "/Pages/MyApp/Attendance/AttendanceRegisterPage.xaml",pageParameters);
            }
        }

        /// <summary>
        /// Same redirect as OnSelfNavigated, for arrival from another page, so both navigation
        /// paths honour the command.
        /// </summary>
        public void OnNavigatedTo(NavigationEventArgs e)
        {
            Dictionary<string, string> parameters = e.Parameters;

            if (parameters.ContainsKey("DIRECT_ATTENDANCE_REGISTER_CMD") && parameters["DIRECT_ATTENDANCE_REGISTER_CMD"] == "20202")
            {
                Dictionary<string, string> pageParameters = new Dictionary<string, string>();
                pageParameters.Add("regTime", DateUtils.ToDayCharYmh());
                UIPage.GoToPage("AttendancePageFrame", this, "/Pages/MyApp/Attendance/AttendanceRegisterPage.xaml", pageParameters);
            }
        }

        public void OnNavigatingFrom(NavigatingCancelEventArgs e)
        {
            
        }

        /// <summary>
        /// Fills the calendar once the page is loaded, when the DataContext view model can be read.
        /// </summary>
        private void AttendanceRegisterScan_OnLoaded(object sender, RoutedEventArgs e)
        {
            RefreshData();
        }

        /// <summary>
        /// Reloads the calendar for the month in AttendanceDate. The date is read once here, so
        /// both jobs ask for the same month even if AttendanceDate changes while they run. Both
        /// jobs update the view model only through Dispatcher.Invoke, because the view model is
        /// bound to the UI.
        /// </summary>
        public void RefreshData()
        {
            AttendanceRegisterScanViewModel attendanceRegisterScanViewModel = this.DataContext as AttendanceRegisterScanViewModel;
            DateTime attendanceDate = attendanceRegisterScanViewModel.AttendanceDate;
            // Starts unset. The day-list job sets it and the summary job waits on it, so summaries
            // are placed only after every cell has its Date.
            System.Threading.ManualResetEvent dayListReady = new System.Threading.ManualResetEvent(false);

            //月份考勤月视图
            FutureUtils.QueueWorkItem(delegate
            {
                // The finally sets the event on every exit: success, the early return on a failed
                // result, or an exception. Otherwise the summary job could wait forever.
                try
                {
                var attendanceMonthVo = GBiz.AttendanceRegisterService.GetDayListByMonth(attendanceDate);

                // A false Flag hands the result to UIHelper.HandleRemoteResult on the UI thread
                // and leaves the grid unchanged. The event is still set, so the summary job goes
                // on and matches against whatever dates the cells already hold.
                if (!attendanceMonthVo.Flag)
                {
                    Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(attendanceMonthVo));
                    return;
                }

                List<WeekOfMonthAttendanceVo> weekOfMonthVoList = attendanceMonthVo.Data;

                // Dispatcher.Invoke is synchronous, so every cell date is written before the
                // finally sets the event.
                Dispatcher.Invoke(() =>
                                  {
                                      if (weekOfMonthVoList != null && weekOfMonthVoList.Count > 0)
                                      {
                                          // Row i of WeekOfMonths takes entry i of the returned
                                          // list, for six rows.
                                          for (int i = 0; i < 6; i++)
                                          {
                                              AttendWeekOfMonthViewModel attendWeekOfMonthViewModel = attendanceRegisterScanViewModel.WeekOfMonths[i];
                                              WeekOfMonthAttendanceVo weekOfMonthAttendanceVo = weekOfMonthVoList[i];

                                              // A day missing from the service entry is skipped,
                                              // so that cell keeps its values from the previous
                                              // fill.
                                              if (weekOfMonthAttendanceVo.Monday != null)
                                              {
                                                  setDayOfWeekViewModelFromVo(attendWeekOfMonthViewModel.Monday, weekOfMonthAttendanceVo.Monday);
                                              }

                                              if (weekOfMonthAttendanceVo.Tuesday != null)
                                              {
                                                  setDayOfWeekViewModelFromVo(attendWeekOfMonthViewModel.Tuesday, weekOfMonthAttendanceVo.Tuesday);
                                              }

                                              if (weekOfMonthAttendanceVo.Wednesday != null)
                                              {
                                                  setDayOfWeekViewModelFromVo(attendWeekOfMonthViewModel.Wednesday, weekOfMonthAttendanceVo.Wednesday);
                                              }

                                              if (weekOfMonthAttendanceVo.Thursday != null)
                                              {
                                                  setDayOfWeekViewModelFromVo(attendWeekOfMonthViewModel.Thursday, weekOfMonthAttendanceVo.Thursday);
                                              }

                                              if (weekOfMonthAttendanceVo.Friday != null)
                                              {
                                                  setDayOfWeekViewModelFromVo(attendWeekOfMonthViewModel.Friday, weekOfMonthAttendanceVo.Friday);
                                              }

                                              if (weekOfMonthAttendanceVo.Saturday != null)
                                              {
                                                  setDayOfWeekViewModelFromVo(attendWeekOfMonthViewModel.Saturday, weekOfMonthAttendanceVo.Saturday);
                                              }

                                              if (weekOfMonthAttendanceVo.Sunday != null)
                                              {
                                                  setDayOfWeekViewModelFromVo(attendWeekOfMonthViewModel.Sunday, weekOfMonthAttendanceVo.Sunday);
                                              }
                                          }
                                      }
                                  });
                }
                finally
                {
                    dayListReady.Set();
                }
            }, WorkItemPriority.AboveNormal);

            //月份考勤摘要
            FutureUtils.QueueWorkItem(delegate
                                          {
                                              var attendSummaryVo = GBiz.AttendanceRegisterService.GetSummaryByMonth(attendanceDate);

                                              // On failure this job returns without waiting on the
                                              // event. The error is shown and no summary is
                                              // applied, so cells keep their earlier counts and
                                              // lists.
                                              if (!attendSummaryVo.Flag)
                                              {
                                                  Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(attendSummaryVo));
                                                  return;
                                              }

                                              List<AttendScanVo> attendScanVoList = attendSummaryVo.Data;

                                              // Blocks this worker thread, not the UI thread,
                                              // until the day-list job has written the cell dates.
                                              dayListReady.WaitOne();

                                              if (attendScanVoList != null)
                                              {
                                                  Dispatcher.Invoke(() =>
                                                                    {
                                                                        // For each cell, the first summary whose Date equals
                                                                        // the cell's yyyy-MM-dd Date is used. A cell with no
                                                                        // match gets null, which clears it in
                                                                        // setSummaryDayOfWeekViewModel.
                                                                        for (int i = 0; i < 6; i++)
                                                                        {
                                                                            AttendWeekOfMonthViewModel item =
                                                                                attendanceRegisterScanViewModel.WeekOfMonths[i];

                                                                            AttendScanVo mondayAttendScanVo = attendScanVoList.FirstOrDefault(x => x.Date == item.Monday.Date);
                                                                            setSummaryDayOfWeekViewModel(item.Monday, mondayAttendScanVo);

                                                                            AttendScanVo tuesdayAttendScanVo = attendScanVoList.FirstOrDefault(x => x.Date == item.Tuesday.Date);
                                                                            setSummaryDayOfWeekViewModel(item.Tuesday, tuesdayAttendScanVo);

                                                                            AttendScanVo wednesdayAttendScanVo = attendScanVoList.FirstOrDefault(x => x.Date == item.Wednesday.Date);
                                                                            setSummaryDayOfWeekViewModel(item.Wednesday, wednesdayAttendScanVo);

                                                                            AttendScanVo thursdayAttendScanVo = attendScanVoList.FirstOrDefault(x => x.Date == item.Thursday.Date);
                                                                            setSummaryDayOfWeekViewModel(item.Thursday, thursdayAttendScanVo);

                                                                            AttendScanVo fridayAttendScanVo = attendScanVoList.FirstOrDefault(x => x.Date == item.Friday.Date);
                                                                            setSummaryDayOfWeekViewModel(item.Friday, fridayAttendScanVo);

                                                                            AttendScanVo saturdayAttendScanVo = attendScanVoList.FirstOrDefault(x => x.Date == item.Saturday.Date);
                                                                            setSummaryDayOfWeekViewModel(item.Saturday, saturdayAttendScanVo);

                                                                            AttendScanVo sundayAttendScanVo = attendScanVoList.FirstOrDefault(x => x.Date == item.Sunday.Date);
                                                                            setSummaryDayOfWeekViewModel(item.Sunday, sundayAttendScanVo);
                                                                        }
                                                                    });
                                              }
                                          }, WorkItemPriority.AboveNormal);
        }

        /// <summary>
        /// Applies one day's summary to a cell. The count, user name and attend list are reset
        /// first, so a day without a summary shows zero, no name and an empty list, and values from
        /// a previously shown month never remain. Because this runs after
        /// setDayOfWeekViewModelFromVo, the UserName written here replaces the one from the day
        /// list; it is null when no summary matches.
        /// </summary>
        private void setSummaryDayOfWeekViewModel(AttendDayOfWeekViewModel attendDayOfWeekViewModel, AttendScanVo attendScanVo)
        {
            attendDayOfWeekViewModel.RegisterCount = 0;
            attendDayOfWeekViewModel.UserName = null;
            attendDayOfWeekViewModel.Attends.Clear();

            if (attendScanVo != null)
            {
                // A null RegisterCount becomes 0 through GetValueOrDefault.
                attendDayOfWeekViewModel.RegisterCount = attendScanVo.RegisterCount.GetValueOrDefault();
                attendDayOfWeekViewModel.UserName = attendScanVo.UserName;

                List<AttendVo> attendList = attendScanVo.AttendList;

                // A summary with a null AttendList still sets the count and name, and leaves
                // Attends empty.
                if (attendList != null)
                {
                    // Each AttendVo is copied field by field into a new AttendViewModel, so the
                    // bound collection holds view-model objects rather than the service objects.
                    foreach (AttendVo attendVo in attendList)
                    {
                        AttendViewModel attendViewModel = new AttendViewModel();

                        attendViewModel.Id = attendVo.Id;
                        attendViewModel.UserId = attendVo.UserId;
                        attendViewModel.UserName = attendVo.UserName;
                        attendViewModel.DeptId = attendVo.DeptId;
                        attendViewModel.DeptName = attendVo.DeptName;
                        attendViewModel.StaffId = attendVo.StaffId;
                        attendViewModel.StaffName = attendVo.StaffName;
                        attendViewModel.RegTime = attendVo.RegTime;
                        attendViewModel.SalaryPrice = attendVo.SalaryPrice;
                        attendViewModel.SalaryType = attendVo.SalaryType;
                        attendViewModel.CreateTime = attendVo.CreateTime;
                        attendViewModel.LastUpdateTime = attendVo.LastUpdateTime;

                        attendDayOfWeekViewModel.Attends.Add(attendViewModel);
                    }
                }
            }
        }


        /// <summary>
        /// Copies one day's calendar labels and date into a cell, and does nothing if either
        /// argument is null. The Date string written here is the key used later to match summaries
        /// and is passed as regTime to the register page.
        /// </summary>
        private void setDayOfWeekViewModelFromVo(AttendDayOfWeekViewModel attendDayOfWeekViewModel, DayOfWeekAttendanceVo dayOfWeekAttendanceVo)
        {
            if (attendDayOfWeekViewModel != null && dayOfWeekAttendanceVo != null)
            {
                attendDayOfWeekViewModel.DayNewName = dayOfWeekAttendanceVo.DayNewName;
                attendDayOfWeekViewModel.DayLunarName = dayOfWeekAttendanceVo.DayLunarName;
                attendDayOfWeekViewModel.InThisMonth = dayOfWeekAttendanceVo.InThisMonth;    //是否为当前月
                attendDayOfWeekViewModel.UserName = dayOfWeekAttendanceVo.UserName;
                attendDayOfWeekViewModel.Date = dayOfWeekAttendanceVo.DateTime.ToString("yyyy-MM-dd");   //DATE: yyyy-MM-dd
            }
        }

        /// <summary>
        /// The clicked button's Tag carries the day cell's view model. That cell's Date becomes the
        /// registration date.
        /// </summary>
        private void BtnRegister_OnClick(object sender, RoutedEventArgs e)
        {
            AttendDayOfWeekViewModel attendDayOfWeekViewModel = (sender as Button).Tag as AttendDayOfWeekViewModel;
            RedirectRegisterPage(attendDayOfWeekViewModel);
        }

        /// <summary>
        /// Opens the register page in the AttendancePageFrame with regTime set to the cell's
        /// yyyy-MM-dd Date string. A cell not yet filled by setDayOfWeekViewModelFromVo passes
        /// whatever Date it already holds.
        /// </summary>
        public void RedirectRegisterPage(AttendDayOfWeekViewModel attendDayOfWeekViewModel)
        {
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add("regTime", attendDayOfWeekViewModel.Date);

            UIPage.GoToPage("AttendancePageFrame", this, "/Pages/MyApp/Attendance/AttendanceRegisterPage.xaml", parameters);
        }

        /// <summary>
        /// Moves the shown month back by one with DateTime.AddMonths, which clamps the day to the
        /// target month's length, then reloads both the grid and the summaries.
        /// </summary>
        private void BtnMonthPrev_OnClick(object sender, RoutedEventArgs e)
        {
            AttendanceRegisterScanViewModel attendanceRegisterScanViewModel = this.DataContext as AttendanceRegisterScanViewModel;
            attendanceRegisterScanViewModel.AttendanceDate = attendanceRegisterScanViewModel.AttendanceDate.AddMonths(-1);

            RefreshData();
        }

        /// <summary>
        /// Moves the shown month forward by one, then reloads.
        /// </summary>
        private void BtnMonthNext_OnClick(object sender, RoutedEventArgs e)
        {
            AttendanceRegisterScanViewModel attendanceRegisterScanViewModel = this.DataContext as AttendanceRegisterScanViewModel;
            attendanceRegisterScanViewModel.AttendanceDate = attendanceRegisterScanViewModel.AttendanceDate.AddMonths(1);

            RefreshData();
        }

        /// <summary>
        /// The border's DataContext is the day cell's view model, unlike BtnRegister_OnClick, which
        /// reads it from Tag. Both lead to the same redirect.
        /// </summary>
        private void RegisterStaffBorder_OnOnRegStaffClick(object sender, RoutedEventArgs e)
        {
            AttendDayOfWeekViewModel attendDayOfWeekViewModel = (sender as Border).DataContext as AttendDayOfWeekViewModel;
            RedirectRegisterPage(attendDayOfWeekViewModel);
        }
    }
}
