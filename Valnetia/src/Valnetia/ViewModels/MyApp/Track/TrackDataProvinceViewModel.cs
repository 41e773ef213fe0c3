/*
 * Holds one province row of scan statistics: rank, region code, name and scan count, each set by
 * the caller.
 */
namespace Valnetia.ViewModels.MyApp.Track
{
    /// <summary>
    /// 一个省份的扫码数视图模型
    /// </summary>
    public class TrackDataProvinceViewModel : PropertyChangedBase
    {
        /// <summary>
        /// Rank is stored as given and not derived from ScanCount, so reordering rows does not
        /// renumber them.
        /// </summary>
        private int _rank;
        /// <summary>排名</summary>
        public int Rank { get { return _rank; } set { _rank = value; NotifyPropertyChanged("Rank"); } }

        private string _regionCode;
        /// <summary>省份代码</summary>
        public string RegionCode { get { return _regionCode; } set { _regionCode = value; NotifyPropertyChanged("RegionCode"); } }

        private string _regionName;
        /// <summary>省份名称</summary>
        public string RegionName { get { return _regionName; } set { _regionName = value; NotifyPropertyChanged("RegionName"); } }

        private long _scanCount;
        /// <summary>扫码次数</summary>
        public long ScanCount { get { return _scanCount; } set { _scanCount = value; NotifyPropertyChanged("ScanCount"); } }
    }
}
