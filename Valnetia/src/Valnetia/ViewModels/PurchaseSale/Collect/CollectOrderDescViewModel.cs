/*
 * Holds one row of the collect order list, for either a whole order or a single specification line
 * of it. The row carries farmer, shipper, payment account, product and specification identifiers
 * and names, plus the order date, weights and money. Every setter stores the value and then raises
 * PropertyChanged with a literal name. No setter computes anything, so Price is not derived from
 * UnitPrice and Volume here, and whatever fills the row supplies all three.
 */
namespace Valnetia.ViewModels.PurchaseSale.Collect
{
    /// <summary>
    /// 收购单列表行视图模型（整单或单个规格）
    /// </summary>
    public class CollectOrderDescViewModel : PropertyChangedBase
    {
        private string id;
        /// <summary>
        /// 订单编号
        /// </summary>
        public string Id
        {
            get { return id; }
            // The string passed to NotifyPropertyChanged must match the property name exactly, or
            // bound controls will not refresh. Renaming a property means changing this literal
            // too.
            set { id = value; NotifyPropertyChanged("Id"); }
        }

        private string sn;
        /// <summary>
        /// 订单号
        /// </summary>
        public string Sn
        {
            get { return sn; }
            set { sn = value; NotifyPropertyChanged("Sn"); }
        }

        /// <summary>
        /// The class has no row-type field, so this is the only member that separates a whole-order
        /// row from a specification row.
        /// </summary>
        private string orderItemId;
        /// <summary>
        /// 订单明细编号（整单显示时为空）
        /// </summary>
        public string OrderItemId
        {
            get { return orderItemId; }
            set { orderItemId = value; NotifyPropertyChanged("OrderItemId"); }
        }

        private string farmerId;
        /// <summary>
        /// 农户编号
        /// </summary>
        public string FarmerId
        {
            get { return farmerId; }
            set { farmerId = value; NotifyPropertyChanged("FarmerId"); }
        }

        private string farmerName;
        /// <summary>
        /// 农户名称
        /// </summary>
        public string FarmerName
        {
            get { return farmerName; }
            set { farmerName = value; NotifyPropertyChanged("FarmerName"); }
        }

        private string farmerPhone;
        /// <summary>
        /// 农户电话
        /// </summary>
        public string FarmerPhone
        {
            get { return farmerPhone; }
            set { farmerPhone = value; NotifyPropertyChanged("FarmerPhone"); }
        }

        /// <summary>
        /// Each identifier here has a matching name field (farmer, shipper, account, product,
        /// feature), and setting one does not update the other.
        /// </summary>
        private string shipperId;
        /// <summary>
        /// 收购商编号
        /// </summary>
        public string ShipperId
        {
            get { return shipperId; }
            set { shipperId = value; NotifyPropertyChanged("ShipperId"); }
        }

        private string shipperName;
        /// <summary>
        /// 收购商名称
        /// </summary>
        public string ShipperName
        {
            get { return shipperName; }
            set { shipperName = value; NotifyPropertyChanged("ShipperName"); }
        }

        private string accountId;
        /// <summary>
        /// 付款账户编号
        /// </summary>
        public string AccountId
        {
            get { return accountId; }
            set { accountId = value; NotifyPropertyChanged("AccountId"); }
        }

        private string accountName;
        /// <summary>
        /// 付款账户名称
        /// </summary>
        public string AccountName
        {
            get { return accountName; }
            set { accountName = value; NotifyPropertyChanged("AccountName"); }
        }

        private string productId;
        /// <summary>
        /// 商品编号
        /// </summary>
        public string ProductId
        {
            get { return productId; }
            set { productId = value; NotifyPropertyChanged("ProductId"); }
        }

        private string productName;
        /// <summary>
        /// 商品名称
        /// </summary>
        public string ProductName
        {
            get { return productName; }
            set { productName = value; NotifyPropertyChanged("ProductName"); }
        }

        private string featureId;
        /// <summary>
        /// 规格编号
        /// </summary>
        public string FeatureId
        {
            get { return featureId; }
            set { featureId = value; NotifyPropertyChanged("FeatureId"); }
        }

        private string featureName;
        /// <summary>
        /// 规格名称
        /// </summary>
        public string FeatureName
        {
            get { return featureName; }
            set { featureName = value; NotifyPropertyChanged("FeatureName"); }
        }

        /// <summary>
        /// Kept as the raw integer, and no name for the source is produced in this class.
        /// </summary>
        private int source;
        /// <summary>
        /// 订单来源
        /// </summary>
        public int Source
        {
            get { return source; }
            set { source = value; NotifyPropertyChanged("Source"); }
        }

        /// <summary>
        /// Stored as text for display, unlike the DateTime? order time on the editing model, so no
        /// date parsing happens here.
        /// </summary>
        private string orderTime;
        /// <summary>
        /// 业务日期
        /// </summary>
        public string OrderTime
        {
            get { return orderTime; }
            set { orderTime = value; NotifyPropertyChanged("OrderTime"); }
        }

        /// <summary>
        /// Text rather than a number, whereas Volume is a double?, and the two are not kept in step
        /// by this class.
        /// </summary>
        private string singleVolume;
        /// <summary>
        /// 每件重量
        /// </summary>
        public string SingleVolume
        {
            get { return singleVolume; }
            set { singleVolume = value; NotifyPropertyChanged("SingleVolume"); }
        }

        /// <summary>
        /// Nullable, so a row may carry no weight at all, which is distinct from a weight of 0.
        /// </summary>
        private double? volume;
        /// <summary>
        /// 重量
        /// </summary>
        public double? Volume
        {
            get { return volume; }
            set { volume = value; NotifyPropertyChanged("Volume"); }
        }

        /// <summary>
        /// Decimal rather than double, so money keeps exact decimal digits, and nullable like
        /// Volume.
        /// </summary>
        private decimal? unitPrice;
        /// <summary>
        /// 单价
        /// </summary>
        public decimal? UnitPrice
        {
            get { return unitPrice; }
            set { unitPrice = value; NotifyPropertyChanged("UnitPrice"); }
        }

        private decimal? price;
        /// <summary>
        /// 金额
        /// </summary>
        public decimal? Price
        {
            get { return price; }
            set { price = value; NotifyPropertyChanged("Price"); }
        }
    }
}
