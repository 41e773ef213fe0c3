/*
 * Purchase figures for one period of the home page header, as five independent properties with
 * change notification. Counts are long, tonnage and volume are double, and the amounts are
 * decimal. No value is derived from another here.
 */
namespace Valnetia.ViewModels.Home
{
    /// <summary>
    /// 收购概况视图模型（今日、昨日、本年度）
    /// </summary>
    public class HomeHeaderViewModel : PropertyChangedBase
    {
        private long _purchaseOrderCount;
        /// <summary>
        /// 收购单数
        /// </summary>
        public long PurchaseOrderCount
        {
            get { return _purchaseOrderCount; }
            set { _purchaseOrderCount = value; this.NotifyPropertyChanged("PurchaseOrderCount"); }
        }

        private double _purchaseTonnage;
        /// <summary>
        /// 收购吨数
        /// </summary>
        public double PurchaseTonnage
        {
            get { return _purchaseTonnage; }
            // Stored separately from PurchaseVolume. Nothing here converts one into the other.
            set { _purchaseTonnage = value; this.NotifyPropertyChanged("PurchaseTonnage"); }
        }

        private double _purchaseVolume;
        /// <summary>
        /// 收购重量
        /// </summary>
        public double PurchaseVolume
        {
            get { return _purchaseVolume; }
            set { _purchaseVolume = value; this.NotifyPropertyChanged("PurchaseVolume"); }
        }

        private decimal _purchasePrice;
        /// <summary>
        /// 收购金额
        /// </summary>
        public decimal PurchasePrice
        {
            get { return _purchasePrice; }
            // A decimal total, so amounts keep exact decimal digits.
            set { _purchasePrice = value; this.NotifyPropertyChanged("PurchasePrice"); }
        }

        private decimal _avgPrice;
        /// <summary>
        /// 收购均价
        /// </summary>
        public decimal AvgPrice
        {
            get { return _avgPrice; }
            // Not computed from PurchasePrice and the volume. For example, with an amount of 1000
            // and a volume of 500, AvgPrice stays at whatever was last assigned until it is set to
            // 2 explicitly.
            set { _avgPrice = value; this.NotifyPropertyChanged("AvgPrice"); }
        }
    }
}
