/*
 * Holds one line of a stock order snapshot in a trace record: the product and its spec by id and
 * name, plus the single-piece weight, the count and the total weight. Each displayed value has a
 * matching bool flag marking whether it changed. Every flag is a plain stored property that starts
 * false and is set by whoever fills the line. Each setter stores the value and calls
 * NotifyPropertyChanged with its name.
 */
namespace Valnetia.ViewModels.MyApp.Order
{
    /// <summary>
    /// 库存订单明细视图模型
    /// </summary>
    public class OrderTraceStockOrderItemViewModel : PropertyChangedBase
    {
        /// <summary>
        /// Id, ProductId and ProductFeatureId have no change flag.
        /// </summary>
        private string _id;
        /// <summary>明细ID</summary>
        public string Id { get { return _id; } set { _id = value; NotifyPropertyChanged("Id"); } }

        private string _productId;
        /// <summary>商品ID</summary>
        public string ProductId { get { return _productId; } set { _productId = value; NotifyPropertyChanged("ProductId"); } }

        private string _productName;
        /// <summary>商品名称</summary>
        public string ProductName { get { return _productName; } set { _productName = value; NotifyPropertyChanged("ProductName"); } }

        private bool _productNameChanged;
        /// <summary>商品名称改变状态</summary>
        public bool ProductNameChanged { get { return _productNameChanged; } set { _productNameChanged = value; NotifyPropertyChanged("ProductNameChanged"); } }

        private string _productFeatureId;
        /// <summary>规格ID</summary>
        public string ProductFeatureId { get { return _productFeatureId; } set { _productFeatureId = value; NotifyPropertyChanged("ProductFeatureId"); } }

        private string _productFeatureName;
        /// <summary>规格名称</summary>
        public string ProductFeatureName { get { return _productFeatureName; } set { _productFeatureName = value; NotifyPropertyChanged("ProductFeatureName"); } }

        private bool _productFeatureNameChanged;
        /// <summary>规格改变状态</summary>
        public bool ProductFeatureNameChanged { get { return _productFeatureNameChanged; } set { _productFeatureNameChanged = value; NotifyPropertyChanged("ProductFeatureNameChanged"); } }

        /// <summary>
        /// SingleVolume, Amount and Volume are nullable, so a line can leave any of them unknown.
        /// </summary>
        private double? _singleVolume;
        /// <summary>单件重量</summary>
        public double? SingleVolume { get { return _singleVolume; } set { _singleVolume = value; NotifyPropertyChanged("SingleVolume"); } }

        private bool _singleVolumeChanged;
        /// <summary>单件重量改变状态</summary>
        public bool SingleVolumeChanged { get { return _singleVolumeChanged; } set { _singleVolumeChanged = value; NotifyPropertyChanged("SingleVolumeChanged"); } }

        private long? _amount;
        /// <summary>数量</summary>
        public long? Amount { get { return _amount; } set { _amount = value; NotifyPropertyChanged("Amount"); } }

        private bool _amountChanged;
        /// <summary>数量改变状态</summary>
        public bool AmountChanged { get { return _amountChanged; } set { _amountChanged = value; NotifyPropertyChanged("AmountChanged"); } }

        /// <summary>
        /// Volume is stored, not computed from SingleVolume times Amount; a line with 2.5 per piece
        /// and 4 pieces holds 10 only if the caller sets that value.
        /// </summary>
        private double? _volume;
        /// <summary>重量</summary>
        public double? Volume { get { return _volume; } set { _volume = value; NotifyPropertyChanged("Volume"); } }

        private bool _volumeChanged;
        /// <summary>重量改变状态</summary>
        public bool VolumeChanged { get { return _volumeChanged; } set { _volumeChanged = value; NotifyPropertyChanged("VolumeChanged"); } }
    }
}
