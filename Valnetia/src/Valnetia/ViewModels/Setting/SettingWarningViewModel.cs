/*
 * Alert thresholds for quantity, amount, per-item weight and remnant, each a field whose setter
 * stores the value and then calls NotifyPropertyChanged with its property name.
 */
namespace Valnetia.ViewModels.Setting
{
    /// <summary>
    /// 预警设置视图模型
    /// </summary>
    public class SettingWarningViewModel : PropertyChangedBase
    {
        /// <summary>
        /// The thresholds are strings, so the entered text is stored as typed, may be empty or not
        /// a number, and starts null; nothing in this class parses them or checks their range.
        /// </summary>
        private string amountWarning;
        private string priceWarning;
        private string volumeWarning;
        private string remnantVolumeWarning;

        /// <summary>
        /// 预警件数
        /// </summary>
        public string AmountWarning
        {
            get { return amountWarning; }
            set { amountWarning = value; NotifyPropertyChanged("AmountWarning"); }
        }

        /// <summary>
        /// 预警金额
        /// </summary>
        public string PriceWarning
        {
            get { return priceWarning; }
            set { priceWarning = value; NotifyPropertyChanged("PriceWarning"); }
        }

        /// <summary>
        /// 预警每件重量
        /// </summary>
        public string VolumeWarning
        {
            get { return volumeWarning; }
            set { volumeWarning = value; NotifyPropertyChanged("VolumeWarning"); }
        }

        /// <summary>
        /// 预警零头
        /// </summary>
        public string RemnantVolumeWarning
        {
            get { return remnantVolumeWarning; }
            set { remnantVolumeWarning = value; NotifyPropertyChanged("RemnantVolumeWarning"); }
        }
    }
}
