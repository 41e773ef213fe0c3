/*
 * Shows one month of reminders as a six-week calendar grid. The page reads and writes a
 * RemindMainCalendarViewModel taken from its DataContext. RefreshData queues two background work
 * items, one for the day cells of the month and one for the month's reminders. Each of them copies
 * its data into the view model on the UI thread. A third work item then collects both results,
 * hides the busy indicator, and either reports the first failure or sorts the reminders into their
 * day cells. The add, edit, info and delete dialogs are each created on first use and reused after
 * that, with their data reset or replaced before every showing.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using Valnetia.Skin;
using Valnetia.Skin.Windows.Controls;
using Valnetia.SDK.Future;
using Valnetia.Support;
using Valnetia.ViewModels.MyApp.Remind;
using Action = System.Action;

namespace Valnetia.Pages.MyApp.Agenda
{
    /// <summary>
    /// RemindMainCalendarPage.xaml 的交互逻辑
    /// </summary>
    public partial class RemindMainCalendarPage : Border
    {
        private RemainDeleteDialog remainDeleteDialog;    // 日程删除面板
        private RemindAddDialog _remindAddDialog;                  // 添加日程面板
        private RemindEditDialog _remindEditDialog;        // 编辑日程面板
        private RemindInfoDialog remindInfoDialog;        // 日程详情面板
        private RemindMainPage remindMainPage;
        /// <summary>
        /// Set only once the first load has run RefreshData. Until then, the filter handlers store
        /// the new filter values but do not start their own refresh.
        /// </summary>
        private bool rendered;
        private ScrollViewer dataGridScrollViewer;

        /// <summary>
        /// 正在刷新数据标志
        /// </summary>
        private bool canRefreshPage = true;

        public RemindMainCalendarPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Keeps the owning RemindMainPage so that BtnSwitchDataGrid_OnClick can ask it to switch
        /// to the list view.
        /// </summary>
        public RemindMainCalendarPage(RemindMainPage remindMainPage)
        {
            InitializeComponent();
            this.remindMainPage = remindMainPage;
        }

        private void BtnReturn_OnClick(object sender, RoutedEventArgs e)
        {
            UIPage.GoToPage("/Pages/MyApp/MyAppGuidePage.xaml", null);
        }

        /// <summary>
        /// 菜单选项选择事件
        /// </summary>
        private void BtnMenuListBox_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems != null && e.AddedItems.Count > 0)
            {
                var menu = e.AddedItems[0] as ListViewItem;
                // The status filter comes from the Tag of the selected item. The refresh below
                // picks it up as the new SearchStatus.
                var searchStatus = Convert.ToInt32(menu.Tag);
                var remindMainPageViewModel = DataContext as RemindMainCalendarViewModel;
                remindMainPageViewModel.SearchStatus = searchStatus;
                if (rendered)
                {
                    RefreshData();
                }
            }
        }

        private void BtnSwitchDataGrid_OnClick(object sender, RoutedEventArgs e)
        {
            remindMainPage.SwitchListPage();
        }

        /// <summary>
        /// 添加日程按钮点击事件
        /// </summary>
        private void BtnAdd_OnClick(object sender, RoutedEventArgs e)
        {
            if (_remindAddDialog == null)
            {
                // The dialog is built once and kept. Later clicks reuse it after Reset clears its
                // view model.
                _remindAddDialog = new RemindAddDialog(this);
            }
            var remindMainPageViewModel = DataContext as RemindMainCalendarViewModel;
            var remainDetailViewModel = _remindAddDialog.DataContext as RemainDetailViewModel;

            remainDetailViewModel.Reset();

            var now = DateTime.Now;
            // The date comes from the calendar cell the user last chose, in the yyyy-MM-dd form
            // that BtnChooseDate_Click copies from the cell. With no cell chosen, today is used.
            // The hour and minute always come from the current time, whichever date is used.
            if (!string.IsNullOrWhiteSpace(remindMainPageViewModel.ChooseDateTime))
            {
                var chooseDateTime = DateTime.Parse(remindMainPageViewModel.ChooseDateTime);
                remainDetailViewModel.RegDate = chooseDateTime;
            }
            else
            {
                remainDetailViewModel.RegDate = DateTime.Now;
            }
            remainDetailViewModel.RegHour = now.Hour;
            remainDetailViewModel.RegMinute = now.Minute;

            // PrepareAdd runs after the view model is filled and before the dialog is shown.
            _remindAddDialog.PrepareAdd();
            DialogHost.Show(_remindAddDialog);
        }

        private void RemindMainPage_OnLoaded(object sender, RoutedEventArgs e)
        {
            var viewModel = DataContext as RemindMainCalendarViewModel; 
            // Both filters are set to -1 before the first refresh, so the first query uses these
            // values.
            viewModel.SearchRemindLevel = -1;
            viewModel.SearchStatus = -1;
            RefreshData();
            rendered = true;
        }

        /// <summary>
        /// 加载数据
        /// </summary>
        public void RefreshData()
        {
            var remindMainCalendarViewModel = DataContext as RemindMainCalendarViewModel;
            // The month and both filters are copied into locals now. The background work therefore
            // queries the values as they stood when this call was made, even if the view model
            // changes meanwhile.
            var currentMonth = remindMainCalendarViewModel.CalendarCurrentMonth;

            var remindLevel = remindMainCalendarViewModel.SearchRemindLevel;
            var status = remindMainCalendarViewModel.SearchStatus;

            // Paging is reset to the first page on each refresh.
            remindMainCalendarViewModel.PageIndex = 1;
            canRefreshPage = true;


            var dayListWir = FutureUtils.QueueWorkItem(state =>
            {
                // Runs off the UI thread. The view model is changed only inside Dispatcher.Invoke,
                // which blocks until the UI thread has run the delegate. So the cells are updated
                // before this work item returns its result.
                var dayListBizVo = GBiz.RemindService.GetDayListByMonth(currentMonth);
                if (dayListBizVo.Flag)
                {
                    var weekOfMonthVoList = dayListBizVo.Data;
                    Dispatcher.Invoke(new Action(() =>
                    {
                        if (weekOfMonthVoList != null && weekOfMonthVoList.Count > 0)
                        {
                            // The grid is always six rows. A non-empty day list needs at least six
                            // entries, and WeekOfMonths must hold six rows. Day slots that come
                            // back null keep their old contents.
                            for (int i = 0; i < 6; i++)
                            {
                                var remindWeekOfMonthViewModel = remindMainCalendarViewModel.WeekOfMonths[i];
                                var weekOfMonthVo = weekOfMonthVoList[i];
                                if (weekOfMonthVo.Monday != null)
                                {
                                    setDayOfWeekViewModelFromVo(remindWeekOfMonthViewModel.Monday, weekOfMonthVo.Monday);
                                }
                                if (weekOfMonthVo.Tuesday != null)
                                {
                                    setDayOfWeekViewModelFromVo(remindWeekOfMonthViewModel.Tuesday, weekOfMonthVo.Tuesday);
                                }
                                if (weekOfMonthVo.Wednesday != null)
                                {
                                    setDayOfWeekViewModelFromVo(remindWeekOfMonthViewModel.Wednesday, weekOfMonthVo.Wednesday);
                                }
                                if (weekOfMonthVo.Thursday != null)
                                {
                                    setDayOfWeekViewModelFromVo(remindWeekOfMonthViewModel.Thursday, weekOfMonthVo.Thursday);
                                }
                                if (weekOfMonthVo.Friday != null)
                                {
                                    setDayOfWeekViewModelFromVo(remindWeekOfMonthViewModel.Friday, weekOfMonthVo.Friday);
                                }
                                if (weekOfMonthVo.Saturday != null)
                                {
                                    setDayOfWeekViewModelFromVo(remindWeekOfMonthViewModel.Saturday, weekOfMonthVo.Saturday);
                                }
                                if (weekOfMonthVo.Sunday != null)
                                {
                                    setDayOfWeekViewModelFromVo(remindWeekOfMonthViewModel.Sunday, weekOfMonthVo.Sunday);
                                }
                            }
                        }
                    }));
                }
                return dayListBizVo;
            });

            var remindListWir = FutureUtils.QueueWorkItem(state =>
            {
                var yearMonth = currentMonth.ToString("yyyy-MM");
                var remindListBizVo = GBiz.RemindService.GetAllByMonth(yearMonth, remindLevel, status);
                if (remindListBizVo.Flag)
                {
                    var remindVoList = remindListBizVo.Data;
                    Dispatcher.Invoke(new Action(() =>
                    {
                        // Reminds is cleared only when the query succeeds. A failed query leaves
                        // the previous list in place.
                        remindMainCalendarViewModel.Reminds.Clear();
                        if (remindVoList != null && remindVoList.Count > 0)
                        {
                            foreach (var remindVo in remindVoList)
                            {
                                var remindViewModel = new RemainViewModel();

                                remindViewModel.Id = remindVo.Id;
                                remindViewModel.Title = remindVo.Title;
                                remindViewModel.RegTime = remindVo.RegTime;
                                // Null status and null level are both stored as 0.
                                remindViewModel.Status = remindVo.Status ?? 0;
                                remindViewModel.RemindLevel = remindVo.RemindLevel ?? 0;

                                remindMainCalendarViewModel.Reminds.Add(remindViewModel);
                            }
                        }
                    }));
                }
                return remindListBizVo;
            });

            // The busy indicator stays up until the collecting work item below has both results.
            BusyIndicator.Show(null, null);

            FutureUtils.QueueWorkItem(() =>
            {
                var remindListBizVo = remindListWir.GetResult() as BizVo<List<RemindVo>>; ;
                // By this point both earlier work items have returned. Their UI-thread updates to
                // the day cells and to Reminds have therefore already run.
                var dayListBizVo = dayListWir.GetResult() as BizVo<List<WeekOfMonthRemainVo>>; ;

                Dispatcher.Invoke(new Action(() =>
                {
                    BusyIndicator.Hide(null);
                }));

                // Only one error is reported. A failed day-list query takes precedence over a
                // failed reminder query, and on any failure the grid keeps its old reminders.
                if (!dayListBizVo.Flag)
                {
                    Dispatcher.Invoke(new Func<bool>(() => UIHelper.HandleRemoteResult(dayListBizVo)));
                }
                else if (!remindListBizVo.Flag)
                {
                    Dispatcher.Invoke(new Func<bool>(() => UIHelper.HandleRemoteResult(remindListBizVo)));
                }
                else
                {
                    Dispatcher.Invoke(new Action(() =>
                    {
                        // Every cell is emptied first, so a reminder never appears twice across
                        // refreshes. Each reminder is then offered to all 42 cells, and it lands
                        // only in the cell whose date matches.
                        for (int i = 0; i < 6; i++)
                        {
                            RemindWeekOfMonthViewModel remindWeekOfMonthViewModel = remindMainCalendarViewModel.WeekOfMonths[i];
                            setDayOfWeekViewModelRemainsEmpty(remindWeekOfMonthViewModel.Monday);
                            setDayOfWeekViewModelRemainsEmpty(remindWeekOfMonthViewModel.Tuesday);
                            setDayOfWeekViewModelRemainsEmpty(remindWeekOfMonthViewModel.Wednesday);
                            setDayOfWeekViewModelRemainsEmpty(remindWeekOfMonthViewModel.Thursday);
                            setDayOfWeekViewModelRemainsEmpty(remindWeekOfMonthViewModel.Friday);
                            setDayOfWeekViewModelRemainsEmpty(remindWeekOfMonthViewModel.Saturday);
                            setDayOfWeekViewModelRemainsEmpty(remindWeekOfMonthViewModel.Sunday);
                        }
                        foreach (var remindViewModel in remindMainCalendarViewModel.Reminds)
                        {
                            for (int i = 0; i < 6; i++)
                            {
                                RemindWeekOfMonthViewModel remindWeekOfMonthViewModel = remindMainCalendarViewModel.WeekOfMonths[i];
                                setDayOfWeekViewModelFromRegTime(remindWeekOfMonthViewModel.Monday, remindViewModel);
                                setDayOfWeekViewModelFromRegTime(remindWeekOfMonthViewModel.Tuesday, remindViewModel);
                                setDayOfWeekViewModelFromRegTime(remindWeekOfMonthViewModel.Wednesday, remindViewModel);
                                setDayOfWeekViewModelFromRegTime(remindWeekOfMonthViewModel.Thursday, remindViewModel);
                                setDayOfWeekViewModelFromRegTime(remindWeekOfMonthViewModel.Friday, remindViewModel);
                                setDayOfWeekViewModelFromRegTime(remindWeekOfMonthViewModel.Saturday, remindViewModel);
                                setDayOfWeekViewModelFromRegTime(remindWeekOfMonthViewModel.Sunday, remindViewModel);
                            }
                        }
                    }));
                }
            }, WorkItemPriority.Normal);
        }

        /// <summary>
        /// Copies the display names, the in-month flag and the date of one day into a grid cell.
        /// The date is stored as a yyyy-MM-dd string, and setDayOfWeekViewModelFromRegTime compares
        /// against that string.
        /// </summary>
        private void setDayOfWeekViewModelFromVo(RemindDayOfWeekViewModel remindDayOfWeekViewModel, DayOfWeekRemainVo dayOfWeekRemainVo)
        {
            if (remindDayOfWeekViewModel != null && dayOfWeekRemainVo != null)
            {
                remindDayOfWeekViewModel.DayNewName = dayOfWeekRemainVo.DayNewName;
                remindDayOfWeekViewModel.DayLunarName = dayOfWeekRemainVo.DayLunarName;
                remindDayOfWeekViewModel.InThisMonth = dayOfWeekRemainVo.InThisMonth;
                remindDayOfWeekViewModel.Date = dayOfWeekRemainVo.DateTime.ToString("yyyy-MM-dd");
            }
        }

        private void setDayOfWeekViewModelFromRegTime(RemindDayOfWeekViewModel remindDayOfWeekViewModel, RemainViewModel remainViewModel)
        {
            // Caps each cell at five reminders. At a count of 4 one more is added, making 5. Every
            // later call sees 5 > 4 and returns, so further reminders for that day are not shown
            // in the cell.
            if (remindDayOfWeekViewModel.Remains.Count > 4)
            {
                return;
            }
            if (remindDayOfWeekViewModel != null && remainViewModel != null)
            {
                // ":00" is appended to RegTime before parsing. The parsed time is then reduced to
                // yyyy-MM-dd so it can be compared with the cell's Date string.
                var regDateTime = DateTime.Parse(remainViewModel.RegTime + ":00");
                var regDate = regDateTime.ToString("yyyy-MM-dd");
                if (remindDayOfWeekViewModel.Date == regDate)
                {
                    remindDayOfWeekViewModel.Remains.Add(remainViewModel);
                }

                // Renumbers the cell's reminders 1, 2, 3 and so on in list order. This runs on
                // every call that passes the checks, even when nothing was added.
                int serial = 1;
                foreach (RemainViewModel vm in remindDayOfWeekViewModel.Remains)
                {
                    vm.Serial = serial++;
                }
            }
        }

        private void setDayOfWeekViewModelRemainsEmpty(RemindDayOfWeekViewModel remindDayOfWeekViewModel)
        {
            remindDayOfWeekViewModel.Remains.Clear();
        }

        private void RioBtnRank_OnClick(object sender, RoutedEventArgs e)
        {
            // The level filter comes from the Tag of the clicked radio button.
            var remindLevel = Convert.ToInt32((sender as RadioButton).Tag);
            var remindMainPageViewModel = DataContext as RemindMainCalendarViewModel;
            remindMainPageViewModel.SearchRemindLevel = remindLevel;
            if (rendered)
            {
                RefreshData();
            }
        }

        private void BtnCalendarInfo_OnClick(object sender, RoutedEventArgs e)
        {
            var remainViewModel = (sender as Button).DataContext as RemainViewModel;
            // Reminders whose StatusBoolean is true open no detail dialog.
            if (remainViewModel != null && remainViewModel.StatusBoolean)
            {
                return;
            }
            ShowRemindInfoDialog(remainViewModel);
        }

        public void ShowRemindInfoDialog(RemainViewModel remainViewModel)
        {
            if (remindInfoDialog == null)
            {
                remindInfoDialog = new RemindInfoDialog(this);
            }
            var remindInfoViewModel = remindInfoDialog.DataContext as RemindInfoViewModel;
            remindInfoViewModel.RemainViewModel = remainViewModel;
            // The busy indicator is hidden whatever the result. The dialog is shown only after a
            // successful fetch has filled its view model, and a failed fetch shows nothing.
            BusyIndicator.Show(null, null);
            FutureUtils.QueueWorkItem(() =>
            {
                var remindInfoBizVo = GBiz.RemindService.GetDetail(remainViewModel.Id);

                Dispatcher.Invoke(new Action(() =>
                {
                    BusyIndicator.Hide(null);
                }));

                if (remindInfoBizVo.Flag)
                {
                    var remindVo = remindInfoBizVo.Data;
                    Dispatcher.Invoke(new Action(() =>
                    {
                        remindInfoViewModel.Id = remindVo.Id;
                        // Null detail fields get fixed defaults: frequency 1, minutes 3, open flag
                        // 0, and level 1.
                        remindInfoViewModel.RemindFrequency = remindVo.RemindFrequency ?? 1;
                        remindInfoViewModel.RemindMinute = remindVo.RemindMinute ?? 3;
                        remindInfoViewModel.RemindOpen = remindVo.RemindOpen ?? 0;
                        remindInfoViewModel.Content = remindVo.Content;
                        remindInfoViewModel.RemindLevel = remindVo.RemindLevel ?? 1;
                        remindInfoViewModel.RegTime = remindVo.RegTime;
                        remindInfoViewModel.UserName = remindVo.UserName;
                        remindInfoViewModel.AddTime = remindVo.AddTime;

                        DialogHost.Show(remindInfoDialog);
                    }));
                }
            }, WorkItemPriority.Normal);
        }

        private void BtnChooseDate_Click(object sender, RoutedEventArgs e)
        {
            var remindMainPageViewModel = DataContext as RemindMainCalendarViewModel;
            var radioButton = sender as RadioButton;
            if (radioButton != null)
            {
                var remindDayOfWeekViewModel = radioButton.Tag as RemindDayOfWeekViewModel;
                if (remindDayOfWeekViewModel != null)
                {
                    // Stores the chosen cell's yyyy-MM-dd date. BtnAdd_OnClick later parses it as
                    // the default date for a new reminder.
                    remindMainPageViewModel.ChooseDateTime = remindDayOfWeekViewModel.Date;
                }
            }
        }

        private void BtnBack_OnClick(object sender, RoutedEventArgs e)
        {
            var remindMainCalendarViewModel = DataContext as RemindMainCalendarViewModel;
            // Moves the calendar back one month, for example from March to February. It then
            // refreshes at once, without checking the rendered flag.
            remindMainCalendarViewModel.CalendarCurrentMonth = remindMainCalendarViewModel.CalendarCurrentMonth.AddMonths(-1);
            RefreshData();
        }

        private void BtnForward_OnClick(object sender, RoutedEventArgs e)
        {
            var remindMainCalendarViewModel = DataContext as RemindMainCalendarViewModel;
            // Moves the calendar forward one month, where AddMonths carries December over into
            // January of the next year. It then refreshes at once.
            remindMainCalendarViewModel.CalendarCurrentMonth = remindMainCalendarViewModel.CalendarCurrentMonth.AddMonths(1);
            RefreshData();
        }

        /// <summary>
        /// 进入编辑状态
        /// </summary>
        public void Edit(RemainViewModel remainViewModel)
        {
            if (_remindEditDialog == null)
            {
                _remindEditDialog = new RemindEditDialog(this);
            }

            // PrepareEdit gets the selected reminder before the reused dialog is shown.
            _remindEditDialog.PrepareEdit(remainViewModel);

            DialogHost.Show(_remindEditDialog);
        }

        /// <summary>
        /// 删除日程
        /// </summary>
        public void Del(object own, RemainViewModel remainViewModel)
        {
            // The same delete dialog is reused. Its owner and the reminder it acts on are replaced
            // on every call, before it is shown.
            remainDeleteDialog = remainDeleteDialog ?? new RemainDeleteDialog();
            remainDeleteDialog.Own = own;
            remainDeleteDialog.DataContext = remainViewModel;
            DialogHost.Show(remainDeleteDialog);
        }
    }
}
