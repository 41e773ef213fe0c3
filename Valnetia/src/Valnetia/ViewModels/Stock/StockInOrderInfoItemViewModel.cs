/*
 * Holds one product line of a stock-in order detail as bindable properties: sequence, line and
 * product identifiers with names, quantity, per-piece weight, weight and tonnage. Every setter
 * only stores the value and calls NotifyPropertyChanged with the property's own name. Nothing is
 * derived here, so unlike StockOutItemViewModel, Volume is not recalculated when Amount or
 * SingleVolume changes. StockOutOrderInfoItemViewModel reuses this class unchanged.
 */
namespace Valnetia.ViewModels.Stock
{
    /// <summary>
    /// 入库单详情商品行
    /// </summary>
    public class StockInOrderInfoItemViewModel : PropertyChangedBase
    {
        /// <summary>
        /// The sequence number is text, so any ordering by it compares strings, where "10" comes
        /// before "2".
        /// </summary>
        private string sequence;
        private string id;
        private string productId;
        private string productName;
        private string productFeatureId;
        private string productFeatureName;
        /// <summary>
        /// Amount, SingleVolume and Volume are nullable, so an unfilled value stays distinct from
        /// zero; Tunnage is a plain double and reads 0 until set.
        /// </summary>
        private long? amount;
        private double? singleVolume;
        private double? volume;
        private double tunnage;

        /// <summary>
        /// 序号
        /// </summary>
        public string Sequence
        {
            get { return sequence; }
            // The name handed to NotifyPropertyChanged is a literal the compiler does not check,
            // so renaming a property means changing its string too; every setter below follows the
            // same pattern.
            set { sequence = value; NotifyPropertyChanged("Sequence"); }
        }

        /// <summary>
        /// 编号
        /// </summary>
        public string Id
        {
            get { return id; }
            set { id = value; NotifyPropertyChanged("Id"); }
        }

        /// <summary>
        /// 商品编号
        /// </summary>
        public string ProductId
        {
            get { return productId; }
            set { productId = value; NotifyPropertyChanged("ProductId"); }
        }

        /// <summary>
        /// 商品
        /// </summary>
        public string ProductName
        {
            get { return productName; }
            set { productName = value; NotifyPropertyChanged("ProductName"); }
        }

        /// <summary>
        /// 规格编号
        /// </summary>
        public string ProductFeatureId
        {
            get { return productFeatureId; }
            set { productFeatureId = value; NotifyPropertyChanged("ProductFeatureId"); }
        }

        /// <summary>
        /// 规格
        /// </summary>
        public string ProductFeatureName
        {
            get { return productFeatureName; }
            set { productFeatureName = value; NotifyPropertyChanged("ProductFeatureName"); }
        }

        /// <summary>
        /// 数量
        /// </summary>
        public long? Amount
        {
            get { return amount; }
            set { amount = value; NotifyPropertyChanged("Amount"); }
        }

        /// <summary>
        /// 每件重量
        /// </summary>
        public double? SingleVolume
        {
            get { return singleVolume; }
            set { singleVolume = value; NotifyPropertyChanged("SingleVolume"); }
        }

        /// <summary>
        /// 重量
        /// </summary>
        public double? Volume
        {
            get { return volume; }
            set { volume = value; NotifyPropertyChanged("Volume"); }
        }

        /// <summary>
        /// 吨数
        /// </summary>
        public double Tunnage
        {
            get { return tunnage; }
            set { tunnage = value; NotifyPropertyChanged("Tunnage"); }
        }
    }
}
