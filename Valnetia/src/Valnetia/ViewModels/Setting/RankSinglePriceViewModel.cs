/*
 * Holds one feature's price difference for a range: the feature's id and name and the difference
 * as text, each notifying when set.
 */
namespace Valnetia.ViewModels.Setting
{
    /// <summary>
    /// 规格的分段差价
    /// </summary>
    public class RankSinglePriceViewModel : PropertyChangedBase
    {
        private string featureId;
        private string featureName;
        /// <summary>
        /// The difference is kept as a string. Nothing here parses or checks it, so empty, negative
        /// or non-numeric text is all accepted as typed.
        /// </summary>
        private string differPrice;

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
        /// 差价
        /// </summary>
        public string DifferPrice
        {
            get { return differPrice; }
            set { differPrice = value; NotifyPropertyChanged("DifferPrice"); }
        }
    }
}
