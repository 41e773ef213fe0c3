/*
 * Shows one settings page at a time in RemainContent, chosen by the numeric Tag of the item
 * selected in MenuListBox. MenuListBox_OnSelectionChanged maps each tag to a Redirect method. Each
 * Redirect method builds its page on first use, stores it in cachePageContent under the page
 * type's full name, and puts that stored instance back into RemainContent on later visits. Five of
 * the redirects first call UI.CheckPerms with a permission key and do nothing when the check
 * fails. OnNavigatedTo moves the menu to its first entry.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;

namespace Valnetia.Pages.Setting
{
    /// <summary>
    /// SettingMasterPage.xaml 的交互逻辑
    /// </summary>
    public partial class SettingMasterPage:IPage
    {
        /// <summary>
        /// Each page object is created at most once for the life of this master page, so switching
        /// back to an entry shows the same object rather than a fresh one.
        /// </summary>
        private readonly Dictionary<string, object> cachePageContent=new Dictionary<string, object>();
        public SettingMasterPage()
        {
            InitializeComponent();
        }

        
        /// <summary>
        /// These navigation hooks are empty; of the navigation methods, only OnNavigatedTo does any
        /// work.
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
            // Setting index 0 raises MenuListBox_OnSelectionChanged only when the selection
            // actually changes, so if the first entry is already selected, its redirect does not
            // run again.
            MenuListBox.SelectedIndex = 0;
        }

        public void OnNavigatingFrom(NavigatingCancelEventArgs e)
        {
            
        }

        public void RedirectSettingCompany()
        {
            // The permission check runs before the cache lookup, so the page is never created for
            // a user who is denied. RemainContent keeps showing the previous page even though the
            // list selection has already moved.
            if (!UI.CheckPerms("setting:company"))
            {
                return;
            }
            // Checking the key before calling Add keeps Dictionary.Add from throwing on a
            // duplicate key. On the first visit the key is missing, so a new page is created,
            // shown and cached; on later visits the key is found and the same instance is shown.
            if (cachePageContent.ContainsKey(typeof(SettingCompanyPage).FullName))
            {
                RemainContent.Content = cachePageContent[typeof(SettingCompanyPage).FullName];
            }
            else
            {
                RemainContent.Content = new SettingCompanyPage();
                cachePageContent.Add(typeof(SettingCompanyPage).FullName, RemainContent.Content);
            }
        }

        /// <summary>
        /// Redirects that have no CheckPerms call, like this one, open their page for every user.
        /// </summary>
        private void RedirectSinglePrice()
        {
            if (cachePageContent.ContainsKey(typeof(SettingSinglePricePage).FullName))
            {
                RemainContent.Content = cachePageContent[typeof(SettingSinglePricePage).FullName];
            }
            else
            {
                RemainContent.Content = new SettingSinglePricePage();
                cachePageContent.Add(typeof(SettingSinglePricePage).FullName, RemainContent.Content);
            }
        }

        private void RedirectSingleVolume()
        {
            if (cachePageContent.ContainsKey(typeof(SettingSingleVolumePage).FullName))
            {
                RemainContent.Content = cachePageContent[typeof(SettingSingleVolumePage).FullName];
            }
            else
            {
                RemainContent.Content = new SettingSingleVolumePage();
                cachePageContent.Add(typeof(SettingSingleVolumePage).FullName, RemainContent.Content);
            }
        }

        private void RedirectSettingWarning()
        {

            if (cachePageContent.ContainsKey(typeof(SettingWarningPage).FullName))
            {
                RemainContent.Content = cachePageContent[typeof(SettingWarningPage).FullName];
            }
            else
            {
                RemainContent.Content = new SettingWarningPage();
                cachePageContent.Add(typeof(SettingWarningPage).FullName, RemainContent.Content);
            }
            
        }

        private void RedirectSettingOpenOrder()
        {
            if (cachePageContent.ContainsKey(typeof(SettingOpenOrderPage).FullName))
            {
                RemainContent.Content = cachePageContent[typeof(SettingOpenOrderPage).FullName];
            }
            else
            {
                RemainContent.Content = new SettingOpenOrderPage();
                cachePageContent.Add(typeof(SettingOpenOrderPage).FullName, RemainContent.Content);
            }
        }

        /// <summary>
        /// The lock-screen page is cached like the others, and the same instance is returned on
        /// every visit.
        /// </summary>
        private void RedirectSettingLockScreen()
        {
            if (cachePageContent.ContainsKey(typeof(SettingLockScreenPage).FullName))
            {
                RemainContent.Content = cachePageContent[typeof(SettingLockScreenPage).FullName];
            }
            else
            {
                RemainContent.Content = new SettingLockScreenPage();
                cachePageContent.Add(typeof(SettingLockScreenPage).FullName, RemainContent.Content);
            }
        }
        
        private void RedirectSettingPrinter()
        {
            if (cachePageContent.ContainsKey(typeof(SettingPrinterPage).FullName))
            {
                RemainContent.Content = cachePageContent[typeof(SettingPrinterPage).FullName];
            }
            else
            {
                RemainContent.Content = new SettingPrinterPage();
                cachePageContent.Add(typeof(SettingPrinterPage).FullName, RemainContent.Content);
            }
        }

        private void RedirectSettingSealingAccount()
        {
            if (!UI.CheckPerms("setting:sealing"))
            {
                return;
            }
            if (cachePageContent.ContainsKey(typeof(SettingSealingAccountPage).FullName))
            {
                RemainContent.Content = cachePageContent[typeof(SettingSealingAccountPage).FullName];
            }
            else
            {
                RemainContent.Content = new SettingSealingAccountPage();
                cachePageContent.Add(typeof(SettingSealingAccountPage).FullName, RemainContent.Content);
            }
        }

        private void RedirectSettingExpense()
        {
            // The expense page is gated by the "setting:account" key, not by a key named after the
            // page.
            if (!UI.CheckPerms("setting:account"))
            {
                return;
            }
            if (cachePageContent.ContainsKey(typeof(SettingExpenseConfigPage).FullName))
            {
                RemainContent.Content = cachePageContent[typeof(SettingExpenseConfigPage).FullName];
            }
            else
            {
                RemainContent.Content = new SettingExpenseConfigPage();
                cachePageContent.Add(typeof(SettingExpenseConfigPage).FullName, RemainContent.Content);
            }
        }

        private void RedirectSettingDefaultData()
        {
            if (cachePageContent.ContainsKey(typeof(SettingDefaultDataPage).FullName))
            {
                RemainContent.Content = cachePageContent[typeof(SettingDefaultDataPage).FullName];
            }
            else
            {
                RemainContent.Content = new SettingDefaultDataPage();
                cachePageContent.Add(typeof(SettingDefaultDataPage).FullName, RemainContent.Content);
            }
        }

        private void RedirectSettingStock()
        {
            if (!UI.CheckPerms("setting:stock"))
            {
                return;
            }
            if (cachePageContent.ContainsKey(typeof(SettingStockPage).FullName))
            {
                RemainContent.Content = cachePageContent[typeof(SettingStockPage).FullName];
            }
            else
            {
                RemainContent.Content = new SettingStockPage();
                cachePageContent.Add(typeof(SettingStockPage).FullName, RemainContent.Content);
            }
        }

        private void RedirectSettingAboutUs()
        {
            if (cachePageContent.ContainsKey(typeof(SettingAboutUsPage).FullName))
            {
                RemainContent.Content = cachePageContent[typeof(SettingAboutUsPage).FullName];
            }
            else
            {
                RemainContent.Content = new SettingAboutUsPage();
                cachePageContent.Add(typeof(SettingAboutUsPage).FullName, RemainContent.Content);
            }
        }


        private void RedirectSettingDataClear()
        {
            // The data-clear page is gated by the "setting:reset" key.
            if (!UI.CheckPerms("setting:reset"))
            {
                return;
            }
            if (cachePageContent.ContainsKey(typeof(SettingDataClearPage).FullName))
            {
                RemainContent.Content = cachePageContent[typeof(SettingDataClearPage).FullName];
            }
            else
            {
                RemainContent.Content = new SettingDataClearPage();
                cachePageContent.Add(typeof(SettingDataClearPage).FullName, RemainContent.Content);
            }
        }

        /// <summary>
        /// This page is reached through tag 11 and, like the price and volume pages, has no
        /// permission check.
        /// </summary>
        private void RedirectClearingMode()
        {
            if (cachePageContent.ContainsKey(typeof(SettingClearingModePage).FullName))
            {
                RemainContent.Content = cachePageContent[typeof(SettingClearingModePage).FullName];
            }
            else
            {
                RemainContent.Content = new SettingClearingModePage();
                cachePageContent.Add(typeof(SettingClearingModePage).FullName,RemainContent.Content);
            }
        }
        private void MenuListBox_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // AddedItems is empty when the selection is cleared, for example when SelectedIndex
            // becomes -1; in that case RemainContent is left unchanged.
            if (e.AddedItems != null && e.AddedItems.Count > 0)
            {
                // The Tag is read only from ListBoxItem entries; any other item type gives null
                // here and the selection is ignored.
                var item = e.AddedItems[0] as ListBoxItem;
                if (item != null)
                {
                    // Convert.ToInt32 turns a numeric Tag such as "14" into 14. A null Tag gives
                    // 0, which matches no branch, and non-numeric text throws a FormatException
                    // out of this handler.
                    var tag = Convert.ToInt32(item.Tag);
                    // Tags 10 to 23 each map to one page. The branches are not in numeric order
                    // (16 is tested after 18), but the values are distinct, so the order does not
                    // change the result. Any tag outside 10 to 23 leaves the content unchanged.
                    if (tag == 10)
                    {
                        RedirectSettingCompany();
                    }
                    else if (tag == 11)
                    {
                        RedirectClearingMode();
                    }
                    else if (tag == 12)
                    {
                        RedirectSinglePrice();
                    }
                    else if (tag == 13)
                    {
                        RedirectSingleVolume();
                    }
                   
                    else if (tag == 14)
                    {
                        RedirectSettingWarning();
                    }
                    else if (tag == 15)
                    {
                        RedirectSettingOpenOrder();
                    }
                    else if (tag == 17)
                    {
                        RedirectSettingPrinter();
                    }
                    else if (tag == 18)
                    {
                        RedirectSettingLockScreen();
                    }
                    else if (tag == 16)
                    {
                        RedirectSettingExpense();
                    }
                    else if (tag == 19)
                    {
                        RedirectSettingSealingAccount();
                    }
                    else if (tag == 20)
                    {
                        RedirectSettingDataClear();
                    }
                    
                    else if (tag == 21)
                    {
                        RedirectSettingAboutUs();
                    }
                    else if (tag == 22)
                    {
                        RedirectSettingDefaultData();
                    }
                    else if (tag == 23)
                    {
                        RedirectSettingStock();
                    }
                }
            }
        }

        /// <summary>
        /// The Loaded handler does nothing; the first page is chosen through OnNavigatedTo instead.
        /// </summary>
        private void SettingMasterPage_OnLoaded(object sender, RoutedEventArgs e)
        {

        }

    }
}
