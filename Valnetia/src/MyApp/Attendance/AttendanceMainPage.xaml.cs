/*
 * Hosts the attendance section: a menu list box whose items hold page paths in their Tag, and the
 * frame AttendancePageFrame that shows those pages. OnNavigatedTo stores the navigation
 * parameters, which the Loaded handler reads to pick a starting menu item or to open the register
 * page directly. Selecting a menu item navigates the frame, and the frame's Navigated handler
 * moves the selection back to the matching item. The canRedirectPage flag keeps selections made
 * from code from starting another navigation.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;

namespace Valnetia.Pages.MyApp.Attendance
{
    /// <summary>
    /// AttendanceMainPage.xaml 的交互逻辑
    /// </summary>
    public partial class AttendanceMainPage : IPage
    {
        /// <summary>
        /// Parameters handed over in OnNavigatedTo; the Loaded handler reads them without a null
        /// check, so they must be stored before the page loads.
        /// </summary>
        private Dictionary<string, string> reqParams;
        public AttendanceMainPage()
        {
            InitializeComponent();
        }
        private void BtnReturn_OnClick(object sender, RoutedEventArgs e)
        {
            UIPage.GoToPage("/Pages/MyApp/MyAppGuidePage.xaml");
        }

        /// <summary>
        /// Lowered around each selection set from code and raised straight after, so only user
        /// selections navigate.
        /// </summary>
        private bool canRedirectPage = true;

        private void AttendanceMain_OnLoaded(object sender, RoutedEventArgs e)
        {
            if (reqParams.ContainsKey("DIRECT_ATTENDANCE_REGISTER_CMD"))
            {
                if (reqParams["DIRECT_ATTENDANCE_REGISTER_CMD"] == "20202")
                {
                    // The register page is opened with today's date under regTime, which a plain
                    // menu navigation from the item's Tag would not pass.
                    Dictionary<string, string> param = new Dictionary<string, string>();
                    param.Add("regTime",SeldaTro.Utils.DateUtils.ToDayCharYmh());
                    UIPage.GoToPage("AttendancePageFrame", this, "/Pages/MyApp/Attendance/AttendanceRegisterPage.xaml", param);

                    // Highlights the first item without navigating, so the register page just
                    // opened keeps its regTime parameter instead of being reloaded from the item's
                    // Tag.
                    canRedirectPage = false;
                    BtnMenuListBox.SelectedIndex = 0;
                    canRedirectPage = true;
                }
            }
            else if (reqParams.ContainsKey("DIRECT_ATTENDANCE_STAFF_CMD"))
            {
                if (reqParams["DIRECT_ATTENDANCE_STAFF_CMD"] == "20203")
                {
                    // With redirect still allowed, this selection fires the selection handler,
                    // which navigates to the third item's Tag; the statistics branch does the same
                    // with the fourth item.
                    BtnMenuListBox.SelectedIndex = 2;
                }
            }
            else if(reqParams.ContainsKey("DIRECT_ATTENDANCE_STATISTICS_CMD"))
            {
                if (reqParams["DIRECT_ATTENDANCE_STATISTICS_CMD"] == "20204")
                {
                    BtnMenuListBox.SelectedIndex = 3;
                }
            }
            else
            {
                // A known key with an unexpected value selects nothing; with no key at all, the
                // first item is selected and the selection handler opens its page.
                BtnMenuListBox.SelectedIndex = 0;
            }
        }

        private void BtnMenuListBox_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (canRedirectPage)
            {
                if (e.AddedItems != null && e.AddedItems.Count > 0)
                {
                    var item = e.AddedItems[0] as ListBoxItem;
                    if (item != null && item.Tag != null)
                    {
                        var url = Convert.ToString(item.Tag);
                        if (!string.IsNullOrEmpty(url) && !string.IsNullOrWhiteSpace(url))
                        {
                            UIPage.GoToPage("AttendancePageFrame", this, url);
                        }
                    }
                }
            }
        }

  

        private void AttendancePageFrame_OnNavigated(object sender, NavigationEventArgs e)
        {
            var value = this.BtnMenuListBox.SelectedItem;

            ListBoxItem selectBtn = null;
            if (value != null)
            {
                selectBtn = value as ListBoxItem;
            }

            // Syncs when nothing is selected or the new path ends with the selected Tag; a null
            // Tag converts to an empty string, which any path ends with. If the frame went
            // elsewhere while another item is selected, the selection is left alone.
            if (selectBtn == null || e.Source.AbsolutePath.EndsWith(Convert.ToString(selectBtn.Tag)))
            {
                foreach (var item in this.BtnMenuListBox.Items)
                {
                    var tempMenu = item as ListBoxItem;
                    if (tempMenu != null && tempMenu.Tag != null)
                    {
                        var tempUrl = Convert.ToString(tempMenu.Tag);
                        // Tags are matched as suffixes of the URI path; if several tags match, the
                        // last one stays selected.
                        if (e.Source.AbsolutePath.EndsWith(tempUrl))
                        {
                            canRedirectPage = false;
                            this.BtnMenuListBox.SelectedItem = item;
                            canRedirectPage = true;
                        }
                    }
                }
            }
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
            reqParams = e.Parameters;
        }

        public void OnNavigatingFrom(NavigatingCancelEventArgs e)
        {
            
        }

        public void GotoRegisterPage(string regTime)
        {
            // Looks for menu entries whose Tag is a suffix of the register scan page path and
            // navigates the frame there with regTime; each matching entry starts its own
            // navigation.
            foreach (var item in this.BtnMenuListBox.Items)
            {
                var tempMenu = item as ListViewItem;
                if (tempMenu != null && tempMenu.Tag != null)
                {
                    var tempUrl = Convert.ToString(tempMenu.Tag);
                    if (!string.IsNullOrWhiteSpace(tempUrl) && "/Pages/MyApp/Attendance/AttendanceRegisterScanPage.xaml".EndsWith(tempUrl))
                    {
                        Dictionary<string, string> param = new Dictionary<string, string>
                        {
                            {"regTime", regTime}
                        };
                        UIPage.GoToPage("AttendancePageFrame", this, tempUrl, param);
                    }
                }
            }
        }
    }
}
