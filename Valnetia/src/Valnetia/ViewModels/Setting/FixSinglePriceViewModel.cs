/*
 * Holds one feature's fixed label price: the feature's id and name and the price as text, each
 * notifying when set.
 */
namespace Valnetia.ViewModels.Setting
{
    /// <summary>
    /// 规格的固定标签价
    /// </summary>
    public class FixSinglePriceViewModel : PropertyChangedBase
    {
        private string featureId;
        private string featureName;
        /// <summary>
        /// The price is kept as a string. Nothing here parses or checks it, so empty or non-numeric
        /// text is accepted.
        /// </summary>
        private string singlePrice;

        /// <summary>
        /// 规格编号
        /// </summary>
        public string FeatureId
        {
            get { return featureId; }
            set { featureId = value; NotifyPropertyChanged("FeatureId"); }
        }

        /// <summary>
        /// 规格
        /// </summary>
        public string FeatureName
        {
            get { return featureName; }
            set { featureName = value; NotifyPropertyChanged("FeatureName"); }
        }

        /// <summary>
        /// 标签价
        /// </summary>
        public string SinglePrice
        {
            get { return singlePrice; }
            set { singlePrice = value; NotifyPropertyChanged("SinglePrice"); }
        }
    }
}
