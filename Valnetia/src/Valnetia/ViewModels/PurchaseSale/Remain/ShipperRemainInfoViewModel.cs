/*
 * Summarizes one shipper for the by-shipper list: identity, phone and image strings, product and
 * spec counts, and remaining volume and tonnage. Each setter stores its value and calls
 * NotifyPropertyChanged with the property's name, and nothing is derived.
 */
namespace Valnetia.ViewModels.PurchaseSale.Remain
{
    /// <summary>
    /// 收购商剩余概况视图模型
    /// </summary>
    public class ShipperRemainInfoViewModel : PropertyChangedBase
    {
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

        private string shipperPhone;
        /// <summary>
        /// 收购商电话
        /// </summary>
        public string ShipperPhone
        {
            get { return shipperPhone; }
            set { shipperPhone = value; NotifyPropertyChanged("ShipperPhone"); }
        }

        /// <summary>
        /// Stored as any string with no check, and it stays null until set.
        /// </summary>
        private string imageUrl;
        /// <summary>
        /// 头像地址
        /// </summary>
        public string ImageUrl
        {
            get { return imageUrl; }
            set { imageUrl = value; NotifyPropertyChanged("ImageUrl"); }
        }

        /// <summary>
        /// Counts are long and start at 0. FeatureNumber is held separately and is not checked
        /// against ProductNumber.
        /// </summary>
        private long productNumber;
        /// <summary>
        /// 商品数
        /// </summary>
        public long ProductNumber
        {
            get { return productNumber; }
            set { productNumber = value; NotifyPropertyChanged("ProductNumber"); }
        }

        private long featureNumber;
        /// <summary>
        /// 规格数
        /// </summary>
        public long FeatureNumber
        {
            get { return featureNumber; }
            set { featureNumber = value; NotifyPropertyChanged("FeatureNumber"); }
        }

        /// <summary>
        /// Volume and tonnage are separate stored values. The class does not convert between them,
        /// so both must be set.
        /// </summary>
        private double remainVolume;
        /// <summary>
        /// 剩余重量
        /// </summary>
        public double RemainVolume
        {
            get { return remainVolume; }
            set { remainVolume = value; NotifyPropertyChanged("RemainVolume"); }
        }

        private double remainTonnage;
        /// <summary>
        /// 剩余吨数
        /// </summary>
        public double RemainTonnage
        {
            get { return remainTonnage; }
            set { remainTonnage = value; NotifyPropertyChanged("RemainTonnage"); }
        }
    }
}
