/*
 * Lists track scan records for a date range and keyword held on the TrackScanRecordViewModel taken
 * from DataContext. Navigation and the quick-range radio buttons only set the view model's start
 * and end dates. Records are fetched only by RefreshData, which runs on the first plain
 * navigation, on any navigation carrying a keyword, and from the search button. RefreshData resets
 * to page one and shows a busy indicator. It queues the service call as a background work item,
 * then returns through the Dispatcher to hide the indicator and either pass on a failed result or
 * rebuild TrackScans and scroll the grid to the top.
 */
#region

using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using Valnetia.Skin.Helper;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;
using Valnetia.ViewModels.MyApp.Track;
using Valnetia.SDK.Future;

#endregion

namespace Valnetia.Pages.MyApp.Track
{
    /// <summary>
    /// TrackScanRecordPage.xaml 的交互逻辑
    /// </summary>
    public partial class TrackScanRecordPage : Border, IPage
    {
        /// <summary>
        /// Set on the first plain navigation, so returning to the page later keeps the current list
        /// instead of reloading today's records.
        /// </summary>
        private bool rendered = false;
        private ScrollViewer dataGridScrollViewer;
        /// <summary>
        /// RefreshData resets this flag and serial to true and 0 before each load.
        /// </summary>
        private bool canRefreshPage = true;
        private int serial;

        public TrackScanRecordPage()
        {
            InitializeComponent();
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
            var trackScanRecordViewModel = this.DataContext as TrackScanRecordViewModel;
            // A navigation with a "keyword" parameter always reloads, even after the first visit.
            // It reads "startTime" and "endTime" too, and a bound that fails to parse becomes
            // null, so no date is sent for it.
            if (e.Parameters.ContainsKey("keyword"))
            {
                trackScanRecordViewModel.StartDateTime = DateTime.TryParse(e.Parameters["startTime"], out var startTime) ? startTime : (DateTime?)null;
                trackScanRecordViewModel.EndDateTime = DateTime.TryParse(e.Parameters["endTime"], out var endTime) ? endTime : (DateTime?)null;
                trackScanRecordViewModel.Keyword=e.Parameters["keyword"];
                // Setting IsChecked in code does not raise Click, so RioBtnCustom_OnClick does not
                // overwrite the dates just set.
                this.RioBtnCustom.IsChecked = true;
                this.RefreshData();
                // Returning here leaves rendered false, so a later plain navigation still resets
                // the dates to today and reloads.
                return;
            }
            if (!this.rendered)
            {
                this.rendered = true;
                // Only the date part reaches the service, so equal bounds select the whole current
                // day.
                trackScanRecordViewModel.StartDateTime = DateTime.Now;
                trackScanRecordViewModel.EndDateTime = DateTime.Now;
                this.RefreshData();
            }
        }

        public void OnNavigatingFrom(NavigatingCancelEventArgs e)
        {
        }

        private void DataGrid_OnScrollChanged(object sender, ScrollChangedEventArgs e)
        {
        }

        private void RioBtnToDay_OnClick(object sender, RoutedEventArgs e)
        {
            var trackScanRecordViewModel = this.DataContext as TrackScanRecordViewModel;
            // These range buttons change only the bounds, and nothing is fetched until the search
            // button is pressed.
            trackScanRecordViewModel.StartDateTime = DateTime.Now;
            trackScanRecordViewModel.EndDateTime = DateTime.Now;
        }

        private void RioBtnYesterday_OnClick(object sender, RoutedEventArgs e)
        {
            var trackScanRecordViewModel = this.DataContext as TrackScanRecordViewModel;
            trackScanRecordViewModel.StartDateTime = DateTime.Now.AddDays(-1);
            trackScanRecordViewModel.EndDateTime = DateTime.Now.AddDays(-1);
        }

        private void RioBtnSeven_OnClick(object sender, RoutedEventArgs e)
        {
            var trackScanRecordViewModel = this.DataContext as TrackScanRecordViewModel;
            trackScanRecordViewModel.StartDateTime = DateTime.Now.AddDays(-7);
            trackScanRecordViewModel.EndDateTime = DateTime.Now;
        }

        private void RioBtnThirty_OnClick(object sender, RoutedEventArgs e)
        {
            var trackScanRecordViewModel = this.DataContext as TrackScanRecordViewModel;
            trackScanRecordViewModel.StartDateTime = DateTime.Now.AddDays(-30);
            trackScanRecordViewModel.EndDateTime = DateTime.Now;
        }

