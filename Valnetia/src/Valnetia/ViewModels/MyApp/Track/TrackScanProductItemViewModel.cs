/*
 * One product's share of scans: its name, its scan count and its proportion. Proportion is a
 * whole-number percent stored as long, so the caller drops or rounds any fraction (1 of 3 scans,
 * for example) before assignment.
 */
namespace Valnetia.ViewModels.MyApp.Track
{
    /// <summary>
    /// 一个产品的扫码数视图模型
    /// </summary>
    public class TrackScanProductItemViewModel : PropertyChangedBase
    {
        private string _productName;
        /// <summary>产品名称</summary>
        public string ProductName { get { return _productName; } set { _productName = value; NotifyPropertyChanged("ProductName"); } }

        private long _scanCount;
        /// <summary>扫码次数</summary>
        public long ScanCount { get { return _scanCount; } set { _scanCount = value; NotifyPropertyChanged("ScanCount"); } }

        private long _proportion;
        /// <summary>占比（%）</summary>
        public long Proportion { get { return _proportion; } set { _proportion = value; NotifyPropertyChanged("Proportion"); } }
    }
}
