/*
 * One region's share of scans: its code, its name, its scan count and a whole-number percent.
 */
namespace Valnetia.ViewModels.MyApp.Track
{
    /// <summary>
    /// 一个地区的扫码数视图模型
    /// </summary>
    public class TrackScanRegionItemViewModel : PropertyChangedBase
    {
        /// <summary>
        /// The code and the name are set separately, and nothing here keeps them consistent.
        /// </summary>
        private string _regionCode;
        /// <summary>地区代码</summary>
        public string RegionCode { get { return _regionCode; } set { _regionCode = value; NotifyPropertyChanged("RegionCode"); } }

        private string _regionName;
        /// <summary>地区名称</summary>
        public string RegionName { get { return _regionName; } set { _regionName = value; NotifyPropertyChanged("RegionName"); } }

        private long _scanCount;
        /// <summary>扫码次数</summary>
        public long ScanCount { get { return _scanCount; } set { _scanCount = value; NotifyPropertyChanged("ScanCount"); } }

        /// <summary>
        /// Stored as long, so a share such as 2 of 7 scans (about 28.6%) is held as a whole number
        /// chosen by the caller.
        /// </summary>
        private long _proportion;
        /// <summary>占比（%）</summary>
        public long Proportion { get { return _proportion; } set { _proportion = value; NotifyPropertyChanged("Proportion"); } }
    }
}
