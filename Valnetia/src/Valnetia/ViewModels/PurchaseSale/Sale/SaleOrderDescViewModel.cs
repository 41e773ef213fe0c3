
/*
 * Holds the display fields of one sale order line together with its order header: order item,
 * product, feature, unit price, quantities, amount, shipper, account, order time and buyer. Every
 * property is a backing field plus a setter that stores the value and then calls
 * NotifyPropertyChanged with the property's name. No setter validates, converts or derives
 * anything, so amounts and volumes shown here are whatever the caller assigned. Changing one
 * property never changes another.
 */
namespace Valnetia.ViewModels.PurchaseSale.Sale {
    /// <summary>
    /// 销售订单描述模型
    /// </summary>
    public class SaleOrderDescViewModel : PropertyChangedBase {
        #region 公共
        /// <summary>
        /// Identifies the order line, while Id further down holds the order itself; both are
        /// free-form strings and may be left null.
        /// </summary>
        private string orderItemId;
        /// <summary>
        /// 订单明细信息Id
        /// </summary>
        public string OrderItemId {
            get { return this.orderItemId; }
            set {
                this.orderItemId = value;
                NotifyPropertyChanged("OrderItemId");
            }
        }
        
        private string productId;
        /// <summary>
        /// 产品编号
        /// </summary>
        public string ProductId {
            get { return this.productId; }
            set {
                this.productId = value;
                NotifyPropertyChanged("ProductId");
            }
        }
        private string productName;
        /// <summary>
        /// 产品名称
        /// </summary>
        public string ProductName {
            get { return this.productName; }
            set {
                this.productName = value;
                NotifyPropertyChanged("ProductName");
            }
        }
        /// <summary>
        /// FeatureId and FeatureName are separate fields; the class does not look one up from the
        /// other.
        /// </summary>
        private string featureId;
        /// <summary>
        /// 特征类型编号
        /// </summary>
        public string FeatureId {
            get { return this.featureId; }
            set {
                this.featureId = value;
                NotifyPropertyChanged("FeatureId");
            }
        }
        private string featureName;
        /// <summary>
        /// 特征类型名称
        /// </summary>
        public string FeatureName {
            get { return this.featureName; }
            set {
                this.featureName = value;
                NotifyPropertyChanged("FeatureName");
            }
        }
        /// <summary>
        /// Nullable, so a missing price stays null instead of turning into 0; it is not multiplied
        /// with Volume here, because Price is assigned separately.
        /// </summary>
        private decimal? unitPrice;
        /// <summary>
        /// 单价
        /// </summary>
        public decimal? UnitPrice {
            get { return this.unitPrice; }
            set {
                this.unitPrice = value;
                NotifyPropertyChanged("UnitPrice");
            }
        }
        /// <summary>
        /// Kept as text, unlike Volume, so the caller's formatting is shown exactly as given.
        /// </summary>
        private string singleVolume;
        /// <summary>
        /// 单件规格约定
        /// </summary>
        public string SingleVolume {
            get { return this.singleVolume; }
            set {
                this.singleVolume = value;
                NotifyPropertyChanged("SingleVolume");
            }
        }
        /// <summary>
        /// A nullable double, while the money fields use decimal?, so weights and money follow
        /// different numeric types.
        /// </summary>
        private double? volume;
        /// <summary>
        /// 数量（斤）约定
        /// </summary>
        public double? Volume {
            get { return this.volume; }
            set {
                this.volume = value;
                NotifyPropertyChanged("Volume");
            }
        }
        /// <summary>
        /// Stored as given; nothing here keeps it equal to UnitPrice times Volume.
        /// </summary>
        private decimal? price;
        /// <summary>
        /// 金额
        /// </summary>
        public decimal? Price {
            get { return this.price; }
            set {
                this.price = value;
                NotifyPropertyChanged("Price");
            }
        }
        /// <summary>
        /// The id and the display name are separate properties; setting one does not update the
        /// other.
        /// </summary>
        private string shipperId;
        /// <summary>
        /// 车辆编号
        /// </summary>
        public string ShipperId {
            get { return this.shipperId; }
            set {
                this.shipperId = value;
                NotifyPropertyChanged("ShipperId");
            }
        }
        private string shipperName;
        /// <summary>
        /// 车辆
        /// </summary>
        public string ShipperName {
            get { return this.shipperName; }
            set {
                this.shipperName = value;
                NotifyPropertyChanged("ShipperName");
            }
        }
        /// <summary>
        /// AccountId and AccountName are likewise independent strings.
        /// </summary>
        private string accountId;
        /// <summary>
        /// 账户信息Id
        /// </summary>
        public string AccountId {
            get { return this.accountId; }
            set {
                this.accountId = value;
                NotifyPropertyChanged("AccountId");
            }
        }
        private string accountName;
        /// <summary>
        /// 账户信息名称
        /// </summary>
        public string AccountName {
            get { return this.accountName; }
            set {
                this.accountName = value;
                NotifyPropertyChanged("AccountName");
            }
        }
        /// <summary>
        /// A string rather than a date, so any parsing or formatting happens before assignment.
        /// </summary>
        private string orderTime;
        /// <summary>
        /// 下单时间
        /// </summary>
        public string OrderTime {
            get { return this.orderTime; }
            set {
                this.orderTime = value;
                NotifyPropertyChanged("OrderTime");
            }
        }

        private string id;
        /// <summary>
        /// 订单Id
        /// </summary>
        public string Id {
            get { return id; }
            set {
                this.id = value;
                NotifyPropertyChanged("Id");
            }
        }

        /// <summary>
        /// An int that reads 0 until assigned.
        /// </summary>
        private int source;
        /// <summary>
        /// 订单类型
        /// </summary>
        public int Source {
            get { return this.source; }
            set {
                this.source = value;
                NotifyPropertyChanged("Source");
            }
        }

        /// <summary>
        /// Sn is a separate string from Id, and nothing here ties the two together.
        /// </summary>
        private string sn;
        /// <summary>
        /// 订单编号
        /// </summary>
        public string Sn {
            get { return this.sn; }
            set {
                this.sn = value;
                NotifyPropertyChanged("Sn");
            }
        }

        /// <summary>
        /// The Buyer properties write to fields named farmer..., and each notification passes the
        /// Buyer property name, not the field name.
        /// </summary>
        private string farmerId;
        /// <summary>
        /// 客户Id
        /// </summary>
        public string BuyerId {
            get { return this.farmerId; }
            set {
                this.farmerId = value;
                NotifyPropertyChanged("BuyerId");
            }
        }

        private string farmerName;
        /// <summary>
        /// 客户名称
        /// </summary>
        public string BuyerName {
            get { return this.farmerName; }
            set {
                this.farmerName = value;
                NotifyPropertyChanged("BuyerName");
            }
        }

        /// <summary>
        /// Stored as free text with no format check.
        /// </summary>
        private string farmerPhone;
        /// <summary>
        /// 客户电话
        /// </summary>
        public string BuyerPhone {
            get { return this.farmerPhone; }
            set {
                this.farmerPhone = value;
                NotifyPropertyChanged("BuyerPhone");
            }
        }
        #endregion
    }
}
