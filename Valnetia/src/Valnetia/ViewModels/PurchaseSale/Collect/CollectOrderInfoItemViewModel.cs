/*
 * Holds one line of the collect order detail view, or its summary row. Unlike the editing line
 * model, the numbers are typed nullable values: decimal? for money, long? for piece count and
 * double? for weights. No setter computes anything; each stores the value and raises
 * PropertyChanged, so Volume and Price are taken as supplied.
 */
namespace Valnetia.ViewModels.PurchaseSale.Collect
{
    /// <summary>
    /// 收购单详情明细行视图模型
    /// </summary>
    public class CollectOrderInfoItemViewModel : PropertyChangedBase
    {
        private string id;
        /// <summary>
        /// 明细编号
        /// </summary>
        public string Id
        {
            get { return id; }
            set { id = value; NotifyPropertyChanged("Id"); }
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
        /// Null means no value, and CollectOrderInfoViewModel.RefreshSummary treats it differently
        /// from 0 when building totals.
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

        /// <summary>
        /// Whole pieces as long?, matching the long parse the editing line uses for its piece text.
        /// </summary>
        private long? amount;
        /// <summary>
        /// 件数
        /// </summary>
        public long? Amount
        {
            get { return amount; }
            set { amount = value; NotifyPropertyChanged("Amount"); }
        }

        private double? singleVolume;
        /// <summary>
        /// 每件重量
        /// </summary>
        public double? SingleVolume
        {
            get { return singleVolume; }
            set { singleVolume = value; NotifyPropertyChanged("SingleVolume"); }
        }

        private double? remnantVolume;
        /// <summary>
        /// 零头
        /// </summary>
        public double? RemnantVolume
        {
            get { return remnantVolume; }
            set { remnantVolume = value; NotifyPropertyChanged("RemnantVolume"); }
        }

        /// <summary>
        /// Stored as given, and nothing here checks it against SingleVolume × Amount +
        /// RemnantVolume.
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

        private decimal? price;
        /// <summary>
        /// 金额
        /// </summary>
        public decimal? Price
        {
            get { return price; }
            set { price = value; NotifyPropertyChanged("Price"); }
        }

        /// <summary>
        /// CollectOrderInfoViewModel's summary row uses 3, while its RefreshSummary selects lines
        /// by a non-blank FeatureId, not by this value.
        /// </summary>
        private int dataType;
        /// <summary>
        /// 行类型：1规格 2空行 3合计
        /// </summary>
        public int DataType
        {
            get { return dataType; }
            set { dataType = value; NotifyPropertyChanged("DataType"); }
        }
    }
}
