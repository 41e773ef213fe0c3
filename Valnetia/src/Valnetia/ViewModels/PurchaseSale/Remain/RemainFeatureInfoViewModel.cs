/*
 * Describes one shipper, product and spec row with its collect, sale and remain figures. Each
 * group holds a count, a quantity, money, tonnage and an average price. Every figure is nullable,
 * so a row can carry no numbers at all instead of zeros, and string fields are null until set. As
 * in the other row types, each setter stores its value and calls NotifyPropertyChanged with the
 * property's name. No figure is worked out from another.
 */
namespace Valnetia.ViewModels.PurchaseSale.Remain
{
    /// <summary>
    /// 货主货品各规格结余视图模型（空行时数值为空）
    /// </summary>
    public class RemainFeatureInfoViewModel : PropertyChangedBase
    {
        /// <summary>
        /// The phone number is held as any string, with no format or empty check.
        /// </summary>
        private string shipperId;
        private string shipperName;
        private string shipperPhone;
        private string productId;
        private string productName;
        private string featureId;
        private string featureName;
        /// <summary>
        /// The collect, sale and remain groups share one layout: long? count, double? quantity,
        /// decimal? money, double? tonnage, decimal? average. Keeping the same order in each group
        /// makes it easy to match fields across the three.
        /// </summary>
        private long? collectAmount;
        private double? collectVolume;
        private decimal? collectPrice;
        private double? collectTunnage;
        /// <summary>
        /// The average price is set independently of CollectPrice and CollectVolume, and nothing
        /// here keeps it equal to their ratio. If a caller does divide, decimal division by zero
        /// throws, while double division by zero gives infinity.
        /// </summary>
        private decimal? collectAvgPrice;
        private long? saleAmount;
        private double? saleVolume;
        private decimal? salePrice;
        private double? saleTunnage;
        private decimal? saleAvgPrice;
        /// <summary>
        /// Remain figures are stored, not computed as collect minus sale. With CollectVolume 10 and
        /// SaleVolume 4, this class still reports whatever RemainVolume was last set, not 6.
        /// </summary>
        private long? remainAmount;
        private double? remainVolume;
        /// <summary>
        /// Arithmetic on these nullable values lifts null: any sum or difference with a null
        /// operand is null. A blank row added into a nullable running total therefore makes that
        /// total null.
        /// </summary>
        private decimal? remainPrice;
        private double? remainTonnage;
        private decimal? remainAvgPrice;

        /// <summary>
        /// 货主编号
        /// </summary>
        public string ShipperId
        {
            get { return shipperId; }
            set { shipperId = value; NotifyPropertyChanged("ShipperId"); }
        }

        /// <summary>
        /// 货主名称
        /// </summary>
        public string ShipperName
        {
            get { return shipperName; }
            set { shipperName = value; NotifyPropertyChanged("ShipperName"); }
        }

        /// <summary>
        /// 货主电话
        /// </summary>
        public string ShipperPhone
        {
            get { return shipperPhone; }
            set { shipperPhone = value; NotifyPropertyChanged("ShipperPhone"); }
        }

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
        /// 收购笔数
        /// </summary>
        public long? CollectAmount
        {
            get { return collectAmount; }
            // Setting null also calls NotifyPropertyChanged, so clearing a figure is reported the
            // same way as setting a number.
            set { collectAmount = value; NotifyPropertyChanged("CollectAmount"); }
        }

        /// <summary>
        /// 收购数量
        /// </summary>
        public double? CollectVolume
        {
            get { return collectVolume; }
            set { collectVolume = value; NotifyPropertyChanged("CollectVolume"); }
        }

        /// <summary>
        /// 收购金额
        /// </summary>
        public decimal? CollectPrice
        {
            get { return collectPrice; }
            set { collectPrice = value; NotifyPropertyChanged("CollectPrice"); }
        }

        /// <summary>
        /// 收购吨数
        /// </summary>
        public double? CollectTunnage
        {
            get { return collectTunnage; }
            set { collectTunnage = value; NotifyPropertyChanged("CollectTunnage"); }
        }

        /// <summary>
        /// 收购均价
        /// </summary>
        public decimal? CollectAvgPrice
        {
            get { return collectAvgPrice; }
            set { collectAvgPrice = value; NotifyPropertyChanged("CollectAvgPrice"); }
        }

        /// <summary>
        /// 销售笔数
        /// </summary>
        public long? SaleAmount
        {
            get { return saleAmount; }
            set { saleAmount = value; NotifyPropertyChanged("SaleAmount"); }
        }

        /// <summary>
        /// 销售数量
        /// </summary>
        public double? SaleVolume
        {
            get { return saleVolume; }
            set { saleVolume = value; NotifyPropertyChanged("SaleVolume"); }
        }

        /// <summary>
        /// 销售金额
        /// </summary>
        public decimal? SalePrice
        {
            get { return salePrice; }
            set { salePrice = value; NotifyPropertyChanged("SalePrice"); }
        }

        /// <summary>
        /// 销售吨数
        /// </summary>
        public double? SaleTunnage
        {
            get { return saleTunnage; }
            set { saleTunnage = value; NotifyPropertyChanged("SaleTunnage"); }
        }

        /// <summary>
        /// 销售均价
        /// </summary>
        public decimal? SaleAvgPrice
        {
            get { return saleAvgPrice; }
            set { saleAvgPrice = value; NotifyPropertyChanged("SaleAvgPrice"); }
        }

        /// <summary>
        /// 结余笔数
        /// </summary>
        public long? RemainAmount
        {
            get { return remainAmount; }
            set { remainAmount = value; NotifyPropertyChanged("RemainAmount"); }
        }

        /// <summary>
        /// 结余数量
        /// </summary>
        public double? RemainVolume
        {
            get { return remainVolume; }
            set { remainVolume = value; NotifyPropertyChanged("RemainVolume"); }
        }

        /// <summary>
        /// 结余金额
        /// </summary>
        public decimal? RemainPrice
        {
            get { return remainPrice; }
            set { remainPrice = value; NotifyPropertyChanged("RemainPrice"); }
        }

        /// <summary>
        /// 结余吨数
        /// </summary>
        public double? RemainTonnage
        {
            get { return remainTonnage; }
            set { remainTonnage = value; NotifyPropertyChanged("RemainTonnage"); }
        }

        /// <summary>
        /// 结余均价
        /// </summary>
        public decimal? RemainAvgPrice
        {
            get { return remainAvgPrice; }
            set { remainAvgPrice = value; NotifyPropertyChanged("RemainAvgPrice"); }
        }
    }
}
