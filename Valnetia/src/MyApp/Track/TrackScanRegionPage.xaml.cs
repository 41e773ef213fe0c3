/*
 * Shows a per-region scan report for a chosen date range as a list, a running total and a pie
 * chart, and opens the scan-record page for a clicked region. The preset buttons and the first
 * Loaded event write start and end times into the TrackScanRegionViewModel held in DataContext,
 * then call RefreshData. The custom button only resets the range and leaves the refresh to the
 * date-range picker's event. RefreshData fetches the report on a queued work item and applies
 * every UI change through the Dispatcher.
 */
#region

using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;
using Valnetia.ViewModels.MyApp.Track;
using Valnetia.SDK.Future;
using LiveCharts;
using LiveCharts.Configurations;
using LiveCharts.Defaults;

#endregion

namespace Valnetia.Pages.MyApp.Track
{
    /// <summary>
    /// TrackScanRegionPage.xaml 的交互逻辑
    /// </summary>
    public partial class TrackScanRegionPage : Border
    {
        /// <summary>
        /// Set on the first Loaded event so the default range and first fetch happen once; later
        /// Loaded events keep whatever range the user picked.
        /// </summary>
        private bool rendered;

        public TrackScanRegionPage()
        {
            InitializeComponent();
        }
        
        private void RioBtnToDay_OnClick(object sender, RoutedEventArgs e)
        {
            var trackScanRegionViewModel = this.DataContext as TrackScanRegionViewModel;
            trackScanRegionViewModel.StartDateTime = DateTime.Now;
            trackScanRegionViewModel.EndDateTime = DateTime.Now;
            this.RefreshData();
        }

        private void RioBtnYesterday_OnClick(object sender, RoutedEventArgs e)
        {
            var trackScanRegionViewModel = this.DataContext as TrackScanRegionViewModel;
            trackScanRegionViewModel.StartDateTime = DateTime.Now.AddDays(-1);
            trackScanRegionViewModel.EndDateTime = DateTime.Now.AddDays(-1);
            this.RefreshData();
        }

        private void RioBtnSeven_OnClick(object sender, RoutedEventArgs e)
        {
            var trackScanRegionViewModel = this.DataContext as TrackScanRegionViewModel;
            // Only the day is sent (yyyy-MM-dd), so the time of day is dropped: on day 10 this
            // yields start day 3 and end day 10, eight calendar days inclusive.
            trackScanRegionViewModel.StartDateTime = DateTime.Now.AddDays(-7);
            trackScanRegionViewModel.EndDateTime = DateTime.Now;
            this.RefreshData();
        }

        private void RioBtnThirty_OnClick(object sender, RoutedEventArgs e)
        {
            var trackScanRegionViewModel = this.DataContext as TrackScanRegionViewModel;
            trackScanRegionViewModel.StartDateTime = DateTime.Now.AddDays(-30);
            trackScanRegionViewModel.EndDateTime = DateTime.Now;
            this.RefreshData();
        }

        /// <summary>
        /// Unlike the other presets this does not refresh; the report reloads only when
        /// DrpOrderTime raises OnSelectedRangeDate.
        /// </summary>
        private void RioBtnCustom_OnClick(object sender, RoutedEventArgs e)
        {
            var trackScanRegionViewModel = this.DataContext as TrackScanRegionViewModel;
            trackScanRegionViewModel.StartDateTime = DateTime.Now;
            trackScanRegionViewModel.EndDateTime = DateTime.Now;
        }
        private void DrpOrderTime_OnSelectedRangeDate(object sender, DateRangeChangeEventArgs e)
        {
            this.RefreshData();
        }
        private void TrackScanRegionPage_OnLoaded(object sender, RoutedEventArgs e)
        {
            if (!this.rendered)
            {
                this.rendered = true;
                var trackScanRegionViewModel = this.DataContext as TrackScanRegionViewModel;
                trackScanRegionViewModel.StartDateTime = DateTime.Now;
                trackScanRegionViewModel.EndDateTime = DateTime.Now;
                this.RefreshData();
            }
        }

