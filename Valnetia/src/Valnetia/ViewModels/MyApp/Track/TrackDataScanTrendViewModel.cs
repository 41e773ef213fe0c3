/*
 * One point of the daily scan trend: the date and the number of scans on it. Each setter passes
 * its own property name to NotifyPropertyChanged, so a bound chart refreshes.
 */
using System;

namespace Valnetia.ViewModels.MyApp.Track
{
    /// <summary>
    /// 扫码趋势（一天）视图模型
    /// </summary>
    public class TrackDataScanTrendViewModel : PropertyChangedBase
    {
        private DateTime _scanTime;
        /// <summary>日期</summary>
        public DateTime ScanTime { get { return _scanTime; } set { _scanTime = value; NotifyPropertyChanged("ScanTime"); } }

        private long _scanCount;
        /// <summary>扫码次数</summary>
        public long ScanCount { get { return _scanCount; } set { _scanCount = value; NotifyPropertyChanged("ScanCount"); } }
    }
}
