/*
 * Holds the filter and paging state for scan records plus the loaded page: an optional date range,
 * a keyword, a page index, a page size and TrackScans. TrackScans is get-only, so it is refilled
 * in place.
 */
using System;
using System.Collections.ObjectModel;

namespace Valnetia.ViewModels.MyApp.Track
{
    /// <summary>
    /// 扫码记录视图模型
    /// </summary>
    public class TrackScanRecordViewModel : PropertyChangedBase
    {
        /// <summary>
        /// Null means no start date is set. Nothing here checks that this date comes before
        /// EndDateTime.
        /// </summary>
        private DateTime? _startDateTime;
        /// <summary>开始日期</summary>
        public DateTime? StartDateTime { get { return _startDateTime; } set { _startDateTime = value; NotifyPropertyChanged("StartDateTime"); } }

        private DateTime? _endDateTime;
        /// <summary>结束日期</summary>
        public DateTime? EndDateTime { get { return _endDateTime; } set { _endDateTime = value; NotifyPropertyChanged("EndDateTime"); } }

        private string _keyword;
        /// <summary>关键字</summary>
        public string Keyword { get { return _keyword; } set { _keyword = value; NotifyPropertyChanged("Keyword"); } }

        /// <summary>
        /// Starts at 0, the int default. Paging code decides whether that is the first page.
        /// </summary>
        private int _pageIndex;
        /// <summary>当前页</summary>
        public int PageIndex { get { return _pageIndex; } set { _pageIndex = value; NotifyPropertyChanged("PageIndex"); } }

        /// <summary>
        /// Defaults to 30 rows per page.
        /// </summary>
        private int _pageSize = 30;
        /// <summary>每页条数</summary>
        public int PageSize { get { return _pageSize; } set { _pageSize = value; NotifyPropertyChanged("PageSize"); } }

        /// <summary>扫码记录</summary>
        public ObservableCollection<TrackScanViewModel> TrackScans { get; } = new ObservableCollection<TrackScanViewModel>();
    }
}
