/*
 * Shows per-product scan counts for a chosen date range, both as a list and as a pie chart, and
 * opens the scan record page for a clicked product. The preset buttons and the custom range picker
 * write StartDateTime and EndDateTime on the page's TrackScanProductViewModel and then call
 * RefreshData. RefreshData formats both ends as yyyy-MM-dd, fetches the product report on a queued
 * work item, and rebuilds the items, the chart series and the total on the UI thread.
 */
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using Valnetia.SDK.Future;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;
using Valnetia.ViewModels.MyApp.Track;
using LiveCharts;
using LiveCharts.Wpf;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Valnetia.Pages.MyApp.Track
{
    /// <summary>
    /// TrackScanProductPage.xaml 的交互逻辑
    /// </summary>
    public partial class TrackScanProductPage : Border
    {
        #region 字段
        
        /// <summary>
        /// Set on the first Loaded event, so the default range and the initial fetch happen only
        /// once even if Loaded fires again.
        /// </summary>
        private bool rendered = false;

        #endregion

        #region 构造器

        /// <summary>
        /// TrackScanProductPage构造器
        /// </summary>
        public TrackScanProductPage()
        {
            InitializeComponent();
        }

        #endregion

        #region 日期选择

        /// <summary>
        /// Start and end are set to the same moment; only the date part reaches the service, so the
        /// range is the current day alone.
        /// </summary>
        private void RioBtnToDay_OnClick(object sender, RoutedEventArgs e)
        {
            TrackScanProductViewModel trackScanProductViewModel = this.DataContext as TrackScanProductViewModel;
            trackScanProductViewModel.StartDateTime = DateTime.Now;
            trackScanProductViewModel.EndDateTime = DateTime.Now;
            this.RefreshData();
        }

        private void RioBtnYesterday_OnClick(object sender, RoutedEventArgs e)
        {
            TrackScanProductViewModel trackScanProductViewModel = this.DataContext as TrackScanProductViewModel;
            trackScanProductViewModel.StartDateTime = DateTime.Now.AddDays(-1);
            trackScanProductViewModel.EndDateTime = DateTime.Now.AddDays(-1);
            this.RefreshData();
        }

        /// <summary>
        /// Start is seven days back and end is now; once formatted, the range runs from that date
        /// through today.
        /// </summary>
        private void RioBtnSeven_OnClick(object sender, RoutedEventArgs e)
        {
            TrackScanProductViewModel trackScanProductViewModel = this.DataContext as TrackScanProductViewModel;
            trackScanProductViewModel.StartDateTime = DateTime.Now.AddDays(-7);
            trackScanProductViewModel.EndDateTime = DateTime.Now;
            this.RefreshData();
        }

        private void RioBtnThirty_OnClick(object sender, RoutedEventArgs e)
        {
            TrackScanProductViewModel trackScanProductViewModel = this.DataContext as TrackScanProductViewModel;
            trackScanProductViewModel.StartDateTime =  DateTime.Now.AddDays(-30);
            trackScanProductViewModel.EndDateTime = DateTime.Now;
            this.RefreshData();
        }

        /// <summary>
        /// Custom only resets both ends to today and does not fetch. The fetch happens when the
        /// range picker raises its selected-range event.
        /// </summary>
        private void RioBtnCustom_OnClick(object sender, RoutedEventArgs e)
        {
            TrackScanProductViewModel trackScanProductViewModel = this.DataContext as TrackScanProductViewModel;
            trackScanProductViewModel.StartDateTime = DateTime.Now;
            trackScanProductViewModel.EndDateTime = DateTime.Now;
        }

        #endregion

        #region 自定义日期

        private void DrpOrderTime_OnSelectedRangeDate(object sender, DateRangeChangeEventArgs e)
        {
            this.RefreshData();
        }

        #endregion

        #region 数据加载

        /// <summary>
        /// 页面加载事件, 刷新数据.
        /// </summary>
        private void TrackScanProductPage_OnLoaded(object sender, RoutedEventArgs e)
        {
            if (!this.rendered)
            {
                this.rendered = true; // 设置控件已经渲染

                // 1. 初始化调研日期
                TrackScanProductViewModel trackScanProductViewModel = this.DataContext as TrackScanProductViewModel;
                // The default range is today only.
                trackScanProductViewModel.StartDateTime = DateTime.Now;
                trackScanProductViewModel.EndDateTime = DateTime.Now;

                // 2. 刷新数据 - 第1次渲染的时候刷新数据
                this.RefreshData();
            }
        }

        #endregion 

        /// <summary>
        /// Opens the scan record page filtered by the clicked row's product name and the current
        /// range; the row button's DataContext is a TrackScanProductItemViewModel. An unset
        /// StartDateTime or EndDateTime gives null through the null-conditional, and that null is
        /// still added as the parameter value.
        /// </summary>
        private void BtnScan_Click(object sender, RoutedEventArgs e)
        {
            Button button = sender as Button;
            TrackScanProductViewModel trackScanProductViewModel = this.DataContext as TrackScanProductViewModel;
            String sTime = trackScanProductViewModel.StartDateTime?.ToString("yyyy-MM-dd");
            String eTime = trackScanProductViewModel.EndDateTime?.ToString("yyyy-MM-dd");
            String productName= (button.DataContext as TrackScanProductItemViewModel).ProductName;

            Dictionary<String, String> parameters = new Dictionary<String, String>();
            parameters.Add("keyword", productName);
            parameters.Add("startTime", sTime);
            parameters.Add("endTime", eTime);

            Support.UIPage.GoToPage("TrackMainPageFrame", this, "/Pages/MyApp/Track/TrackScanRecordPage.xaml", parameters);
        }

        public void RefreshData()
        {
            TrackScanProductViewModel trackScanProductViewModel = this.DataContext as TrackScanProductViewModel;
            // Dates are formatted on the UI thread and captured, so the worker sends the range as
            // it stood when the refresh began; the time of day is dropped.
            String sTime = trackScanProductViewModel.StartDateTime?.ToString("yyyy-MM-dd");
            String eTime = trackScanProductViewModel.EndDateTime?.ToString("yyyy-MM-dd");

            TrackBusyIndicator.Show();
            FutureUtils.QueueWorkItem(() =>
            {
                BizVo<List<ScanProductReportVo>> bizVo = GBiz.TrackScanService.GetProductReport(sTime, eTime);
                this.Dispatcher.Invoke(() =>
                {
                    TrackBusyIndicator.Hide();
                });

                // On failure the app handler runs, and the existing list, chart and total stay as
                // they were, since clearing happens only on success.
                if (!bizVo.Flag)
                {
                    this.Dispatcher.Invoke(() => { return ValnetiaApp.HandleTrackRemoteResult(bizVo); });
                    return;
                }
                List<ScanProductReportVo> scanProductReportVoList = bizVo.Data;
                
                this.Dispatcher.Invoke(() =>
                {
                    // All three outputs are reset together, so the list, the pie slices and the
                    // total always describe the same response.
                    trackScanProductViewModel.TrackScanProductItems.Clear();
                    trackScanProductViewModel.SeriesCollection.Clear();
                    trackScanProductViewModel.TotalScanCount = 0;

                    foreach (ScanProductReportVo scanProductReportVo in scanProductReportVoList)
                    {
                        TrackScanProductItemViewModel trackScanProductItemViewModel = new TrackScanProductItemViewModel();
                        trackScanProductItemViewModel.ProductName = scanProductReportVo.ProductName;
                        trackScanProductItemViewModel.ScanCount = scanProductReportVo.ScanCount.GetValueOrDefault();
                        trackScanProductItemViewModel.Proportion = scanProductReportVo.Proportion.GetValueOrDefault();
                        trackScanProductViewModel.TrackScanProductItems.Add(trackScanProductItemViewModel);

                        // The total is summed here from the ScanCount values, while Proportion is
                        // copied from the service and not derived from this total. With counts 3
                        // and 5 the total is 8, and the chart gets two slices of 3 and 5 titled
                        // with their product names. A missing count becomes 0.
                        trackScanProductViewModel.TotalScanCount += trackScanProductItemViewModel.ScanCount;

                        PieSeries pieSeries = new PieSeries()
                        {
                            Title = trackScanProductItemViewModel.ProductName,
                            Values = new ChartValues<LiveCharts.Defaults.ObservableValue> { new LiveCharts.Defaults.ObservableValue(trackScanProductItemViewModel.ScanCount) },
                            DataLabels = true
                        };
                        trackScanProductViewModel.SeriesCollection.Add(pieSeries);
                    }
                });
            }, WorkItemPriority.Highest);
        }
    }
}
