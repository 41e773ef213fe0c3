/*
 * Holds per-region scan statistics for a date range: the total, a list of region items, and a pie
 * chart SeriesCollection that starts empty. Nothing here fills the chart from the items, so
 * callers update both.
 */
using System;
using System.Collections.ObjectModel;
using LiveCharts;

namespace Valnetia.ViewModels.MyApp.Track
{
    /// <summary>
    /// 按地区的扫码统计视图模型
    /// </summary>
    public class TrackScanRegionViewModel : PropertyChangedBase
    {
        private DateTime? _startDateTime;
        /// <summary>开始日期</summary>
        public DateTime? StartDateTime { get { return _startDateTime; } set { _startDateTime = value; NotifyPropertyChanged("StartDateTime"); } }

        private DateTime? _endDateTime;
        /// <summary>结束日期</summary>
        public DateTime? EndDateTime { get { return _endDateTime; } set { _endDateTime = value; NotifyPropertyChanged("EndDateTime"); } }

        /// <summary>
        /// Assigned independently of TrackScanRegionItems. No sum over the items is taken here.
        /// </summary>
        private long _totalScanCount;
        /// <summary>扫码总数</summary>
        public long TotalScanCount { get { return _totalScanCount; } set { _totalScanCount = value; NotifyPropertyChanged("TotalScanCount"); } }

        /// <summary>各地区的扫码数</summary>
        public ObservableCollection<TrackScanRegionItemViewModel> TrackScanRegionItems { get; } = new ObservableCollection<TrackScanRegionItemViewModel>();

        /// <summary>饼图序列</summary>
        public SeriesCollection SeriesCollection { get; } = new SeriesCollection();
    }
}