        private void RioBtnCustom_OnClick(object sender, RoutedEventArgs e)
        {
            var trackScanRecordViewModel = this.DataContext as TrackScanRecordViewModel;
            trackScanRecordViewModel.StartDateTime = DateTime.Now;
            trackScanRecordViewModel.EndDateTime = DateTime.Now;
        }



        private void BtnSearch_Click(object sender, RoutedEventArgs e)
        {
            this.RefreshData();
        }

        private void TrackScanRecordPage_OnLoaded(object sender, RoutedEventArgs e)
        {
        }


        public void RefreshData()
        {
            var trackScanRecordViewModel = this.DataContext as TrackScanRecordViewModel;
            // Each refresh starts again at the first page and fetches one page of PageSize rows.
            trackScanRecordViewModel.PageIndex = 1;
            var pageIndex = trackScanRecordViewModel.PageIndex;
            var pageSize = trackScanRecordViewModel.PageSize;
            this.canRefreshPage = true;
            this.serial = 0;

            // Dates are formatted as yyyy-MM-dd, so any time of day is dropped before the query.
            var sTime = trackScanRecordViewModel.StartDateTime == null
                ? null
                : trackScanRecordViewModel.StartDateTime.Value.ToString("yyyy-MM-dd");
            var eTime = trackScanRecordViewModel.EndDateTime == null
                ? null
                : trackScanRecordViewModel.EndDateTime.Value.ToString("yyyy-MM-dd");
            var keyword = trackScanRecordViewModel.Keyword;

            TrackBusyIndicator.Show();
            // The values the query needs are captured as locals above, so the worker thread reads
            // none of them from the view model.
            FutureUtils.QueueWorkItem(new Valnetia.SDK.Future.Action(() =>
            {

                var bizVo = GBiz.TrackScanService.GetAllByPage(sTime, eTime, keyword,pageIndex, pageSize);

                this.Dispatcher.Invoke(new System.Action(() => { TrackBusyIndicator.Hide(); }));

                if (!bizVo.Flag)
                {
                    // A failed result is handled on the UI thread, and the list shown before stays
                    // as it was.
                    this.Dispatcher.Invoke(new System.Func<bool>(() => ValnetiaApp.HandleTrackRemoteResult(bizVo)));
                    return;
                }

                var trackPrintVoList = bizVo.Data;
                this.Dispatcher.Invoke(
                    new System.Action(
                        () =>
                        {
                            // The collection is cleared and refilled only on the UI thread, inside
                            // this Dispatcher call.
                            trackScanRecordViewModel.TrackScans.Clear();
                            foreach (var trackPrintVo in trackPrintVoList)
                            {
                                var trackPrintViewModel = new TrackScanViewModel();
                                // A record with no Id gets 0.
                                trackPrintViewModel.Id = trackPrintVo.Id.GetValueOrDefault(); 
                                trackPrintViewModel.EnterpriseName = trackPrintVo.EnterpriseName;
                                trackPrintViewModel.ProductName = trackPrintVo.ProductName;
                                trackPrintViewModel.ProductBatchNumber = trackPrintVo.ProductBatchNumber;
                                trackPrintViewModel.AntiFakeNumber = trackPrintVo.AntiFakeNumber;
                                // Province, city and district are joined with no separator, and
                                // string concatenation treats a null part as empty.
                                trackPrintViewModel.ScanAddress = trackPrintVo.ProvinceName + trackPrintVo.CityName +
                                                                  trackPrintVo.DistrictName;
                                trackPrintViewModel.PrintTime = trackPrintVo.PrintTime;
                                trackPrintViewModel.AddTime = trackPrintVo.AddTime;
                                trackScanRecordViewModel.TrackScans.Add(trackPrintViewModel);
                               
                            }
                            // Scrolls the grid back to the top after the list is replaced.
                            this.GetDataGridScrollViewer().ScrollToTop();
                        }));
            }), WorkItemPriority.Normal);


        }

        /// <summary>
        /// Finds the grid's inner ScrollViewer on first use and caches it. A null result is not
        /// cached, so the next call searches again.
        /// </summary>
        private ScrollViewer GetDataGridScrollViewer()
        {
            if (dataGridScrollViewer == null)
            {
                dataGridScrollViewer = VisualHelper.GetChild<ScrollViewer>(this.DgTrackScans);
            }
            return dataGridScrollViewer;
        }
    }
}
