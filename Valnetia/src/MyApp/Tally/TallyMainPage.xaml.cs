/*
 * Hosts a tabbed tally area. Each of three radio buttons carries a Tag naming a page, and
 * RefreshPage loads the checked button's page into TallyPageFrame. When the frame reports a
 * navigation, the button whose Tag ends the new address is checked, with canRedirectPage cleared
 * so a RefreshPage call in that window does nothing. The payee and payer buttons either ask the
 * scan page already shown to add an entry, or switch tabs and set haveAddShow so the add runs once
 * the frame has navigated.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Navigation;
using SeldaTro;
using Valnetia.Skin;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;

namespace Valnetia.Pages.MyApp.Tally
{
    /// <summary>
    /// TallyMainPage.xaml 的交互逻辑
    /// </summary>
    public partial class TallyMainPage : Border
    {
        /// <summary>
        /// Buttons RefreshPage scans for the checked one; built only on first load, so later Loaded
        /// events add no duplicates.
        /// </summary>
        private List<RadioButton> RadioButtonPageList;
        /// <summary>
        /// Set when a payee or payer button had to switch tabs first; TallyPageFrame_OnNavigated
        /// consumes it once and clears it.
        /// </summary>
        private bool haveAddShow;

        public TallyMainPage()
        {
            InitializeComponent();
        }

        private void TallyMainPage_OnLoaded(object sender, RoutedEventArgs e)
        {
            if (RadioButtonPageList == null)
            {
                RadioButtonPageList = new List<RadioButton>();
                RadioButtonPageList.Add(RioBtnToPayee);
                RadioButtonPageList.Add(RioBtnToPayer);
                RadioButtonPageList.Add(RioBtnToTrader);
            }
            // Every load starts on the payee tab, whatever was checked before.
            RioBtnToPayee.IsChecked = true;
            RefreshPage();
        }

        private void BtnReturn_OnClick(object sender, RoutedEventArgs e)
        {
            UIPage.GoToPage("/Pages/MyApp/MyAppGuidePage.xaml");
        }

        private void BtnPayee_Click(object sender, RoutedEventArgs e)
        {
            // IsChecked is bool?; null falls through to the tab-switch path the same as false.
            if (RioBtnToPayee.IsChecked != null)
            {
                if (RioBtnToPayee.IsChecked.Value == true)
                {
                    // If the frame holds some other page, the cast gives null and no entry is
                    // added.
                    TallyPayeeScanPage tallyPayeeScanPage = this.TallyPageFrame.Content as TallyPayeeScanPage;
                    if (tallyPayeeScanPage != null)
                    {
                        tallyPayeeScanPage.AddTallyPayee();
                    }
                    return;
                }
            }
            // The add cannot run yet; TallyPageFrame_OnNavigated performs it after the frame
            // reports the scan page.
            RioBtnToPayee.IsChecked = true;
            this.haveAddShow = true;
            RefreshPage();
        }

        private void BtnPayer_Click(object sender, RoutedEventArgs e)
        {
            if (RioBtnToPayer.IsChecked != null)
            {
                if (RioBtnToPayer.IsChecked.Value == true)
                {
                    TallyPayerScanPage tallyPayerScanPage = this.TallyPageFrame.Content as TallyPayerScanPage;
                    if (tallyPayerScanPage != null)
                    {
                        tallyPayerScanPage.AddTallyPayer();
                    }
                    return;
                }
            }
            RioBtnToPayer.IsChecked = true;
            this.haveAddShow = true;
            RefreshPage();
        }

        private void RioBtnMenu_OnClick(object sender, RoutedEventArgs e)
        {
            RefreshPage();
        }

        /// <summary>
        /// Cleared only while TallyPageFrame_OnNavigated checks a button from code, so that sync
        /// cannot start a second navigation.
        /// </summary>
        private bool canRedirectPage = true;
        public void RefreshPage()
        {
            if (canRedirectPage)
            {
                // Navigates the named frame for each checked button whose Tag is not blank;
                // buttons with an empty Tag are ignored.
                foreach (RadioButton radioButton in this.RadioButtonPageList)
                {
                    if (radioButton.IsChecked != null)
                    {
                        if (radioButton.IsChecked.Value == true)
                        {
                            string pageTag = Convert.ToString(radioButton.Tag);
                            if (!string.IsNullOrWhiteSpace(pageTag))
                            {
                                UIPage.GoToPage("TallyPageFrame", this, pageTag);
                            }
                        }
                    }
                }
            }
        }

        private void TallyPageFrame_OnNavigated(object sender, Valnetia.Skin.Windows.Controls.NavigationEventArgs e)
        {
            // Builds its own list rather than using RadioButtonPageList, so it does not depend on
            // Loaded having filled that field.
            List<RadioButton> list = new List<RadioButton>();
            list.Add(RioBtnToPayee);
            list.Add(RioBtnToPayer);
            list.Add(RioBtnToTrader);
            foreach (RadioButton radioButton in list)
            {
                if (radioButton.Tag != null)
                {
                    string tag = Convert.ToString(radioButton.Tag);
                    // Suffix match: a Tag "B.xaml" matches a source path "/x/y/B.xaml", so the
                    // button follows pages reached by any route.
                    if (e.Source.AbsolutePath.EndsWith(tag))
                    {
                        canRedirectPage = false;
                        radioButton.IsChecked = true;
                        canRedirectPage = true;
                    }
                }
            }
            // Both tabs are tested, but each add only runs if the frame content is that exact page
            // type.
            if (haveAddShow == true)
            {
                this.haveAddShow = false;
                if (RioBtnToPayee.IsChecked != null)
                {
                    if (RioBtnToPayee.IsChecked.Value == true)
                    {
                        TallyPayeeScanPage tallyPayeeScanPage = this.TallyPageFrame.Content as TallyPayeeScanPage;
                        if (tallyPayeeScanPage != null)
                        {
                            tallyPayeeScanPage.AddTallyPayee();
                        }
                    }
                }
                if (RioBtnToPayer.IsChecked != null)
                {
                    if (RioBtnToPayer.IsChecked.Value == true)
                    {
                        TallyPayerScanPage tallyPayerScanPage = this.TallyPageFrame.Content as TallyPayerScanPage;
                        if (tallyPayerScanPage != null)
                        {
                            tallyPayerScanPage.AddTallyPayer();
                        }
                    }
                }
            }
        }
    }
}
