/*
 * Links a menu list box to a navigation frame. Picking a menu item sends the frame to the page
 * named in that item's Tag, and each frame navigation selects the item whose Tag ends the page
 * name. canRedirectPage stops that selection from starting another navigation. On load the window
 * records itself in Current and selects the first item.
 */
using System;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using Valnetia.ViewModels.MyApp.Track;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;
using System.Windows;
using System.Windows.Controls;
using LiveCharts;
using LiveCharts.Configurations;
using NLog;

namespace Valnetia.Pages.MyApp.Track
{
    /// <summary>
    /// TrackMain.xaml 的交互逻辑
    /// </summary>
    public partial class TrackMain
    {
        /// <summary>
        /// Cleared only while OnNavigated sets SelectedItem, so the SelectionChanged this raises
        /// does not navigate again.
        /// </summary>
        private bool canRedirectPage = true;

        /// <summary>
        /// Set on Loaded, so it stays null until a window has loaded and then holds the last one
        /// loaded.
        /// </summary>
        public static TrackMain Current;

        public TrackMain()
        {
            InitializeComponent();
            // Integer division of ticks makes X whole days, so 18:00 on a day maps to the same X
            // as midnight; Y is ScanCount as a double.
            Charting.For<TrackDataScanTrendViewModel>(Mappers.Xy<TrackDataScanTrendViewModel>()
                .X(dataScanTrend => dataScanTrend.ScanTime.Ticks / TimeSpan.FromDays(1).Ticks)
                .Y(dataScanTrend => Convert.ToDouble(dataScanTrend.ScanCount)));
        }

        private void TrackMainPageFrame_OnNavigated(object sender, NavigationEventArgs e)
        {
            Object indexObj = this.BtnMenuListBox.SelectedItem;
            ListBoxItem indexValItem = null;
            if (indexObj != null)
            {
                indexValItem = indexObj as ListBoxItem;
            }

            String pageName = UIPage.TranslateParentPage(e.Source.AbsolutePath);

            // 处理一种情况，选中项和导航项不一样的情况
            if (indexValItem == null || !pageName.EndsWith(Convert.ToString(indexValItem.Tag)))
            {
                foreach (Object menuItemObj in this.BtnMenuListBox.Items)
                {
                    ListBoxItem menuValItem = menuItemObj as ListBoxItem;
                    if (menuValItem != null && menuValItem.Tag != null)
                    {
                        String menuPageName = Convert.ToString(menuValItem.Tag);
                        if (pageName.EndsWith(menuPageName))
                        {
                            this.canRedirectPage = false;
                            this.BtnMenuListBox.SelectedItem = menuItemObj;
                            this.canRedirectPage = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 简化版做法，请不要过于复杂化
        /// </summary>
        private void BtnMenuListBox_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // When canRedirectPage is false, the change came from navigation sync and must not
            // navigate again.
            if (this.canRedirectPage && e.AddedItems != null && e.AddedItems.Count > 0)
            {
                ListBoxItem valItem = e.AddedItems[0] as ListBoxItem;
                if (valItem != null && valItem.Tag != null)
                {
                    String tagVal = Convert.ToString(valItem.Tag);
                    if (!String.IsNullOrWhiteSpace(tagVal))
                    {
                        UIPage.GoToPage("TrackMainPageFrame", this, tagVal);
                    }
                }
            }
        }

        private void TrackMain_OnLoaded(object sender, RoutedEventArgs e)
        {
            Current = this;
            // This raises SelectionChanged, which loads the first item's page into the frame.
            this.BtnMenuListBox.SelectedIndex = 0;
        }

        private void TrackMain_OnActivated(object sender, EventArgs e)
        {
            Boolean topMost = this.Topmost;
            // Setting Topmost to true and then back to its saved value brings the window forward
            // without pinning it on top.
            this.Topmost = true;
            this.Topmost = topMost;
        }

        /// <summary>
        /// Returns true when Flag is false, after showing Mistake in the growl panel; false means
        /// the call succeeded.
        /// </summary>
        public Boolean HandleRemoteResult(BizRemoteVo bizRemoteVo)
        {
            if (!bizRemoteVo.Flag)
            {
                Growl.Error("TrackGrowlPanel", bizRemoteVo.Mistake);
                return true;
            }
            return false;
        }
    }
}
