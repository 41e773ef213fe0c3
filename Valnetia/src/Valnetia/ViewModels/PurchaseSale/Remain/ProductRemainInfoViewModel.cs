/*
 * Holds one product-and-spec balance row: strings for the product, its image and its spec, two
 * counts and two balance measures. Each property setter stores the value and then calls
 * NotifyPropertyChanged with that property's own name. The class computes nothing, links no field
 * to another, and checks no value, so every figure is exactly what a caller last wrote.
 */
namespace Valnetia.ViewModels.PurchaseSale.Remain
{
    /// <summary>
    /// 货品规格结余视图模型
    /// </summary>
    public class ProductRemainInfoViewModel : PropertyChangedBase
    {
        /// <summary>
        /// Backing fields keep the values between calls. Strings start as null and numbers start as
        /// 0 until a setter runs, so an unfilled row reads as empty text and zero figures.
        /// </summary>
        private string productId;
        private string productName;
        private string productImageUrl;
        private string featureId;
        private string featureName;
        /// <summary>
        /// Counts are long, while the balance quantities below are double. The two kinds are never
        /// combined here, so this class has no rounding or overflow handling.
        /// </summary>
        private long productNumber;
        private long shipperNumber;
        private double remainVolume;
        private double remainTunnage;

        /// <summary>
        /// 货品编号
        /// </summary>
        public string ProductId
        {
            get { return productId; }
            // The name passed is a string literal, so renaming the property without changing the
            // literal leaves the notification carrying the old name. The call also runs when the
            // new value equals the old one.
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
        /// 货品图片地址
        /// </summary>
        public string ProductImageUrl
        {
            get { return productImageUrl; }
            set { productImageUrl = value; NotifyPropertyChanged("ProductImageUrl"); }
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
        /// 货品数
        /// </summary>
        public long ProductNumber
        {
            get { return productNumber; }
            set { productNumber = value; NotifyPropertyChanged("ProductNumber"); }
        }

        /// <summary>
        /// 货主数
        /// </summary>
        public long ShipperNumber
        {
            get { return shipperNumber; }
            set { shipperNumber = value; NotifyPropertyChanged("ShipperNumber"); }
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
