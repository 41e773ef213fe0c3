/*
 * Describes one purchase order that still has a balance left: its id and number, type and source
 * codes, product, shipper, order date, total volume, and remaining volume and tonnage. The backing
 * fields are declared together ahead of the properties, and each setter stores its value and then
 * notifies with the property name. Nothing here relates the remaining figures to the total or
 * checks them. Keeping RemainVolume at or below TotalVolume is therefore up to the code that fills
 * it.
 */
namespace Valnetia.ViewModels.PurchaseSale.Remain
{
    /// <summary>
    /// 有结余的收购单视图模型
    /// </summary>
    public class ExchangeOrderInfoViewModel : PropertyChangedBase
    {
        private string id;
        private string sn;
        /// <summary>
        /// OrderType and Source are plain integers whose meanings are not defined in this class.
        /// </summary>
        private int orderType;
        private int source;
        private string productId;
        private string productName;
        private string shipperId;
        private string shipperName;
        /// <summary>
        /// The date is held as text, so any sort or filter on this property works on strings, not
        /// dates.
        /// </summary>
        private string orderTime;
        private double totalVolume;
        /// <summary>
        /// A double, so values produced by arithmetic elsewhere can carry floating-point residue,
        /// such as 0.30000000000000004 instead of 0.3.
        /// </summary>
        private double remainVolume;
        /// <summary>
        /// Tonnage is stored apart from volume; no conversion between the two happens here.
        /// </summary>
        private double remainTunnage;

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
        /// 来源
        /// </summary>
        public int Source
        {
            get { return source; }
            set { source = value; NotifyPropertyChanged("Source"); }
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
        /// 开单日期
        /// </summary>
        public string OrderTime
        {
            get { return orderTime; }
            set { orderTime = value; NotifyPropertyChanged("OrderTime"); }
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
        /// 结余数量
        /// </summary>
        public double RemainVolume
        {
            get { return remainVolume; }
            set { remainVolume = value; NotifyPropertyChanged("RemainVolume"); }
        }

        /// <summary>
        /// 结余吨数
        /// </summary>
        public double RemainTunnage
        {
            get { return remainTunnage; }
            set { remainTunnage = value; NotifyPropertyChanged("RemainTunnage"); }
        }
    }
}
