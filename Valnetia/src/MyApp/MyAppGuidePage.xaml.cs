/*
 * Shows a menu of in-app tools. Menu buttons carry a target page address in their Tag, and a click
 * checks the permission tied to that address before navigating there. The calculator and tracking
 * buttons instead open separate windows, each held in a static field so one window of each kind is
 * shared by every instance of this page. An edit/complete button pair swaps visibility, and the
 * navigation hooks do nothing.
 */
using System;
using System.Windows;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Pages.MyApp.Calc;
using Valnetia.Pages.MyApp.Track;
using Button = System.Windows.Controls.Button;
using Valnetia.Support;

namespace Valnetia.Pages.MyApp
{
    /// <summary>
    /// MyAppGuidePage.xaml 的交互逻辑
    /// </summary>
    public partial class MyAppGuidePage : IPage
    {
        /// <summary>
        /// Shared by every instance of the page; null means no calculator window is open, and the
        /// window's Closing handler sets it back to null.
        /// </summary>
        public static Calculator Calculator;
        public static TrackMain TrackMain;

        public MyAppGuidePage()
        {
            InitializeComponent();
        }

        #region UI 事件
        private void BtnMenu_OnClick(object sender, RoutedEventArgs e)
        {
            // Each menu button's Tag holds the page address to open; a null or blank Tag makes the
            // click do nothing.
            var url = (sender as Button).Tag;
            if (url != null)
            {
                var pageUrl = Convert.ToString(url);
                if (!string.IsNullOrWhiteSpace(pageUrl))
                {
                    // Each known address is paired with one permission key, and the handler
                    // returns without navigating when UI.CheckPerms gives false; for example, the
                    // expense page needs "app:tallyBook". Unlisted addresses, and the card page
                    // whose branch is empty, go straight to navigation.
                    if (pageUrl == "/Pages/MyApp/Expense/ExpenseMainPage.xaml")
                    {
                        if (!UI.CheckPerms("app:tallyBook"))
                        {
                            return;
                        }
                    }
                    else if (pageUrl == "/Pages/MyApp/Note/NotepadMainPage.xaml")
                    {
                        if (!UI.CheckPerms("app:notepad"))
                        {
                            return;
                        }
                    }
                    else if (pageUrl == "/Pages/MyApp/Contacts/PhoneBookMainPage.xaml")
                    {
                        if (!UI.CheckPerms("app:contacts"))
                        {
                            return;
                        }
                    }
                    else if (pageUrl == "/Pages/MyApp/Attendance/AttendanceMainPage.xaml")
                    {
                        if (!UI.CheckPerms("app:attendance"))
                        {
                            return;
                        }
                    }
                    else if (pageUrl == "/Pages/MyApp/Card/EnterpriseCardMainPage.xaml")
                    {
                    }
                    else if (pageUrl == "/Pages/MyApp/Tally/TallyMainPage.xaml")
                    {
                        if (!UI.CheckPerms("app:dailyIncome"))
                        {
                            return;
                        }
                    }
                    else if (pageUrl == "/Pages/MyApp/Agenda/RemindMainPage.xaml")
                    {
                        if (!UI.CheckPerms("app:remind"))
                        {
                            return;
                        }
                    }
                    else if (pageUrl == "/Pages/MyApp/Order/OrderTrackerMainPage.xaml")
                    {
                        if (!UI.CheckPerms("app:orderTracker"))
                        {
                            return;
                        }
                    }
                    // Reached only when the address needed no check or its check passed; no extra
                    // data is passed along.
                    UIPage.GoToPage(pageUrl, null);
                }
            }
        }

        private void BtnCalc_OnClick(object sender, RoutedEventArgs e)
        {
            // The first click creates and shows the window; later clicks while it is still open
            // bring that same window to the front.
            if (Calculator == null)
            {
                Calculator = new Calculator();
                // Clearing the field when the window closes lets the next click build a fresh
                // window instead of activating a closed one.
                Calculator.Closing += delegate {
                    Calculator = null;
                };
                Calculator.Show();
            }
            else
            {
                Calculator.Activate();
            }
        }

        private void BtnTrack_OnClick(object sender, RoutedEventArgs e)
        {
            // Unlike the calculator, the tracking window needs a permission, and the check comes
            // before both creating and activating it.
            if (!UI.CheckPerms("app:highPigeon"))
            {
                return;
            }
            if (TrackMain == null)
            {
                TrackMain = new TrackMain();
                TrackMain.Closing += delegate {
                    TrackMain = null;
                };
                TrackMain.Show();
            }
            else
            {
                TrackMain.Activate();
            }
        }

        private void BtnEdit_OnClick(object sender, RoutedEventArgs e)
        {
            // Swaps which of the two buttons is shown; BtnComplete_OnClick swaps them back.
            BtnComplete.Visibility = Visibility.Visible;
            BtnEdit.Visibility = Visibility.Collapsed;
        }

        private void BtnComplete_OnClick(object sender, RoutedEventArgs e)
        {
            BtnEdit.Visibility = Visibility.Visible;
            BtnComplete.Visibility = Visibility.Collapsed;

        }



        #endregion
        /// <summary>
        /// All navigation hooks are empty, so entering or leaving the page neither keeps nor resets
        /// any state.
        /// </summary>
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
            
        }

        public void OnNavigatingFrom(NavigatingCancelEventArgs e)
        {
        }



        
    }
}
