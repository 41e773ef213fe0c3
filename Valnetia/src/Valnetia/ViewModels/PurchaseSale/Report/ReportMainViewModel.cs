/*
 * Gathers what the purchase report page binds to: the date range and product filter, dropdown
 * lists, the data behind the LiveCharts charts (daily purchases, share per feature, yearly average
 * price, yearly volume comparison) and the shipper ranking. Scalar properties notify on each set.
 * The collection properties are plain auto-properties, so replacing one raises nothing and only
 * changes inside a collection are observed. The constructor wires the column series to
 * ToLatelyCollectVolumes. The two static temp lists are shared by every instance and outlive any
 * one page.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using LiveCharts;
using LiveCharts.Wpf;

namespace Valnetia.ViewModels.PurchaseSale.Report
{
    /// <summary>
    /// 报表页视图模型
    /// </summary>
    public class ReportMainViewModel : PropertyChangedBase
    {
        /// <summary>
        /// Nullable, so either end of the range can be left open. Nothing here checks that the
        /// start comes before the end.
        /// </summary>
        private DateTime? startDateTime;
        /// <summary>
        /// 开始日期
        /// </summary>
        public DateTime? StartDateTime
        {
            get { return startDateTime; }
            set { startDateTime = value; NotifyPropertyChanged("StartDateTime"); }
        }

        private DateTime? endDateTime;
        /// <summary>
        /// 结束日期
        /// </summary>
        public DateTime? EndDateTime
        {
            get { return endDateTime; }
            set { endDateTime = value; NotifyPropertyChanged("EndDateTime"); }
        }

        /// <summary>
        /// Only the product id string is kept, not a ProductViewModel, so getting the chosen item
        /// itself needs a lookup in Products.
        /// </summary>
        private string searchProductId;
        /// <summary>
        /// 选中的商品
        /// </summary>
        public string SearchProductId
        {
            get { return searchProductId; }
            set { searchProductId = value; NotifyPropertyChanged("SearchProductId"); }
        }

        /// <summary>
        /// 商品下拉项
        /// </summary>
        public ObservableCollection<ProductViewModel> Products { get; set; } = new ObservableCollection<ProductViewModel>();

        /// <summary>
        /// 收购商下拉项
        /// </summary>
        public ObservableCollection<ShipperViewModel> Shippers { get; set; } = new ObservableCollection<ShipperViewModel>();

        /// <summary>
        /// 每天的收购量
        /// </summary>
        public ChartValues<ReportDayCollectVolumeViewModel> ToLatelyCollectVolumes { get; set; } = new ChartValues<ReportDayCollectVolumeViewModel>();

        /// <summary>
        /// Backing field for the axis start. The start, end and scroll size are doubles, the type
        /// LiveCharts uses for axis limits.
        /// </summary>
        private double collectVolumeXMinValue;
        /// <summary>
        /// 每天收购吨数柱状图（序列的值即 ToLatelyCollectVolumes）
        /// </summary>
        public SeriesCollection ToLatelyCollectVolumeSeries { get; set; } = new SeriesCollection();

        /// <summary>
        /// 收购量图横轴起点
        /// </summary>
        public double CollectVolumeXMinValue
        {
            get { return collectVolumeXMinValue; }
            set { collectVolumeXMinValue = value; NotifyPropertyChanged("CollectVolumeXMinValue"); }
        }

        /// <summary>
        /// The notification string spells this name exactly as the property does, "Man" included. A
        /// rename has to change both together.
        /// </summary>
        private double collectVolumeXManValue;
        /// <summary>
        /// 收购量图横轴终点
        /// </summary>
        public double CollectVolumeXManValue
        {
            get { return collectVolumeXManValue; }
            set { collectVolumeXManValue = value; NotifyPropertyChanged("CollectVolumeXManValue"); }
        }

        /// <summary>
        /// The window width is a double, while CollectVolumeMaxDay counts all days as an int.
        /// Nothing here keeps the window inside that count.
        /// </summary>
        private double collectVolumeScrollSize;
        /// <summary>
        /// 收购量图一屏的天数
        /// </summary>
        public double CollectVolumeScrollSize
        {
            get { return collectVolumeScrollSize; }
            set { collectVolumeScrollSize = value; NotifyPropertyChanged("CollectVolumeScrollSize"); }
        }

        private int collectVolumeMaxDay;
        /// <summary>
        /// 收购量图的天数
        /// </summary>
        public int CollectVolumeMaxDay
        {
            get { return collectVolumeMaxDay; }
            set { collectVolumeMaxDay = value; NotifyPropertyChanged("CollectVolumeMaxDay"); }
        }

        /// <summary>
        /// 各规格收购量饼图
        /// </summary>
        public SeriesCollection FeatureVolumeSeries { get; set; } = new SeriesCollection();

        /// <summary>
        /// 饼图图例
        /// </summary>
        public ObservableCollection<DataChartPointViewModel> FeatureVolumePoints { get; set; } = new ObservableCollection<DataChartPointViewModel>();

        /// <summary>
        /// 各规格均价涨跌
        /// </summary>
        public ObservableCollection<ReportTrendFeatureAvgPriceViewModel> TrendFeatureAvgPrices { get; set; } = new ObservableCollection<ReportTrendFeatureAvgPriceViewModel>();

        /// <summary>
        /// Decimal, unlike the double chart values, so it keeps base-10 digits exactly. It needs a
        /// conversion whenever it is mixed with chart data.
        /// </summary>
        private decimal trendThirtyDayAvgPrice;
        /// <summary>
        /// 均价
        /// </summary>
        public decimal TrendThirtyDayAvgPrice
        {
            get { return trendThirtyDayAvgPrice; }
            set { trendThirtyDayAvgPrice = value; NotifyPropertyChanged("TrendThirtyDayAvgPrice"); }
        }

        /// <summary>
        /// 各年均价走势
        /// </summary>
        public SeriesCollection TrendYearPriceSeries { get; set; } = new SeriesCollection();

        /// <summary>
        /// 均价走势的日期
        /// </summary>
        public ObservableCollection<string> TrendYearPriceLabels { get; set; } = new ObservableCollection<string>();

        /// <summary>
        /// 均价走势图例
        /// </summary>
        public ObservableCollection<SeriesViewModel> TrendYearPoints { get; set; } = new ObservableCollection<SeriesViewModel>();

        /// <summary>
        /// 各年收购量对比
        /// </summary>
        public SeriesCollection ComparisonLatelyCollectVolumeSeries { get; set; } = new SeriesCollection();

        /// <summary>
        /// 收购量对比的日期
        /// </summary>
        public ObservableCollection<string> ComparisonLatelyCollectVolumeLabels { get; set; } = new ObservableCollection<string>();

        /// <summary>
        /// Same role as the daily chart's axis limits, but for the yearly comparison chart.
        /// </summary>
        private double comparisonVolumeXMinValue;
        /// <summary>
        /// 对比图横轴起点
        /// </summary>
        public double ComparisonVolumeXMinValue
        {
            get { return comparisonVolumeXMinValue; }
            set { comparisonVolumeXMinValue = value; NotifyPropertyChanged("ComparisonVolumeXMinValue"); }
        }

        private double comparisonVolumeXManValue;
        /// <summary>
        /// 对比图横轴终点
        /// </summary>
        public double ComparisonVolumeXManValue
        {
            get { return comparisonVolumeXManValue; }
            set { comparisonVolumeXManValue = value; NotifyPropertyChanged("ComparisonVolumeXManValue"); }
        }

        private double comparisonVolumeScrollSize;
        /// <summary>
        /// 对比图一屏的天数
        /// </summary>
        public double ComparisonVolumeScrollSize
        {
            get { return comparisonVolumeScrollSize; }
            set { comparisonVolumeScrollSize = value; NotifyPropertyChanged("ComparisonVolumeScrollSize"); }
        }

        /// <summary>
        /// 收购商排行
        /// </summary>
        public ObservableCollection<ReportRankingShipperViewModel> RankingShippers { get; set; } = new ObservableCollection<ReportRankingShipperViewModel>();

        /// <summary>
        /// Runs once per instance and adds only the daily column series. The other
        /// SeriesCollections start empty and are filled elsewhere.
        /// </summary>
        public ReportMainViewModel()
        {
            // Values refers to the same ChartValues instance as ToLatelyCollectVolumes, so adding
            // or clearing items there redraws the columns. Assigning a new collection to that
            // property later would leave this series on the old one.
            ToLatelyCollectVolumeSeries.Add(new ColumnSeries { Title = "收购吨数", Values = ToLatelyCollectVolumes });
        }

        /// <summary>
        /// 最近的每天收购量（横轴标签用）
        /// </summary>
        public static List<ReportDayCollectVolumeViewModel> ToLatelyCollectVolumeTempList = new List<ReportDayCollectVolumeViewModel>();

        /// <summary>
        /// 收购量对比的日期（横轴标签用）
        /// </summary>
        public static List<string> ComparisonVolumeTempList = new List<string>();
    }
}
