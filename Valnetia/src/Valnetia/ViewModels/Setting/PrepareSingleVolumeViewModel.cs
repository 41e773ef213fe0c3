/*
 * Holds one feature's preset per-item weight: the feature's id and name and the weight as text,
 * each notifying when set.
 */
namespace Valnetia.ViewModels.Setting
{
    /// <summary>
    /// 规格的预设每件重量
    /// </summary>
    public class PrepareSingleVolumeViewModel : PropertyChangedBase
    {
        private string featureId;
        private string featureName;
        /// <summary>
        /// The weight is kept as a string. Nothing here parses or checks it, so empty or
        /// non-numeric text is accepted.
        /// </summary>
        private string singleVolume;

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
        /// 每件重量
        /// </summary>
        public string SingleVolume
        {
            get { return singleVolume; }
            set { singleVolume = value; NotifyPropertyChanged("SingleVolume"); }
        }
    }
}
