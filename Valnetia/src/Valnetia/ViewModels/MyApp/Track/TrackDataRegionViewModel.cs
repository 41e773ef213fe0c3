/*
 * Holds one district row of scan statistics, with its province, address text, rank, scan count and
 * percentage share, each stored as given.
 */
namespace Valnetia.ViewModels.MyApp.Track
{
    /// <summary>
    /// 一个区县的扫码数视图模型
    /// </summary>
    public class TrackDataRegionViewModel : PropertyChangedBase
    {
        /// <summary>
        /// Rank is a stored value, independent of ScanCount and of the row's position.
        /// </summary>
        private int _rank;
        /// <summary>排名</summary>
        public int Rank { get { return _rank; } set { _rank = value; NotifyPropertyChanged("Rank"); } }

        private string _provinceCode;
        /// <summary>省份代码</summary>
        public string ProvinceCode { get { return _provinceCode; } set { _provinceCode = value; NotifyPropertyChanged("ProvinceCode"); } }

        private string _provinceName;
        /// <summary>省份名称</summary>
        public string ProvinceName { get { return _provinceName; } set { _provinceName = value; NotifyPropertyChanged("ProvinceName"); } }

        /// <summary>
        /// Address is free text and is not built from the province fields in this class.
        /// </summary>
        private string _address;
        /// <summary>地区</summary>
        public string Address { get { return _address; } set { _address = value; NotifyPropertyChanged("Address"); } }

        private long _scanCount;
        /// <summary>扫码次数</summary>
        public long ScanCount { get { return _scanCount; } set { _scanCount = value; NotifyPropertyChanged("ScanCount"); } }

        /// <summary>
        /// Proportion is a long, so it holds only whole percentages. Nothing here computes it from
        /// ScanCount, so it must be supplied with the other values.
        /// </summary>
        private long _proportion;
        /// <summary>占比（%）</summary>
        public long Proportion { get { return _proportion; } set { _proportion = value; NotifyPropertyChanged("Proportion"); } }
    }
}
