/*
 * Describes one purchase or sale order listed for a product or shipper: id, number, type code,
 * order date, product, total volume, total amount and remaining volume. The fields are declared up
 * front, and each setter stores its value and then notifies with the property name. No value is
 * derived here; RemainVolume is stored on its own rather than computed from TotalVolume.
 */
namespace Valnetia.ViewModels.PurchaseSale.Remain
{
    /// <summary>
    /// 货品（货主）的收购、销售单视图模型
    /// </summary>
    public class ProductExchangeOrderViewModel : PropertyChangedBase
    {
        private string id;
        private string sn;
        /// <summary>
        /// A plain integer whose meaning is not defined in this class.
        /// </summary>
        private int orderType;
        /// <summary>
        /// Text rather than a DateTime, so any comparison on it is a string comparison.
        /// </summary>
        private string orderTime;
        private string productId;
        private string productName;
        private double totalVolume;
        /// <summary>
        /// A decimal while the volumes are double, so a price per unit computed from these two
        /// needs a conversion between the types.
        /// </summary>
        private decimal totalPrice;
        /// <summary>
        /// Nothing here prevents it from exceeding TotalVolume or going negative.
        /// </summary>
        private double remainVolume;

        /// <summary>
        /// 单据编号
        /// </summary>
        public string Id
        {
            get { return id; }
            set { id = value; NotifyPropertyChanged("Id"); }
        }

        /// <summary>
        /// 单号
        /// </summary>
        public string Sn
        {
            get { return sn; }
            set { sn = value; NotifyPropertyChanged("Sn"); }
        }

        /// <summary>
        /// 单据类型
        /// </summary>
        public int OrderType
        {
            get { return orderType; }
            set { orderType = value; NotifyPropertyChanged("OrderType"); }
        }

        /// <summary>
        /// 开单日期
        /// </summary>
        public string OrderTime
        {
            get { return orderTime; }
            set { orderTime = value; NotifyPropertyChanged("OrderTime"); }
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
        /// 总数量
        /// </summary>
        public double TotalVolume
        {
            get { return totalVolume; }
            set { totalVolume = value; NotifyPropertyChanged("TotalVolume"); }
        }

        /// <summary>
        /// 总金额
        /// </summary>
        public decimal TotalPrice
        {
            get { return totalPrice; }
            set { totalPrice = value; NotifyPropertyChanged("TotalPrice"); }
        }

        /// <summary>
        /// 结余数量
        /// </summary>
        public double RemainVolume
        {
            get { return remainVolume; }
            set { remainVolume = value; NotifyPropertyChanged("RemainVolume"); }
        }
    }
}