        private void BtnScan_Click(object sender, RoutedEventArgs e)
        {
            var button = sender as Button;
            var trackScanRegionViewModel = this.DataContext as TrackScanRegionViewModel;
            // A missing start or end date is passed on as null rather than formatted.
            var sTime = trackScanRegionViewModel.StartDateTime == null
                ? null
                : trackScanRegionViewModel.StartDateTime.Value.ToString("yyyy-MM-dd");
            var eTime = trackScanRegionViewModel.EndDateTime == null
                ? null
                : trackScanRegionViewModel.EndDateTime.Value.ToString("yyyy-MM-dd");
            // The clicked button's DataContext is the row's TrackScanRegionItemViewModel, so its
            // RegionName becomes the keyword for the record page.
            var regionName = (button.DataContext as TrackScanRegionItemViewModel).RegionName;
            var parameters = new Dictionary<string, string>();
            parameters.Add("keyword",regionName);
            parameters.Add("startTime", sTime);
            parameters.Add("endTime", eTime);
            // Hands the range from the view model at click time, which may differ from the range
            // the shown report was built with if the custom button was used without picking a
            // range.
            UIPage.GoToPage("TrackMainPageFrame", this, "/Pages/MyApp/Track/TrackScanRecordPage.xaml",parameters);
        }
        
        public void RefreshData()
        {
            var trackScanRegionViewModel = this.DataContext as TrackScanRegionViewModel;
            var sTime = trackScanRegionViewModel.StartDateTime == null
                ? null
                : trackScanRegionViewModel.StartDateTime.Value.ToString("yyyy-MM-dd");
            var eTime = trackScanRegionViewModel.EndDateTime == null
                ? null
                : trackScanRegionViewModel.EndDateTime.Value.ToString("yyyy-MM-dd");
            // Shown on the UI thread before the work is queued; it is hidden as soon as the
            // service returns, whether or not the call succeeded.
            TrackBusyIndicator.Show();
            FutureUtils.QueueWorkItem(new Valnetia.SDK.Future.Action(() =>
            {

                // Runs on the worker, off the UI thread, so the page stays responsive while the
                // service call blocks.
                var bizVo = GBiz.TrackScanService.GetRegionReport(sTime, eTime);

                // Dispatcher.Invoke is synchronous, so the indicator is hidden before the result
                // is inspected.
                this.Dispatcher.Invoke(new System.Action(() => { TrackBusyIndicator.Hide(); }));

                // On failure the result goes to ValnetiaApp.HandleTrackRemoteResult on the UI
                // thread, and the existing list, chart and total are left as they were.
                if (!bizVo.Flag)
                {
                    this.Dispatcher.Invoke(new System.Func<bool>(() => ValnetiaApp.HandleTrackRemoteResult(bizVo)));
                    return;
                }

                var scanRegionReportVoList = bizVo.Data;
                this.Dispatcher.Invoke(
                    new System.Action(
                        () =>
                        {
                            // Everything is cleared before rebuilding so repeated refreshes don't
                            // stack rows or slices; an empty report leaves an empty list, no
                            // slices and a total of 0.
                            trackScanRegionViewModel.TrackScanRegionItems.Clear();
                            trackScanRegionViewModel.SeriesCollection.Clear();
                            trackScanRegionViewModel.TotalScanCount = 0;
                            foreach (var scanRegionReportVo in scanRegionReportVoList)
                            {
                                var trackScanRegionItemViewModel = new TrackScanRegionItemViewModel();
                                trackScanRegionItemViewModel.RegionCode = scanRegionReportVo.RegionCode;
                                trackScanRegionItemViewModel.RegionName = scanRegionReportVo.RegionName;
                                // A null count or proportion becomes 0 rather than failing.
                                trackScanRegionItemViewModel.ScanCount = scanRegionReportVo.ScanCount.GetValueOrDefault();
                                trackScanRegionItemViewModel.Proportion = scanRegionReportVo.Proportion.GetValueOrDefault();
                                trackScanRegionViewModel.TrackScanRegionItems.Add(trackScanRegionItemViewModel);
                                // Summed row by row: counts 5, 3 and null give a total of 5 + 3 +
                                // 0 = 8.
                                trackScanRegionViewModel.TotalScanCount =
                                    trackScanRegionViewModel.TotalScanCount+trackScanRegionItemViewModel.ScanCount;

                                // One slice per region holding a single value, its scan count,
                                // labelled with the region name.
                                var pieSeries = new LiveCharts.Wpf.PieSeries
                                {
                                    Title = trackScanRegionItemViewModel.RegionName,
                                    Values =new ChartValues<ObservableValue>
                                    {
                                        new ObservableValue(trackScanRegionItemViewModel.ScanCount)
                                    },
                                    DataLabels = true
                                };
                                trackScanRegionViewModel.SeriesCollection.Add(pieSeries);
                            }
                        }));
            }), WorkItemPriority.Normal);
            
        }

    }
}
