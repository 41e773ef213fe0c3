/*
 * Shows one month of reminders in a paged grid, filtered by level and status, and opens the add,
 * edit, delete, detail and mark-done dialogs for them. RefreshData starts again at page 1 and
 * replaces the collection. Scrolling to the bottom of the grid calls RefreshPageData, which
 * fetches the next page and appends it, until an empty page clears canRefreshPage. Each remote
 * call runs on a worker through FutureUtils.QueueWorkItem with the busy indicator shown, then
 * returns to the UI thread through Dispatcher.Invoke to hide the indicator and update the view
 * model. Dialogs are created on first use and reused, and the rendered flag keeps filter handlers
 * from fetching before Loaded has done the first load.
 */
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using Valnetia.SDK.Future;
using Valnetia.Skin.Helper;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;
using Valnetia.ViewModels.MyApp.Remind;
using NLog;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Valnetia.Pages.MyApp.Agenda
{
    /// <summary>
    /// 日程提醒列表
    /// </summary>
    public partial class RemindMainListPage : Border
    {
        /// <summary>
        /// Owner page, used to switch the host over to the calendar view.
        /// </summary>
        private RemindMainPage remindMainPage;
        /// <summary>
        /// Set false when a next-page request returns no rows, which stops further scroll-triggered
        /// loads; RefreshData sets it back to true.
        /// </summary>
        private bool canRefreshPage = true;
        /// <summary>
        /// Cached ScrollViewer from inside DgReminds, looked up on first use by
        /// GetDataGridScrollViewer.
        /// </summary>
        private ScrollViewer dataGridScrollViewer;
       
        public RemindMainListPage(RemindMainPage remindMainPage)
        {
            InitializeComponent();
            this.remindMainPage = remindMainPage;
        }

        #region  页面事件

        private void BtnReturn_OnClick(object sender, RoutedEventArgs e)
        {
            UIPage.GoToPage("/Pages/MyApp/MyAppGuidePage.xaml", null);
        }

        private void BtnMenuListBox_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems != null && e.AddedItems.Count > 0)
            {
                // The selected ListViewItem's Tag is converted to the status filter value.
                int status = Convert.ToInt32((e.AddedItems[0] as ListViewItem).Tag);
                (this.DataContext as RemindMainListViewModel).SearchStatus = status;

                // Before Loaded has run, a selection only stores the filter; the Loaded handler
                // does the first fetch.
                if (rendered) RefreshData();
            }
        }

        private void BtnSwitchCalendar_OnClick(object sender, RoutedEventArgs e)
        {
            remindMainPage.SwitchCalendarPage();
        }

        /// <summary>
        /// 删除完成事项
        /// </summary>
        private void BtnDel_Click(object sender, RoutedEventArgs e)
        {
            var button = sender as Button;
            Del(this, button.DataContext as RemainViewModel);
        }

        /// <summary>
        /// Created once and reused; each Del call only replaces Own and DataContext.
        /// </summary>
        private RemainDeleteDialog remainDeleteDialog;

        /// <summary>
        /// The dialog receives own as its Own and the item as its DataContext before it is shown.
        /// </summary>
        public void Del(object own, RemainViewModel remainViewModel)
        {
            if (remainDeleteDialog == null)
            {
                remainDeleteDialog = new RemainDeleteDialog();
            }
            remainDeleteDialog.Own = own;
            remainDeleteDialog.DataContext = remainViewModel;
            DialogHost.Show(remainDeleteDialog);
        }

        private void BtnEdit_Click(object sender, RoutedEventArgs e)
        {
            var button = sender as Button;
            var remainViewModel = button.DataContext as RemainViewModel;
            Edit(remainViewModel);
        }

        /// <summary>
        /// Reused across edits; PrepareEdit loads the chosen item into it each time.
        /// </summary>
        private RemindEditDialog _remindEditDialog;

        public void Edit(RemainViewModel remainViewModel)
        {
            if (_remindEditDialog == null)
            {
                _remindEditDialog = new RemindEditDialog(this);
            }
            _remindEditDialog.PrepareEdit(remainViewModel);
            DialogHost.Show(_remindEditDialog);
        }

        /// <summary>
        /// 设置事项为已完成
        /// </summary>
        private void BtnDone_Click(object sender, RoutedEventArgs e)
        {
            var remainViewModel = (sender as Button).DataContext as RemainViewModel;
            // The service call runs on a worker thread, and the indicator is hidden before the
            // result is checked, so it closes on failure as well as on success.
            BusyIndicator.Show();
            FutureUtils.QueueWorkItem(() =>
            {
                var bizVo = GBiz.RemindService.Done(remainViewModel.Id);
                this.Dispatcher.Invoke(() =>
                {
                    BusyIndicator.Hide();
                });
                // On failure the result goes to UIHelper.HandleRemoteResult on the UI thread, and
                // the list is not reloaded.
                if (!bizVo.Flag)
                {
                    this.Dispatcher.Invoke(() =>
                    {
                        return UIHelper.HandleRemoteResult(bizVo);
                    });
                    return;
                }

                this.Dispatcher.Invoke(() =>
                {
                    // On success the list is reloaded from page 1 so the changed status shows.
                    Growl.Success("设置成功");
                    RefreshData();
                });
            }, WorkItemPriority.POST);
        }

        private RemindAddDialog _remindAddDialog;

        /// <summary>
        /// 添加事项
        /// </summary>
        private void BtnAdd_OnClick(object sender, RoutedEventArgs e)
        {
            if (_remindAddDialog == null)
            {
                _remindAddDialog = new RemindAddDialog(this);
            }
            // The dialog's view model is reused, so Reset clears the previous entry before the
            // current time is filled in; at 14:05, for example, the form starts with today's date,
            // hour 14 and minute 5.
            var remindDetailViewModel = _remindAddDialog.DataContext as RemainDetailViewModel;
            remindDetailViewModel.Reset();
            var currentTime = DateTime.Now;
            remindDetailViewModel.RegDate = currentTime;
            remindDetailViewModel.RegHour = currentTime.Hour;
            remindDetailViewModel.RegMinute = currentTime.Minute;
            _remindAddDialog.PrepareAdd();
            DialogHost.Show(_remindAddDialog);
        }

        private RemindInfoDialog remindInfoDialog;

        private void BtnInfo_OnClick(object sender, RoutedEventArgs e)
        {
            var remainViewModel = (sender as Button).DataContext as RemainViewModel;
            ShowRemindInfoDialog(remainViewModel);
        }

        /// <summary>
        /// Public so RemindMainPage can open details from a navigation parameter; only the Id of
        /// remainViewModel is read here, because the details come from GetDetail.
        /// </summary>
        public void ShowRemindInfoDialog(RemainViewModel remainViewModel)
        {
            if (remindInfoDialog == null)
            {
                remindInfoDialog = new RemindInfoDialog(this);
            }
            var remindInfoViewModel = remindInfoDialog.DataContext as RemindInfoViewModel;
            remindInfoViewModel.RemainViewModel = remainViewModel;
            BusyIndicator.Show();
            FutureUtils.QueueWorkItem(() =>
            {
                var bizVo = GBiz.RemindService.GetDetail(remainViewModel.Id);
                this.Dispatcher.Invoke(() =>
                {
                    BusyIndicator.Hide();
                });
                // When Flag is false nothing is shown and the dialog stays closed; unlike the
                // other calls in this class, the result is not passed to HandleRemoteResult.
                if (bizVo.Flag)
                {
                    var remindVo = bizVo.Data;
                    this.Dispatcher.Invoke(() =>
                    {
                        remindInfoViewModel.Id = remindVo.Id;
                        // Null fields from the server fall back to defaults: frequency 1, minute
                        // 3, level 1, and RemindOpen false.
                        remindInfoViewModel.RemindFrequency = remindVo.RemindFrequency ?? 1;
                        remindInfoViewModel.RemindMinute = remindVo.RemindMinute ?? 3;
                        remindInfoViewModel.RemindOpen = remindVo.RemindOpen.GetValueOrDefault();
                        remindInfoViewModel.Content = remindVo.Content;
                        remindInfoViewModel.RemindLevel = remindVo.RemindLevel ?? 1;
                        remindInfoViewModel.RegTime = remindVo.RegTime;
                        remindInfoViewModel.UserName = remindVo.UserName;
                        remindInfoViewModel.AddTime = remindVo.AddTime;
                        DialogHost.Show(remindInfoDialog);
                    });
                }
            }, WorkItemPriority.POST);
        }
        #endregion

        /// <summary>
        /// Set true only after the first RefreshData in the Loaded handler; the filter handlers
        /// fetch only once it is true.
        /// </summary>
        private bool rendered = false;

        /// <summary>
        /// 页面加载
        /// </summary>
        private void RemindMainListPage_OnLoaded(object sender, RoutedEventArgs e)
        {
            var dataContext = this.DataContext as RemindMainListViewModel;
            // Both filters are reset to -1 on every load, and that value is passed unchanged to
            // GetAllByPage.
            dataContext.SearchRemindLevel = -1;
            dataContext.SearchStatus = -1;
            RefreshData();
            this.rendered = true;
        }

        /// <summary>
        /// 刷新列表
        /// </summary>
        public void RefreshData()
        {
            var remindMainListViewModel = this.DataContext as RemindMainListViewModel;
            // The month is sent as a four-digit year and a two-digit month joined by a dash.
            var month = remindMainListViewModel.CalendarCurrentMonth.ToString("yyyy-MM");
            var remindLevel = remindMainListViewModel.SearchRemindLevel;
            var status = remindMainListViewModel.SearchStatus;
            // Resets the view model's page index to 1 and uses that value for this request, so a
            // filter or month change starts paging over.
            var pageIndex = remindMainListViewModel.PageIndex = 1;
            var pageSize = remindMainListViewModel.PageSize;
            // Lets scroll paging resume after an earlier empty page has stopped it.
            this.canRefreshPage = true;
            BusyIndicator.Show();
            FutureUtils.QueueWorkItem(() =>
            {
                // All arguments were read on the UI thread before queueing, so the worker does not
                // touch the view model.
                var bizVo = GBiz.RemindService.GetAllByPage(month, remindLevel, status, pageIndex, pageSize);
                this.Dispatcher.Invoke(() =>
                {
                    BusyIndicator.Hide();
                });
                if (!bizVo.Flag)
                {
                    this.Dispatcher.Invoke(() =>
                    {
                        return UIHelper.HandleRemoteResult(bizVo);
                    });
                    return;
                }
                List<RemindVo> remindVoList = bizVo.Data;
                this.Dispatcher.Invoke(delegate
                {
                    // Cleared even when the result is empty or null, so an empty month shows an
                    // empty grid.
                    remindMainListViewModel.Reminds.Clear();
                    if (remindVoList != null && remindVoList.Count > 0)
                    {
                        foreach (var remindVo in remindVoList)
                        {
                            var remainViewModel = new RemainViewModel();
                            remainViewModel.Id = remindVo.Id;
                            remainViewModel.Title = remindVo.Title;
                            remainViewModel.RegTime = remindVo.RegTime;
                            remainViewModel.Status = remindVo.Status.GetValueOrDefault();
                            remainViewModel.RemindLevel = remindVo.RemindLevel.GetValueOrDefault();
                            remindMainListViewModel.Reminds.Add(remainViewModel);
                        }
                    }
                    GetDataGridScrollViewer().ScrollToTop(); //滚动到顶部
                });
            }, WorkItemPriority.POST);
        }

        private ScrollViewer GetDataGridScrollViewer()
        {
            if (this.dataGridScrollViewer == null)
            {
                // VisualHelper.GetChild searches DgReminds for its inner ScrollViewer; the result
                // is cached for later calls.
                this.dataGridScrollViewer = VisualHelper.GetChild<ScrollViewer>(DgReminds);
            }
            return this.dataGridScrollViewer;
        }


        private void RioBtnRank_OnClick(object sender, RoutedEventArgs e)
        {
            // The radio button's Tag is converted to the level filter value.
            int remindLevel = Convert.ToInt32((sender as RadioButton).Tag);
            (this.DataContext as RemindMainListViewModel).SearchRemindLevel = remindLevel;

            if (rendered) RefreshData();
        }

        private void DataGrid_OnScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            var scrollViewer = e.OriginalSource as ScrollViewer;
            // Changes with no vertical movement, such as horizontal scrolling or a change in
            // extent or viewport, are ignored.
            bool isVerticalScroll = e.VerticalChange != 0;
            if (isVerticalScroll)
            {
                var verticalOffset = e.VerticalOffset;
                var scrollableHeight = scrollViewer.ScrollableHeight;
                // Fires only when the offset exactly equals ScrollableHeight, that is, when the
                // grid is scrolled fully to the bottom.
                if (verticalOffset == scrollableHeight)
                {
                    //请求数据
                    if (this.canRefreshPage)
                    {
                        // The guard stops repeated requests once a page has come back empty.
                        this.RefreshPageData();
                    }
                }
            }
        }

        private void RefreshPageData()
        {
            var remindMainListViewModel = this.DataContext as RemindMainListViewModel;
            var month = remindMainListViewModel.CalendarCurrentMonth.ToString("yyyy-MM");
            var remindLevel = remindMainListViewModel.SearchRemindLevel;
            var status = remindMainListViewModel.SearchStatus;
            // The page index is incremented on the view model before the request, for example from
            // 1 to 2, and that value is sent.
            var pageIndex = remindMainListViewModel.PageIndex = remindMainListViewModel.PageIndex + 1;
            var pageSize = remindMainListViewModel.PageSize;
            BusyIndicator.Show();
            FutureUtils.QueueWorkItem(() =>
            {
                var bizVo = GBiz.RemindService.GetAllByPage(month, remindLevel, status, pageIndex, pageSize);
                this.Dispatcher.Invoke(() =>
                {
                    BusyIndicator.Hide();
                });
                if (!bizVo.Flag)
                {
                    this.Dispatcher.Invoke(() =>
                    {
                        return UIHelper.HandleRemoteResult(bizVo);
                    });
                    return;
                }
                List<RemindVo> remindVoList = bizVo.Data;
                this.Dispatcher.Invoke(delegate
                {
                    // Rows are appended without clearing; a null or empty page sets canRefreshPage
                    // false, so no more pages load until RefreshData runs.
                    if (remindVoList != null && remindVoList.Count > 0)
                    {
                        foreach (var remindVo in remindVoList)
                        {
                            var remainViewModel = new RemainViewModel();
                            remainViewModel.Id = remindVo.Id;
                            remainViewModel.Title = remindVo.Title;
                            remainViewModel.RegTime = remindVo.RegTime;
                            remainViewModel.Status = remindVo.Status.GetValueOrDefault();
                            remainViewModel.RemindLevel = remindVo.RemindLevel.GetValueOrDefault();
                            remindMainListViewModel.Reminds.Add(remainViewModel);
                        }
                    }else
                    {
                        this.canRefreshPage = false ;
                    }
                });
            }, WorkItemPriority.POST);
        }

        private void BtnBack_OnClick(object sender, RoutedEventArgs e)
        {
            var dataContext = this.DataContext as RemindMainListViewModel;
            // Moves back one month, and RefreshData reloads from page 1 for the new month.
            dataContext.CalendarCurrentMonth = dataContext.CalendarCurrentMonth.AddMonths(-1);
            this.RefreshData();
        }

        private void BtnForward_OnClick(object sender, RoutedEventArgs e)
        {
            var dataContext = this.DataContext as RemindMainListViewModel;
            // Moves forward one month, and RefreshData reloads from page 1.
            dataContext.CalendarCurrentMonth = dataContext.CalendarCurrentMonth.AddMonths(1);
            this.RefreshData();
        }
    }
}
