/*
 * Hosts the agenda area and swaps RemindMainContent between a list page and a calendar page, each
 * created on first use and then reused. When the view switches, the current month is copied from
 * the page being left to the page being shown, so both stay on the same month. The status menu is
 * forwarded to whichever page is showing. Navigating here switches to the list view and, if a
 * "remindId" parameter is present, opens that reminder's details.
 */
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;
using Valnetia.ViewModels.MyApp.Remind;
using NLog;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Valnetia.Pages.MyApp.Agenda
{
    public partial class RemindMainPage : Border , IPage
    {
        /// <summary>
        /// Created on first SwitchListPage and given this page, so it can ask to switch to the
        /// calendar.
        /// </summary>
        private RemindMainListPage remindMainListPage;
        private RemindMainCalendarPage remindMainCalendarPage;

        public RemindMainPage()
        {
            InitializeComponent();
        }

        private void BtnReturn_OnClick(object sender, RoutedEventArgs e)
        {
            UIPage.GoToPage("/Pages/MyApp/MyAppGuidePage.xaml", null);
        }

        private void BtnMenuListBox_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Does nothing while the content host is null or when no item was added to the
            // selection.
            if (this.RemindMainContent != null && e.AddedItems != null && e.AddedItems.Count > 0)
            {
                int status = Convert.ToInt32((e.AddedItems[0] as ListViewItem).Tag);

                // Only the visible page gets the new status and reloads; a page that is not
                // showing keeps its old filter.
                if (this.RemindMainContent.Content is RemindMainListPage)
                {
                    var remindMainListPage = this.RemindMainContent.Content as RemindMainListPage;
                    var remindMainListViewModel = remindMainListPage.DataContext as RemindMainListViewModel;
                    remindMainListViewModel.SearchStatus = status;
                    remindMainListPage.RefreshData();
                }
                if (this.RemindMainContent.Content is RemindMainCalendarPage)
                {
                    var remindMainCalendarPage = this.RemindMainContent.Content as RemindMainCalendarPage;
                    var remindMainCalendarViewModel = remindMainCalendarPage.DataContext as RemindMainCalendarViewModel;
                    remindMainCalendarViewModel.SearchStatus = status;
                    remindMainCalendarPage.RefreshData();
                }
            }
        }

        /// <summary>
        /// 切换日程提醒日历页
        /// </summary>
        public void SwitchCalendarPage()
        {
            if (this.remindMainCalendarPage == null)
            {
                this.remindMainCalendarPage = new RemindMainCalendarPage(this);
            }

            // Nothing changes if the calendar is already showing, so its current month stays as it
            // is.
            if (!(this.RemindMainContent.Content is RemindMainCalendarPage))
            {
                RemindMainCalendarViewModel remindMainCalendarViewModel = remindMainCalendarPage.DataContext as RemindMainCalendarViewModel;
                if (this.RemindMainContent.Content is RemindMainListPage)
                {
                    RemindMainListPage remindMainListPage = this.RemindMainContent.Content as RemindMainListPage;
                    RemindMainListViewModel remindMainListViewModel = remindMainListPage.DataContext as RemindMainListViewModel;
                    if (remindMainListViewModel != null && remindMainCalendarViewModel != null)
                    {
                        // The month is copied only when the list page is the one being left, and
                        // only if both view models are present.
                        remindMainCalendarViewModel.CalendarCurrentMonth = remindMainListViewModel.CalendarCurrentMonth;
                    }
                }
                this.RemindMainContent.Content = this.remindMainCalendarPage;
            }
        }

        /// <summary>
        /// 切换日程提醒列表页
        /// </summary>
        public void SwitchListPage()
        {
            if (this.remindMainListPage == null)
            {
                this.remindMainListPage = new RemindMainListPage(this);
            }
            // Nothing changes if the list is already showing.
            if (!(this.RemindMainContent.Content is RemindMainListPage))
            {
                RemindMainListViewModel remindMainListViewModel = remindMainListPage.DataContext as RemindMainListViewModel;
                if (this.RemindMainContent.Content is RemindMainCalendarPage)
                {
                    RemindMainCalendarPage remindMainCalendarPage = this.RemindMainContent.Content as RemindMainCalendarPage;
                    RemindMainCalendarViewModel remindMainCalendarViewModel = remindMainCalendarPage.DataContext as RemindMainCalendarViewModel;
                    if (remindMainCalendarViewModel != null && remindMainListViewModel != null)
                    {
                        // The calendar's month is carried over so the list shows the same month.
                        remindMainListViewModel.CalendarCurrentMonth = remindMainCalendarViewModel.CalendarCurrentMonth;
                    }
                }
                this.RemindMainContent.Content = this.remindMainListPage;
            }
        }

        private void RemindMainPage_OnLoaded(object sender, RoutedEventArgs e)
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
            // Switches to the list first, so a remindId parameter opens its details from the list
            // page when the switch succeeds.
            this.SwitchListPage();
            var parameters = e.Parameters;
            if (parameters.ContainsKey("remindId"))
            {
                var remainViewModel = new RemainViewModel();
                // Only Id is set; ShowRemindInfoDialog fetches the rest of the details by that Id.
                remainViewModel.Id = parameters["remindId"];
                if (this.RemindMainContent.Content is RemindMainListPage)
                {
                    remindMainListPage.ShowRemindInfoDialog(remainViewModel);
                }
                if (this.RemindMainContent.Content is RemindMainCalendarPage)
                {
                    remindMainCalendarPage.ShowRemindInfoDialog(remainViewModel);
                }
            }
           
        }

        public void OnNavigatingFrom(NavigatingCancelEventArgs e)
        {
            
        }
    }
}
