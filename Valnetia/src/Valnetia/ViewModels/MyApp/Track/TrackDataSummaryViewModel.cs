/*
 * Holds the state of the scan summary dashboard: an optional date range, four totals, province and
 * region collections for the map and rankings, and a line chart of scan counts per day. The
 * collections are created once behind get-only properties, so callers fill or clear them in place
 * rather than replacing them, and bound views keep their reference. The constructor wires
 * TrendSeries to the same ScanTrends instance, so adding points to ScanTrends is what updates the
 * chart.
 */
using System;
using System.Collections.ObjectModel;
using LiveCharts;
using LiveCharts.Wpf;

namespace Valnetia.ViewModels.MyApp.Track
{
    /// <summary>
    /// 数据汇总视图模型
    /// </summary>
    public class TrackDataSummaryViewModel : PropertyChangedBase
    {
        /// <summary>
        /// Null means no start date is set. EndDateTime behaves the same way.
        /// </summary>
        private DateTime? _startDateTime;
        /// <summary>开始日期</summary>
        public DateTime? StartDateTime { get { return _startDateTime; } set { _startDateTime = value; NotifyPropertyChanged("StartDateTime"); } }

        private DateTime? _endDateTime;
        /// <summary>结束日期</summary>
        public DateTime? EndDateTime { get { return _endDateTime; } set { _endDateTime = value; NotifyPropertyChanged("EndDateTime"); } }

        private long _totalScanCount;
        /// <summary>扫码总数</summary>
        public long TotalScanCount { get { return _totalScanCount; } set { _totalScanCount = value; NotifyPropertyChanged("TotalScanCount"); } }

        private long _totalScanPersonCount;
        /// <summary>扫码人数</summary>
        public long TotalScanPersonCount { get { return _totalScanPersonCount; } set { _totalScanPersonCount = value; NotifyPropertyChanged("TotalScanPersonCount"); } }

        private long _totalPrintCount;
        /// <summary>打印总数</summary>
        public long TotalPrintCount { get { return _totalPrintCount; } set { _totalPrintCount = value; NotifyPropertyChanged("TotalPrintCount"); } }

        private long _totalScanRegionCount;
        /// <summary>扫码地区数</summary>
        public long TotalScanRegionCount { get { return _totalScanRegionCount; } set { _totalScanRegionCount = value; NotifyPropertyChanged("TotalScanRegionCount"); } }

        /// <summary>各省扫码数（地图）</summary>
        public ObservableCollection<TrackDataProvinceViewModel> ScanProvinces { get; } = new ObservableCollection<TrackDataProvinceViewModel>();

        /// <summary>扫码数前十的省份</summary>
        public ObservableCollection<TrackDataProvinceViewModel> ScanProvinceRankLimits { get; } = new ObservableCollection<TrackDataProvinceViewModel>();

        /// <summary>各区县扫码排名</summary>
        public ObservableCollection<TrackDataRegionViewModel> ScanRegions { get; } = new ObservableCollection<TrackDataRegionViewModel>();

        /// <summary>
        /// ScanTrendFrom and ScanTrendTo are stored as plain numbers. Nothing here converts them to
        /// dates or checks that From is not above To.
        /// </summary>
        private long _scanTrendFrom;
        /// <summary>趋势图显示的起始日（天数）</summary>
        public long ScanTrendFrom { get { return _scanTrendFrom; } set { _scanTrendFrom = value; NotifyPropertyChanged("ScanTrendFrom"); } }

        private long _scanTrendTo;
        /// <summary>趋势图显示的结束日（天数）</summary>
        public long ScanTrendTo { get { return _scanTrendTo; } set { _scanTrendTo = value; NotifyPropertyChanged("ScanTrendTo"); } }

        /// <summary>
        /// This maximum is a double while the window bounds are long. Nothing here links it to the
        /// number of points in ScanTrends.
        /// </summary>
        private double _scrollTrendMaximum;
        /// <summary>趋势图滚动条最大值</summary>
        public double ScrollTrendMaximum { get { return _scrollTrendMaximum; } set { _scrollTrendMaximum = value; NotifyPropertyChanged("ScrollTrendMaximum"); } }

        /// <summary>扫码趋势</summary>
        public ChartValues<TrackDataScanTrendViewModel> ScanTrends { get; } = new ChartValues<TrackDataScanTrendViewModel>();

        /// <summary>趋势图序列</summary>
        public SeriesCollection TrendSeries { get; }

        public TrackDataSummaryViewModel()
        {
            // The LineSeries takes the ScanTrends instance itself as its Values, so the series and
            // the property share one collection. Because ScanTrends is get-only and cannot be
            // replaced, this link stays intact.
            TrendSeries = new SeriesCollection { new LineSeries { Title = "扫码次数", Values = ScanTrends } };
        }
    }
}
