/*
 * Holds one product-and-spec statistics row for the collect or the sale side: count, quantity,
 * money, average price, a remnant quantity and tonnage. No field records which side a row belongs
 * to, so that is fixed only by where the row is used. Each setter stores its value and calls
 * NotifyPropertyChanged with the property's name, and nothing is derived.
 */
namespace Valnetia.ViewModels.PurchaseSale.Remain
{
    /// <summary>
    /// 规格统计视图模型（收购、销售统计）
    /// </summary>
    public class StatisticsInfoViewModel : PropertyChangedBase
    {
        private string productId;
        private string productName;
        private string featureId;
        private string featureName;
        /// <summary>
        /// Non-nullable values start at 0, so a row that was never filled reads as zero figures
        /// rather than as missing.
        /// </summary>
        private long amount;
        private double volume;
        private decimal price;
        /// <summary>
        /// AvgPrice is stored as set, not computed from Price over Volume. Working it out would
        /// need a cast, since Price is decimal and Volume double.
        /// </summary>
        private decimal avgPrice;
        /// <summary>
        /// RemnantVolume is its own stored value and is not derived from Volume here.
        /// </summary>
        private double remnantVolume;
        private double tonnage;

        /// <summary>
        /// 货品编号
        /// </summary>
        public string ProductId
        {
            get { return productId; }
            set { productId = value; NotifyPropertyChanged("ProductId"); }
        }

        /// <summary>
        /// 货品名称
        /// </summary>
        public string ProductName
        {
            get { return productName; }
            set { productName = value; NotifyPropertyChanged("ProductName"); }
        }

        /// <summary>
        /// 规格编号
        /// </summary>
        public string FeatureId
        {
            get { return featureId; }
            set { featureId = value; NotifyPropertyChanged("FeatureId"); }
        }

        /// <summary>
        /// 规格名称
        /// </summary>
        public string FeatureName
        {
            get { return featureName; }
            set { featureName = value; NotifyPropertyChanged("FeatureName"); }
        }

        /// <summary>
        /// 笔数
        /// </summary>
        public long Amount
        {
            get { return amount; }
            set { amount = value; NotifyPropertyChanged("Amount"); }
        }

        /// <summary>
        /// 数量
        /// </summary>
        public double Volume
        {
            get { return volume; }
            set { volume = value; NotifyPropertyChanged("Volume"); }
        }

        /// <summary>
        /// 金额
        /// </summary>
        public decimal Price
        {
            get { return price; }
            set { price = value; NotifyPropertyChanged("Price"); }
        }

        /// <summary>
        /// 均价
        /// </summary>
        public decimal AvgPrice
        {
            get { return avgPrice; }
            set { avgPrice = value; NotifyPropertyChanged("AvgPrice"); }
        }

        /// <summary>
        /// 余数
        /// </summary>
        public double RemnantVolume
        {
            get { return remnantVolume; }
            set { remnantVolume = value; NotifyPropertyChanged("RemnantVolume"); }
        }

        /// <summary>
        /// 吨数
        /// </summary>
        public double Tonnage
        {
            get { return tonnage; }
            set { tonnage = value; NotifyPropertyChanged("Tonnage"); }
        }
    }
}
