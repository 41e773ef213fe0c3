/*
 * Drives a WPF report page that charts purchase and sale data for one product, a date range and an
 * optional set of shippers. RefreshReportData checks the filters, then queues six independent work
 * items. Each calls one ExchangeReportService query and, on success, rebuilds one block of the
 * ReportMainViewModel on the UI thread through Dispatcher.Invoke; a seventh work item waits for
 * all six, clears the scanning flag, hides the busy indicator and reports the first failure. The
 * quick-pick radio buttons and the date range picker both write StartDateTime and EndDateTime, and
 * RefreshDateTimeButton maps those dates back to a checked button. Chart updater ticks turn
 * rendered LiveCharts series into legend entries, and the product and shipper dropdowns resync
 * their lists with the server each time they open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using SeldaTro.Utils;
using Valnetia.SDK.Future;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;
using Valnetia.ViewModels;
using Valnetia.ViewModels.PurchaseSale.Report;
using LiveCharts;
using LiveCharts.Defaults;
using LiveCharts.Definitions.Series;
using LiveCharts.Wpf;
using Action = Valnetia.SDK.Future.Action;

namespace Valnetia.Pages.PurchaseSale.Report
{
    /// <summary>
    /// ReportMainPage.xaml 的交互逻辑
    /// </summary>
    public partial class ReportMainPage : Border, IPage
    {
        /// <summary>
        /// When set, DateRangePicker_OnStartDateTimeChanged returns before it touches the view
        /// model or the quick-pick buttons.
        /// </summary>
        private bool drpLoopBreak;
        /// <summary>
        /// Static, so it is shared by every ReportMainPage instance: once any instance has run the
        /// first-navigation setup in OnNavigatedTo, later instances and later navigations skip it.
        /// </summary>
        public static bool FirstRendered;
        /// <summary>
        /// True while RefreshReportData has queries in flight, so a second click on search during
        /// that time returns at once. It is cleared on a validation failure, or by the final work
        /// item once all six results are in.
        /// </summary>
        private bool scanning;


        public ReportMainPage()
        {
            InitializeComponent();

            // Maps each ReportDayCollectVolumeViewModel to a chart point whose X is its index in
            // the series and whose Y is its Tunnage as a double, so the third item plots at X = 2
            // with its tonnage as height.
            CartesianMapper<ReportDayCollectVolumeViewModel> config = LiveCharts.Configurations.Mappers.Xy<ReportDayCollectVolumeViewModel>()
                .X((dayCollectVolume, idx) => idx)
                .Y(dayCollectVolume => Convert.ToDouble(dayCollectVolume.Tunnage));

            // Charting.For registers the mapper globally in LiveCharts, so every chart holding
            // ReportDayCollectVolumeViewModel values plots through it without its own
            // configuration, including the comparison ColumnSeries built in RefreshReportData.
            Charting.For<ReportDayCollectVolumeViewModel>(config);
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
            // Only the first navigation in the process runs this setup. The flag is set before the
            // background load starts, so a quick second navigation does not queue another load.
            if (!FirstRendered)
            {
                FirstRendered = true;
                var viewModel = DataContext as ReportMainViewModel;
                DateTime now = DateTime.Now;
                // The default range is the whole current year: midnight on January 1 up to one
                // second before the next January 1, which is 23:59:59 on December 31.
                viewModel.StartDateTime = new DateTime(now.Year, 1, 1);
                viewModel.EndDateTime = new DateTime(now.Year, 1, 1).AddYears(1).AddSeconds(-1);
                // The product list and the last-used product id are fetched off the UI thread;
                // only the changes to the view-model collection are marshalled back with
                // Dispatcher.Invoke.
                FutureUtils.QueueWorkItem(() =>
                {
                    var allProductBizVo = GBiz.ProductService.GetSimpleList();
                    // On a failed call the result goes to UIHelper.HandleRemoteResult on the UI
                    // thread, and the product list is left as it was.
                    if (!allProductBizVo.Flag)
                    {
                        Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(allProductBizVo));
                        return;
                    }
                    List<ProductVo> productVoList = allProductBizVo.Data;
                    // The UsedReportProduct key holds the product id that RefreshReportData saves
                    // at each search, so the page reopens on the last product searched.
                    var lastProductId = GBiz.DataConfigService.GetDataConfigValue("UsedReportProduct");

                    Dispatcher.Invoke(() =>
                    {
                        // Products is cleared even when the server returns no products; in that
                        // case SearchProductId is left unchanged.
                        viewModel.Products.Clear();
                        if (productVoList != null && productVoList.Count > 0)
                        {
                            foreach (ProductVo productVo in productVoList)
                            {
                                var productViewModel = new ProductViewModel();
                                productViewModel.Id = productVo.Id;
                                productViewModel.Name = productVo.Name;
                                viewModel.Products.Add(productViewModel);
                            }

                            ProductViewModel lastViewModel = null;
                            // The saved product is chosen if it is still in the list. If it has
                            // gone, or nothing was saved, the first product is used.
                            // SearchProductId is set only when at least one product exists.
                            if (!string.IsNullOrWhiteSpace(lastProductId))
                            {
                                lastViewModel = viewModel.Products.FirstOrDefault(vm => vm.Id == lastProductId);
                            }
                            if (null == lastViewModel)
                            {
                                lastViewModel = viewModel.Products.FirstOrDefault();
                            }
                            if (null != lastViewModel)
                            {
                                viewModel.SearchProductId = lastViewModel.Id;
                            }
                        }
                    });
                }, WorkItemPriority.AboveNormal);
            }
        }

        /// <summary>
        /// DateRange下拉框 选择的日期发生改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DateRangePicker_OnStartDateTimeChanged(object sender, DateRangeChangeEventArgs e)
        {
            // While drpLoopBreak is set, the picker change is ignored entirely.
            if (drpLoopBreak)
            {
                return;
            }

            var viewModel = DataContext as ReportMainViewModel;
            if (viewModel != null)
            {
                // The picker's new range becomes the search range. The quick-pick buttons are then
                // re-evaluated, so a button ends up checked only when the new range matches its
                // preset by day.
                viewModel.StartDateTime = e.NewStartDateTime;
                viewModel.EndDateTime = e.NewEndDateTime;
            }

            RefreshDateTimeButton();
        }

        /// <summary>
        /// 根据下拉框给定的日期刷新快速查询日期的按钮状态
        /// </summary>
        public void RefreshDateTimeButton()
        {
            var viewModel = DataContext as ReportMainViewModel;
            // Each candidate range is compared as text, with the time parts replaced by the fixed
            // strings 00:00:00 and 23:59:59, so only calendar days count. A start of today at
            // 15:30 and an end of today at 08:00 still match the Today button.
            if (viewModel.StartDateTime.HasValue && viewModel.EndDateTime.HasValue)
            {
                string sTime = viewModel.StartDateTime.Value.ToString("yyyy-MM-dd 00:00:00");
            string eTime = viewModel.EndDateTime.Value.ToString("yyyy-MM-dd 23:59:59");

            DateTime now = DateTime.Now;
            string today = now.ToString("yyyy-MM-dd 00:00:00");
            string todayEtiem = now.ToString("yyyy-MM-dd 23:59:59");
            // Presets are checked in the order today, yesterday, month, year. The first match
            // checks its button and returns without reaching the unchecking at the end.
            if (today == sTime && eTime == todayEtiem)
            {
                RioBtnToDay.IsChecked = true;
                return;
            }

            string yesterday = now.AddDays(-1).ToString("yyyy-MM-dd 00:00:00");
            string yesterdayEtiem = now.AddDays(-1).ToString("yyyy-MM-dd 23:59:59");
            if (yesterday == sTime && eTime == yesterdayEtiem)
            {
                RioBtnYesterday.IsChecked = true;
                return;
            }

            // The first day of the month is found by moving now back by Day minus 1 days. The last
            // day comes from taking that day's midnight, adding one month and stepping back one
            // second. With now on the 15th of a 30-day month, start is the 1st and end is the 30th
            // at 23:59:59.
            string monthDayTime = now.AddDays(1 - now.Day).ToString("yyyy-MM-dd 00:00:00");
            string monthLastDayTime = now.AddDays(1 - DateTime.Now.Day).Date.AddMonths(1).AddSeconds(-1).ToString("yyyy-MM-dd 23:59:59");
            if (monthDayTime == sTime && eTime == monthLastDayTime)
            {
                RioBtnMonth.IsChecked = true;
                return;
            }

            // This is the same whole-year range that OnNavigatedTo and RioBtnYear_OnClick set, so
            // a range set by either of them checks RioBtnYear when this method runs.
            string yearDayTime = new DateTime(now.Year, 1, 1).ToString("yyyy-MM-dd 00:00:00");
            string yearLastDayTime = new DateTime(now.Year, 1, 1).AddYears(1).AddSeconds(-1).ToString("yyyy-MM-dd 23:59:59");
            if (yearDayTime == sTime && eTime == yearLastDayTime)
            {
                RioBtnYear.IsChecked = true;

                return;
            }
            }

            // Reached when either date is null or no preset matches. All four quick-pick buttons
            // are unchecked so that none of them claims a custom range.
            RioBtnToDay.IsChecked = false;
            RioBtnMonth.IsChecked = false;
            RioBtnYear.IsChecked = false;
            RioBtnYesterday.IsChecked = false;
        }

        /// <summary>
        /// 快速查询今天按钮点击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RioBtnToDay_OnClick(object sender, RoutedEventArgs e)
        {
            var viewModel = DataContext as ReportMainViewModel;
            // Both ends are set to the current moment. The time of day is dropped later, because
            // RefreshReportData formats the dates as yyyy-MM-dd and RefreshDateTimeButton compares
            // days only.
            viewModel.StartDateTime = DateTime.Now;
            viewModel.EndDateTime = DateTime.Now;
        }

        /// <summary>
        /// 快速查询昨天天按钮点击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RioBtnYesterday_OnClick(object sender, RoutedEventArgs e)
        {
            var viewModel = DataContext as ReportMainViewModel;
            // Both ends fall on yesterday; as with Today, only the calendar day is used
            // downstream.
            viewModel.StartDateTime = DateTime.Now.AddDays(-1);
            viewModel.EndDateTime = DateTime.Now.AddDays(-1);
        }

        /// <summary>
        /// 快速查询本月按钮点击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RioBtnMonth_OnClick(object sender, RoutedEventArgs e)
        {
            var viewModel = DataContext as ReportMainViewModel;
            DateTime now = DateTime.Now;
            // The start keeps the current time of day on the 1st of the month. The end is midnight
            // on the 1st plus one month minus one second, which is the last second of the month.
            // RefreshReportData keeps only the day part of each.
            viewModel.StartDateTime = now.AddDays(1 - now.Day);
            viewModel.EndDateTime = now.AddDays(1 - DateTime.Now.Day).Date.AddMonths(1).AddSeconds(-1);
        }

        /// <summary>
        /// 快速查询本年按钮点击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RioBtnYear_OnClick(object sender, RoutedEventArgs e)
        {
            var viewModel = DataContext as ReportMainViewModel;
            DateTime now = DateTime.Now;
            // This is the same whole-year range as the first-navigation default in OnNavigatedTo.
            viewModel.StartDateTime = new DateTime(now.Year, 1, 1);
            viewModel.EndDateTime = new DateTime(now.Year, 1, 1).AddYears(1).AddSeconds(-1);
        }

        /// <summary>
        /// 查询按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnSearch_Click(object sender, RoutedEventArgs e)
        {
            RefreshReportData();
        }

        /// <summary>
        /// 页面开始渲染时事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ReportMainPage_OnLoaded(object sender, RoutedEventArgs e)
        {
           
        }


        public void OnNavigatingFrom(NavigatingCancelEventArgs e)
        {
            
        }



        #region 数据获取方法
        /// <summary>
        /// 刷新界面表格数据数据
        /// </summary>
        private void RefreshReportData()
        {

            // Guards against overlapping refreshes: while queries from an earlier search are still
            // running, a new search is dropped rather than queued.
            if (scanning)
            {
                return;
            }

            scanning = true;
            var viewModel = DataContext as ReportMainViewModel;

            // Both chart scrollbars go back to 0 before the new data arrives. The X windows
            // themselves are reset to 0 through 20 by the work items that load each chart.
            SbarCollectVolume.Tag = null;
            SbarCollectVolume.Value = 0;
            SbarComparisonVolume.Tag = null;
            SbarComparisonVolume.Value = 0;

           

            // Dates are sent to the service as yyyy-MM-dd text, so any time of day in the view
            // model is discarded. A null date gives null text, which the checks below reject.
            string sTime = viewModel.StartDateTime?.ToString("yyyy-MM-dd");
            string eTime = viewModel.EndDateTime?.ToString("yyyy-MM-dd");
            string searchProductId = viewModel.SearchProductId;
            // Shipper ids are read from the combo box here on the UI thread, before any work item
            // starts; an empty selection yields an empty list.
            List<string> shipperIdList = GetSearchShipperIdList();

            // Each validation failure shows a message and clears scanning itself, because on these
            // paths the final work item that normally clears it is never queued.
            if (string.IsNullOrWhiteSpace(searchProductId))
            {
                Growl.Error("请选择一个商品");
                scanning = false;
                return;
            }

            if (string.IsNullOrWhiteSpace(sTime))
            {
                Growl.Error("请择开始时间");
                scanning = false;
                return;
            }

            if (string.IsNullOrWhiteSpace(eTime))
            {
                Growl.Error("请择结束时间");
                scanning = false;
                return;
            }

            // Saves the searched product as the last-used one for the next first navigation. This
            // write runs on its own, and nothing waits for it.
            FutureUtils.QueueWorkItem(() =>
            {
                GBiz.DataConfigService.SetDataConfig("UsedReportProduct", searchProductId);
            }, WorkItemPriority.AboveNormal);

            // The six work items below share one pattern: call one report query on a pool thread,
            // apply the data to the view model inside Dispatcher.Invoke only when Flag is true,
            // and return the BizVo so the final work item can inspect it. On a failed result, that
            // chart keeps its previous contents.
            var dayCollectVolumeWir = FutureUtils.QueueWorkItem(state =>
            {
                // The query receives the chosen start and end dates, the selected shipper ids and
                // the product id; the other five queries receive the same arguments.
                BizVo<List<ReportDayOfMonthCollectVolumeVo>> dayCollectVolumeBizVo = GBiz.ExchangeReportService.GetLastMonthCollectVolume(sTime, eTime, shipperIdList, searchProductId);
                if (dayCollectVolumeBizVo.Flag)
                {
                    List<ReportDayOfMonthCollectVolumeVo> dayCollectVolumeVos = dayCollectVolumeBizVo.Data;
                    Dispatcher.Invoke(() =>
                    {
                        // The instance collection and the static ToLatelyCollectVolumeTempList are
                        // rebuilt from the same items, so they hold identical objects in the same
                        // order.
                        viewModel.ToLatelyCollectVolumes.Clear();
                        ReportMainViewModel.ToLatelyCollectVolumeTempList.Clear();
                        foreach (var vo in dayCollectVolumeVos)
                        {
                            var temp = new ReportDayCollectVolumeViewModel()
                            {
                                MonthDay = vo.MonthDay,
                                Volume = vo.Volume,
                                Tunnage = CalcUtils.Tonnage(vo.Volume)
                            };
                            ReportMainViewModel.ToLatelyCollectVolumeTempList.Add(temp);
                            viewModel.ToLatelyCollectVolumes.Add(temp);
                        }

                        // The chart shows the first 20 points (X from 0 to 20) and stores the
                        // total count as CollectVolumeMaxDay. A 31-day result makes the scrollbar
                        // visible, while 20 points or fewer collapse it.
                        viewModel.CollectVolumeXMinValue = 0;
                        viewModel.CollectVolumeXManValue = 20;
                        viewModel.CollectVolumeScrollSize = 20;
                        viewModel.CollectVolumeMaxDay = viewModel.ToLatelyCollectVolumes.Count;
                        if (viewModel.ToLatelyCollectVolumes.Count > 20)
                        {
                            SbarCollectVolume.Visibility = Visibility.Visible;
                        }
                        else { SbarCollectVolume.Visibility = Visibility.Collapsed; }
                    });
                }

                return dayCollectVolumeBizVo;
            });

            var featureWir = FutureUtils.QueueWorkItem(state =>
            {
                BizVo<List<ReportFeatureVolumeVo>> featureBizVo = GBiz.ExchangeReportService.GetFeatureVolume(sTime, eTime, shipperIdList, searchProductId);
                if (featureBizVo.Flag)
                {
                    List<ReportFeatureVolumeVo> reportFeatureVolumeVos = featureBizVo.Data;
                    Dispatcher.Invoke(() =>
                    {
                        //防止返回的全部是0时饼图没有数据显示的情况.

                        viewModel.FeatureVolumeSeries.Clear();
                        // When every feature volume is 0, each one is rewritten to -1 on the
                        // returned objects. LabelPoint below and
                        // PieChartFeatureVolumes_UpdaterTick both turn that negative value back
                        // into 0 for display. An empty list passes All but has nothing to rewrite.
                        if (reportFeatureVolumeVos.All(x => x.Volume == 0))
                        {
                            foreach (var reportVo in reportFeatureVolumeVos)
                            {
                                reportVo.Volume = -1;
                            }
                        }

                        // Colors are assigned in feature order and wrap after six: because of
                        // colorIndex % 6, the seventh feature reuses the first color.
                        string[] colors = { "#FAAFAA", "#F1D876", "#A0DCA0", "#91D3ED", "#7996D2", "#A28FAB" };
                        int colorIndex = 0;
                        foreach (ReportFeatureVolumeVo reportFeatureVolumeVo in reportFeatureVolumeVos)
                        {
                            //create LiveCharts.Wpf.PieSeries
                            var v = new PieSeries
                            {
                                Title = reportFeatureVolumeVo.FeatureName,
                                Values = new ChartValues<ObservableValue> {
                                    new ObservableValue(Convert.ToDouble(reportFeatureVolumeVo.Volume))
                                },
                                Fill = new SolidColorBrush((Color) ColorConverter.ConvertFromString(colors[colorIndex % 6])),
                                DataLabels = true,
                                LabelPoint = (chartPoint) => {
                                    // Labels show the value and its share of the pie. A negative
                                    // Y, which is the all-zero marker set above, is labelled as 0
                                    // with 0 percent instead of its real value.
                                    return chartPoint.Y < 0 ? string.Format("{0} ({1:P})", 0, 0d) : string.Format("{0} ({1:P})", chartPoint.Y, chartPoint.Participation);
                                },

                            };
                            viewModel.FeatureVolumeSeries.Add(v);
                            colorIndex++;
                        }
                    });
                }
                return featureBizVo;
            });

            var trendFeaturePriceWir = FutureUtils.QueueWorkItem(state =>
            {
                BizVo<List<ReportTrendFeaturePriceVo>> trendFeaturePriceBizVo = GBiz.ExchangeReportService.GetTrendFeaturePrice(sTime, eTime, shipperIdList, searchProductId);
                if (trendFeaturePriceBizVo.Flag)
                {
                    List<ReportTrendFeaturePriceVo> reportTrendFeaturePriceVos = trendFeaturePriceBizVo.Data;
                    Dispatcher.Invoke(() =>
                    {
                        viewModel.TrendFeatureAvgPrices.Clear();
                        foreach (ReportTrendFeaturePriceVo reportTrendFeatureVo in reportTrendFeaturePriceVos)
                        {
                            var avgModel = new ReportTrendFeatureAvgPriceViewModel();
                            avgModel.FeatureId = reportTrendFeatureVo.FeatureId;
                            avgModel.FeatureName = reportTrendFeatureVo.FeatureName;
                            // The average price is derived by CalcUtils.DivideRoundValue from the
                            // day's total price and its volume.
                            avgModel.AvgPrice = CalcUtils.DivideRoundValue(reportTrendFeatureVo.ToDayPrice, reportTrendFeatureVo.TodayVolume);

                            // Both changes are measured as the difference from a reference price
                            // divided by that reference. The day change uses YesterdayPrice and
                            // the year change uses LastTodayPrice, each called with 2 as the last
                            // argument. For example, today 110 and yesterday 100 give 10 over 100.
                            var percent = CalcUtils.DivideRoundValue(reportTrendFeatureVo.ToDayPrice - reportTrendFeatureVo.YesterdayPrice, reportTrendFeatureVo.YesterdayPrice, 2);
                            var yearPercent = CalcUtils.DivideRoundValue(reportTrendFeatureVo.ToDayPrice - reportTrendFeatureVo.LastTodayPrice, reportTrendFeatureVo.LastTodayPrice, 2);
                            // Only the magnitude is stored in the percent properties. The
                            // direction goes to TodayStatus and LastTodayStatus: 1 for zero or
                            // growth, 0 for a fall. A change of -0.05 is therefore stored as 0.05
                            // with status 0.
                            avgModel.BeforeDayPercent = Math.Abs(percent);
                            avgModel.BeforeYearPercent = Math.Abs(yearPercent);
                            avgModel.TodayStatus = percent >= 0 ? 1 : 0;
                            avgModel.LastTodayStatus = yearPercent >= 0 ? 1 : 0;

                            viewModel.TrendFeatureAvgPrices.Add(avgModel);
                        }
                    });
                }
                return trendFeaturePriceBizVo;
            });

            var trendPriceWir = FutureUtils.QueueWorkItem(state =>
            {
                // The last argument is the feature id. This call passes null, while
                // ListBoxTrendFeature_OnSelectionChanged passes the selected feature's id to
                // redraw the same chart.
                BizVo<ReportTrendSummaryVo> trendPriceBizVo = GBiz.ExchangeReportService.GetTrendThirtyAvgPrice(sTime, eTime, shipperIdList, searchProductId, null);
                if (trendPriceBizVo.Flag)
                {
                    ReportTrendSummaryVo trendSummaryVo = trendPriceBizVo.Data;
                    Dispatcher.Invoke(() =>
                    {
                        List<ReportYearSummaryVo> yearSummaryVos = trendSummaryVo.YearSummaryList;

                        viewModel.TrendYearPriceSeries.Clear();
                        viewModel.TrendYearPriceLabels.Clear();
                        viewModel.TrendThirtyDayAvgPrice = trendSummaryVo.TotalAvgPrice;


                        // monthList gathers each MM.dd label once, in the order first met across
                        // the years, and becomes the X labels after all series are built; a day
                        // that appears in two years adds one label.
                        var monthList = new List<string>();

                        foreach (ReportYearSummaryVo reportYearSummaryVo in yearSummaryVos)
                        {
                            List<ReportMonthDaySummaryVo> reportMonthDaySummaryVos = reportYearSummaryVo.MonthDaySummaryList;

                            var values = new ChartValues<double>();
                            foreach (ReportMonthDaySummaryVo reportMonthDaySummaryVo in reportMonthDaySummaryVos)
                            {
                                string mdStr = reportMonthDaySummaryVo.MonthDay.ToString("MM.dd");

                                if (!monthList.Contains(mdStr))
                                {
                                    monthList.Add(mdStr);
                                }

                                // AvgPrice is recomputed from Price and Volume and written back
                                // onto the returned object before it is plotted.
                                reportMonthDaySummaryVo.AvgPrice = CalcUtils.DivideRoundValue(reportMonthDaySummaryVo.Price, reportMonthDaySummaryVo.Volume);
                                values.Add(Convert.ToDouble(reportMonthDaySummaryVo.AvgPrice));
                            }

                            // There is one line per year, titled with the year followed by 年. Its
                            // points follow the server's order for that year and are plotted by
                            // position.
                            var lineSeries = new LineSeries()
                            {
                                Title = reportYearSummaryVo.Year + "年",
                                Values = values
                            };

                            viewModel.TrendYearPriceSeries.Add(lineSeries);
                        }

                        foreach (string mdStr in monthList)
                        {
                            viewModel.TrendYearPriceLabels.Add(mdStr);
                        }
                    });

                }
                return trendPriceBizVo;
            });

            var comparisonWir = FutureUtils.QueueWorkItem(state =>
            {
                BizVo<List<ReportYearCollectVolumeVo>> comparisonBizVo = GBiz.ExchangeReportService.GetCollectVolumeComparison(sTime, eTime, shipperIdList, searchProductId);
                if (comparisonBizVo.Flag)
                {
                    List<ReportYearCollectVolumeVo> reportYearCollectVolumeLists = comparisonBizVo.Data;
                    Dispatcher.Invoke(() =>
                    {
                        viewModel.ComparisonLatelyCollectVolumeLabels.Clear();
                        viewModel.ComparisonLatelyCollectVolumeSeries.Clear();
                        // The comparison labels, the series and the static
                        // ComparisonVolumeTempList are cleared together, so an empty result leaves
                        // the chart blank instead of showing the previous search.
                        ReportMainViewModel.ComparisonVolumeTempList.Clear();

                        // CollectVolumeMaxDay is the same property that the daily collect work
                        // item sets. Both work items run at the same time, so its final value
                        // comes from whichever dispatcher callback runs last.
                        viewModel.CollectVolumeMaxDay = 0;
                        SbarComparisonVolume.Visibility = Visibility.Collapsed;
                        if (reportYearCollectVolumeLists != null && reportYearCollectVolumeLists.Count > 0)
                        {
                            // X labels come only from the first year's days. Each year's columns
                            // are placed by index, so the i-th column of every year sits under
                            // label i. More than 20 days makes the comparison scrollbar visible.
                            List<ReportDayOfMonthCollectVolumeVo> monthDayList = reportYearCollectVolumeLists[0].DayOfMonthCollectVolumes;
                            foreach (var monthDayVo in monthDayList)
                            {
                                ReportMainViewModel.ComparisonVolumeTempList.Add(monthDayVo.MonthDay.ToString("MM.dd"));
                            }
                            viewModel.CollectVolumeMaxDay = monthDayList.Count;
                            if (monthDayList.Count > 20)
                            {
                                SbarComparisonVolume.Visibility = Visibility.Visible;
                            }

                            foreach (ReportYearCollectVolumeVo reportYearCollectVolumeVo in reportYearCollectVolumeLists)
                            {
                                // The values are ReportDayCollectVolumeViewModel items, so column
                                // height is Tunnage through the mapper registered in the
                                // constructor.
                                var line = new ColumnSeries()
                                {
                                    Title = reportYearCollectVolumeVo.Year,
                                    Values = new ChartValues<ReportDayCollectVolumeViewModel>()
                                };
                                foreach (ReportDayOfMonthCollectVolumeVo reportDayInMonth in reportYearCollectVolumeVo.DayOfMonthCollectVolumes)
                                {
                                    var temp = new ReportDayCollectVolumeViewModel();
                                    temp.MonthDay = reportDayInMonth.MonthDay;
                                    temp.Volume = reportDayInMonth.Volume;
                                    temp.Tunnage = CalcUtils.Tonnage(reportDayInMonth.Volume);
                                    line.Values.Add(temp);
                                }

                                viewModel.ComparisonLatelyCollectVolumeSeries.Add(line);
                            }
                        }

                        // The 0 to 20 window reset runs even for an empty result.
                        viewModel.ComparisonVolumeXMinValue = 0;
                        viewModel.ComparisonVolumeXManValue = 20;
                        viewModel.ComparisonVolumeScrollSize = 20;
                    });
                }
                return comparisonBizVo;
            });

            // Rank, shipper name, and collect and sale volumes and tonnages are copied exactly as
            // the server gives them; nothing is derived here.
            var rankWir = FutureUtils.QueueWorkItem(state =>
            {
            BizVo<List<ReportRankingShipperVo>> rankBizVo = GBiz.ExchangeReportService.GetRankingShipper(sTime, eTime, shipperIdList, searchProductId);
            if (rankBizVo.Flag)
            {
                List<ReportRankingShipperVo> saleOrderDescVoList = rankBizVo.Data;
                Dispatcher.Invoke(() =>
                {
                    viewModel.RankingShippers.Clear();
                    foreach (ReportRankingShipperVo reportRankingShipperVo in saleOrderDescVoList)
                    {
                        var model = new ReportRankingShipperViewModel();
                        model.Rank = reportRankingShipperVo.Rank;
                        model.ShipperName = reportRankingShipperVo.ShipperName;
                        model.CollectVolume = reportRankingShipperVo.CollectVolume;

                        model.CollectTunnage = reportRankingShipperVo.CollectTonnage;
                        model.SaleVolume = reportRankingShipperVo.SaleVolume;
                        model.SaleTunnage = reportRankingShipperVo.SaleTonnage;
                        viewModel.RankingShippers.Add(model);
                    }
                });
            }
            return rankBizVo;
        });


            // Shown on the UI thread after all six queries are queued; only the waiting work item
            // below hides it.
            BusyIndicator.Show();        
            FutureUtils.QueueWorkItem(() =>
            {
                // GetResult blocks this pool thread until each query has returned. Each query
                // applies its UI update with a synchronous Invoke before returning, so by the end
                // of these lines all six updates have finished.
                var dayCollectVolumeBizVo = dayCollectVolumeWir.GetResult() as BizVo<List<ReportDayOfMonthCollectVolumeVo>>;
                var featureBizVo = featureWir.GetResult() as BizVo<List<ReportFeatureVolumeVo>>;
                var trendFeaturePriceBizVo = trendFeaturePriceWir.GetResult() as BizVo<List<ReportTrendFeaturePriceVo>>;
                var trendPriceBizVo = trendPriceWir.GetResult() as BizVo<ReportTrendSummaryVo>;
                var comparisonBizVo = comparisonWir.GetResult() as BizVo<List<ReportYearCollectVolumeVo>>;
                var rankBizVo = rankWir.GetResult() as BizVo<List<ReportRankingShipperVo>>;
                // scanning is cleared before any error is reported, so a new search is allowed
                // even after a query failed.
                scanning = false;

                // The indicator is hidden before the results are checked, so it clears even when
                // an early return follows.
                Dispatcher.Invoke(() =>
                {
                    BusyIndicator.Hide();
                });
                
                // Results are checked in the order the queries were queued, and only the first
                // failure is reported. Any later failures are not shown, and charts from
                // successful queries keep their new data.
                if (!dayCollectVolumeBizVo.Flag)
                {
                    Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(dayCollectVolumeBizVo));
                    return;
                }

                if (!featureBizVo.Flag)
                {
                    Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(featureBizVo));
                    return;
                }

                if (!trendFeaturePriceBizVo.Flag)
                {
                    Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(trendFeaturePriceBizVo));
                    return;
                }

                if (!trendPriceBizVo.Flag)
                {
                    Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(trendPriceBizVo));
                    return;
                }

                if (!comparisonBizVo.Flag)
                {
                    Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(comparisonBizVo));
                    return;
                }

                if (!rankBizVo.Flag)
                {
                    Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(rankBizVo));
                    return;
                }
            }, WorkItemPriority.AboveNormal);
        }


        /// <summary>
        /// 饼状图 部分 定位xml格式的 绑定 chart数据 
        /// </summary>
        /// <param name="sender"></param>
        private void PieChartFeatureVolumes_UpdaterTick(object sender)
        {
            var viewModel = DataContext as ReportMainViewModel;
            // Flattens every rendered pie series into its chart points. Each PieSeries built in
            // RefreshReportData holds one value, so there is one point per feature slice.
            IList<ChartPoint> chartPoints = PieChartFeatureVolumes.ActualSeries.SelectMany((x => x.ActualValues.GetPoints(x))).ToList();
            // The legend collection is rebuilt from scratch on each tick.
            viewModel.FeatureVolumePoints.Clear();
            if (chartPoints != null && chartPoints.Count > 0)
            {
                foreach (var chartPoint in chartPoints)
                {
                    var pointVm = new DataChartPointViewModel();
                    // A series without a point geometry gets a short horizontal line path as its
                    // legend marker.
                    pointVm.PointGeometry = ((Series)chartPoint.SeriesView).PointGeometry ?? Geometry.Parse("M0,0 L1,0");
                    pointVm.Stroke = ((Series)chartPoint.SeriesView).Stroke;
                    pointVm.StrokeThickness = ((Series)chartPoint.SeriesView).StrokeThickness;
                    // The legend swatch uses PointForeground for IFondeable series that are not
                    // stacked area views, and the series Fill for all others.
                    pointVm.Fill = (chartPoint.SeriesView is IFondeable &&
                                   !(chartPoint.SeriesView is IVerticalStackedAreaSeriesView) &&
                                   !(chartPoint.SeriesView is IStackedAreaSeriesView))
                        ? ((IFondeable)chartPoint.SeriesView).PointForeground
                        : ((Series)chartPoint.SeriesView).Fill;
                    pointVm.Title = ((Series)chartPoint.SeriesView).Title;

                    // A negative Y is the all-zero marker written in RefreshReportData, so the
                    // legend shows 0 as both value and participation instead of -1.
                    if (chartPoint.Y < 0)
                    {
                        pointVm.Participation = 0;
                        pointVm.DataValue = 0;
                    }
                    else
                    {
                        pointVm.Participation = chartPoint.Participation;
                        pointVm.DataValue = chartPoint.Y;
                    }
                    viewModel.FeatureVolumePoints.Add(pointVm);
                }
            }
        }


        /// <summary>
        /// 控制鼠标滚轮的相应值
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ListBox_PreviewMouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            // Wheel input over the list is forwarded to the page's scrollViewer at a third of the
            // wheel delta, using integer division. A delta of 120 moves it 40 units, and a
            // positive delta scrolls up.
            scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset - e.Delta / 3);
        }

        /// <summary>
        /// 数据网格的鼠标滚动事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DataGrid_PreviewMouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            // Same forwarding as ListBox_PreviewMouseWheel, so data grids also scroll the page by
            // Delta / 3.
            scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset - e.Delta / 3);
        }

        /// <summary>
        /// 最近30天表格图标单次加载的方法
        /// </summary>
        /// <param name="sender"></param>
        private void CartesianChartTrend_OnUpdaterTick(object sender)
        {
            var viewModel = DataContext as ReportMainViewModel;
            List<ISeriesView> seriesViews = CartesianChartTrend.ActualSeries.ToList();
            // Legend entries are rebuilt only when the number of rendered series differs from the
            // stored count. A redraw with the same number of years keeps the existing entries and
            // titles.
            if (seriesViews.Count != viewModel.TrendYearPoints.Count)
            {
                viewModel.TrendYearPoints.Clear();
                if (seriesViews != null && seriesViews.Count > 0)
                {
                    foreach (var seriesView in seriesViews)
                    {
                        var temp = new LiveCharts.Wpf.SeriesViewModel
                        {
                            PointGeometry = ((Series)seriesView).PointGeometry ?? Geometry.Parse("M0,0 L1,0"),
                            Fill = (seriesView is IFondeable &&
                                    !(seriesView is IVerticalStackedAreaSeriesView) &&
                                    !(seriesView is IStackedAreaSeriesView))
                                ? ((IFondeable)seriesView).PointForeground
                                : ((Series)seriesView).Fill,
                            Stroke = ((Series)seriesView).Stroke,
                            StrokeThickness = ((Series)seriesView).StrokeThickness,
                            Title = ((Series)seriesView).Title
                        };
                        viewModel.TrendYearPoints.Add(temp);
                    }
                }
            }
        }

        /// <summary>
        /// 最近30天表格图标滚动条移动的方法
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SbarCollectVolume_Scroll(object sender, System.Windows.Controls.Primitives.ScrollEventArgs e)
        {
            var viewModel = DataContext as ReportMainViewModel;
            // The scrollbar value marks the right edge of a window that is ScrollSize points wide:
            // NewValue 25.7 with size 20 gives XMin 5 and XMax 25. Math.Floor runs first, so the
            // bounds are always whole numbers.
            var minValue = Convert.ToInt32(Math.Floor(e.NewValue)) - viewModel.CollectVolumeScrollSize;
            viewModel.CollectVolumeXManValue = minValue + viewModel.CollectVolumeScrollSize;
            viewModel.CollectVolumeXMinValue = minValue;
        }

        //SbarComparisonVolume_Scroll
        private void SbarComparisonVolume_Scroll(object sender, System.Windows.Controls.Primitives.ScrollEventArgs e)
        {
            var viewModel = DataContext as ReportMainViewModel;
            // Same window arithmetic as SbarCollectVolume_Scroll, applied to the comparison
            // chart's own min, max and size properties.
            var minValue = Convert.ToInt32(Math.Floor(e.NewValue)) - viewModel.ComparisonVolumeScrollSize;
            viewModel.ComparisonVolumeXManValue = minValue + viewModel.ComparisonVolumeScrollSize;
            viewModel.ComparisonVolumeXMinValue = minValue;
        }

        /// <summary>
        /// 重置按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnReset_OnClick(object sender, RoutedEventArgs e)
        {
            var viewModel = DataContext as ReportMainViewModel;
            // Reset makes today the range and checks the Today button directly, since this path
            // does not go through RefreshDateTimeButton.
            viewModel.StartDateTime = DateTime.Now;
            viewModel.EndDateTime = DateTime.Now;
            RioBtnToDay.IsChecked = true;

            ChkCboShippers.SelectedValue = "000000";
        }
        /// <summary>
        /// 获得当前选中的 货主的ID列表
        /// </summary>
        /// <returns></returns>
        private List<string> GetSearchShipperIdList()
        {
            // Only items that are ShipperViewModel instances contribute an id; with nothing
            // selected, the list is empty.
            return ChkCboShippers.SelectedItems.OfType<ShipperViewModel>().Select(s => s.Id).ToList();
        }


        /// <summary>
        /// 选中特征. 及时获取数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ListBoxTrendFeature_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Reacts only to additions: a change with no added item leaves the trend chart as it
            // is. The first added item supplies the feature id.
            if (e.AddedItems != null && e.AddedItems.Count > 0)
            {
                var model = e.AddedItems[0] as ReportTrendFeatureAvgPriceViewModel;
                string searchFeatureId = model.FeatureId;

                var viewModel = DataContext as ReportMainViewModel;
                string sTime = viewModel.StartDateTime?.ToString("yyyy-MM-dd");
                string eTime = viewModel.EndDateTime?.ToString("yyyy-MM-dd");
                string searchProductId = viewModel.SearchProductId;
                List<string> shipperIdList = GetSearchShipperIdList();

                // These are the same product and date checks as RefreshReportData, but without the
                // scanning guard or the busy indicator, so this can run while a full refresh is in
                // progress.
                if (string.IsNullOrWhiteSpace(searchProductId))
                {
                    Growl.Error("请选择一个商品");
                    return;
                }

                if (string.IsNullOrWhiteSpace(sTime))
                {
                    Growl.Error("请择开始时间");
                    return;
                }

                if (string.IsNullOrWhiteSpace(eTime))
                {
                    Growl.Error("请择结束时间");
                    return;
                }

                // The query runs on the thread pool, and the continuation runs on the
                // synchronization context captured here on the UI thread, so the view-model
                // updates below need no Dispatcher call.
                Task.Run(() => GBiz.ExchangeReportService.GetTrendThirtyAvgPrice(sTime, eTime, shipperIdList, searchProductId, searchFeatureId)).ContinueWith((task) =>
                {
                    if (task.IsCompleted)
                    {
                        BizVo<ReportTrendSummaryVo> trendPriceBizVo = task.Result;
                        if (trendPriceBizVo.Flag)
                        {
                            ReportTrendSummaryVo trendSummaryVo = trendPriceBizVo.Data;
                            {
                                List<ReportYearSummaryVo> yearSummaryVos = trendSummaryVo.YearSummaryList;

                                // Rebuilds the trend line chart the same way the trend-price work
                                // item in RefreshReportData does, but from the result fetched with
                                // the selected feature id.
                                viewModel.TrendYearPriceSeries.Clear();
                                viewModel.TrendYearPriceLabels.Clear();
                                viewModel.TrendThirtyDayAvgPrice = trendSummaryVo.TotalAvgPrice;


                                var monthList = new List<string>();

                                foreach (ReportYearSummaryVo reportYearSummaryVo in yearSummaryVos)
                                {
                                    List<ReportMonthDaySummaryVo> reportMonthDaySummaryVos = reportYearSummaryVo.MonthDaySummaryList;

                                    var values = new ChartValues<double>();
                                    foreach (ReportMonthDaySummaryVo reportMonthDaySummaryVo in reportMonthDaySummaryVos)
                                    {
                                        string mdStr = reportMonthDaySummaryVo.MonthDay.ToString("MM.dd");

                                        if (!monthList.Contains(mdStr))
                                        {
                                            monthList.Add(mdStr);
                                        }

                                        reportMonthDaySummaryVo.AvgPrice = CalcUtils.DivideRoundValue(reportMonthDaySummaryVo.Price, reportMonthDaySummaryVo.Volume);
                                        values.Add(Convert.ToDouble(reportMonthDaySummaryVo.AvgPrice));
                                    }

                                    var lineSeries = new LineSeries()
                                    {
                                        Title = reportYearSummaryVo.Year + "年",
                                        Values = values
                                    };

                                    viewModel.TrendYearPriceSeries.Add(lineSeries);
                                }

                                foreach (string mdStr in monthList)
                                {
                                    viewModel.TrendYearPriceLabels.Add(mdStr);
                                }
                            }
                        }
                        else
                        {
                            // A failure here is reported directly, because the continuation
                            // already runs on the UI thread.
                            UIHelper.HandleRemoteResult(trendPriceBizVo);
                        }
                    }
                }, System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());
            }
        }


        private void ChkCboShippers_OnDropDownOpened(object sender, EventArgs e)
        {
            var viewModel = DataContext as ReportMainViewModel;
            // IsLoading is set when the dropdown opens. The dispatched callback clears it before
            // checking the result, so a failed load also ends the loading state.
            ChkCboShippers.IsLoading = true;
            FutureUtils.QueueWorkItem(() =>
            {
                var simpleListBizVo = GBiz.ShipperService.GetSimpleList();
                // BeginInvoke queues the update without blocking the pool thread.
                Dispatcher.BeginInvoke(new System.Action(() =>
                {
                    ChkCboShippers.IsLoading = false; if (!simpleListBizVo.Flag) { return; }
                    List<ShipperVo> shipperVos = simpleListBizVo.Data;
                    if (shipperVos != null && shipperVos.Count > 0)
                    {
                        foreach (var shipperVo in shipperVos)
                        {
                            // Merges by Id rather than rebuilding: existing ShipperViewModel
                            // objects stay as they are, and only shippers new on the server are
                            // added.
                            var hasExist = viewModel.Shippers.Any(x => x.Id == shipperVo.Id);
                            if (!hasExist)
                            {
                                var shipperViewModel = new ShipperViewModel();
                                shipperViewModel.Id = shipperVo.Id;
                                shipperViewModel.Name = shipperVo.Name;
                                viewModel.Shippers.Add(shipperViewModel);
                            }
                        }

                        // A snapshot is iterated because Shippers is changed inside the loop. Any
                        // shipper whose Id is absent from the server list is removed. An empty or
                        // null server list skips both passes and leaves the current shippers in
                        // place.
                        var delSVList = viewModel.Shippers.ToList();
                        foreach (ShipperViewModel delSV in delSVList)
                        {
                            var found = shipperVos.All(x => x.Id != delSV.Id);
                            if (found)
                            {
                                viewModel.Shippers.Remove(delSV);
                            }
                        }
                    }
                }));
            }, WorkItemPriority.AboveNormal);
        }

        private void ChkCboProducts_OnDropDownOpened(object sender, EventArgs e)
        {
            var viewModel = DataContext as ReportMainViewModel;
            ChkCboProducts.IsLoading = true;
            FutureUtils.QueueWorkItem(() =>
            {
                var allProductBizVo = GBiz.ProductService.GetSimpleList();
                // The loading state is cleared with a synchronous Invoke before the flag check, so
                // a failed load also ends it and leaves Products untouched.
                Dispatcher.Invoke(() => ChkCboProducts.IsLoading = false);
                if (!allProductBizVo.Flag)
                {
                    return;
                }
                List<ProductVo> productVoList = allProductBizVo.Data;
                Dispatcher.Invoke(() =>
                {
                    // needUpdate becomes true if the server has any id not in the current list, or
                    // the current list has any id the server lacks. Identical id sets leave
                    // Products alone, whatever their order.
                    var productViewModelList = viewModel.Products.ToList();
                    bool needUpdate = false;
                    if (null != productVoList && productVoList.Count > 0)
                    {

                        //update add
                        foreach (ProductVo productVo in productVoList)
                        {
                            var found = productViewModelList.Any(x => x.Id == productVo.Id);
                            if (!found)
                            {
                                needUpdate = true;
                                break;
                            }
                        }

                        foreach (ProductViewModel productViewModel in productViewModelList)
                        {
                            var found = productVoList.All(x => x.Id != productViewModel.Id);
                            if (found)
                            {
                                needUpdate = true;
                                break;
                            }
                        }
                    }
                    else if (null != productViewModelList && productViewModelList.Count > 0)
                    {
                        // An empty or null server result clears a non-empty list.
                        needUpdate = true;
                    }

                    if (needUpdate)
                    {
                        // On any difference the whole list is rebuilt in server order, replacing
                        // every ProductViewModel; SearchProductId is not touched here.
                        viewModel.Products.Clear();
                        if (productVoList != null && productVoList.Count > 0)
                        {
                            foreach (ProductVo productVo in productVoList)
                            {
                                var productViewModel = new ProductViewModel();
                                productViewModel.Id = productVo.Id;
                                productViewModel.Name = productVo.Name;
                                viewModel.Products.Add(productViewModel);
                            }
                        }
                    }
                });
            }, WorkItemPriority.AboveNormal);
        }
    }
    #endregion

}
