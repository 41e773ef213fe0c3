/*
 * Holds the two texts of the membership-expiry notice. HintName and EffectiveEndTime are
 * independent strings, each passing its own name to NotifyPropertyChanged when set. The end time
 * is stored as text, not as a parsed date.
 */
namespace Valnetia.ViewModels.Common
{
    /// <summary>
    /// 会员到期提示视图模型
    /// </summary>
    public class MemberExpireViewModel : PropertyChangedBase
    {
        private string _hintName;
        /// <summary>
        /// 提示语
        /// </summary>
        public string HintName
        {
            get { return _hintName; }
            set { _hintName = value; this.NotifyPropertyChanged("HintName"); }
        }

        /// <summary>
        /// Kept as text exactly as assigned, so any date format comes from whoever sets it.
        /// </summary>
        private string _effectiveEndTime;
        /// <summary>
        /// 会员到期时间
        /// </summary>
        public string EffectiveEndTime
        {
            get { return _effectiveEndTime; }
            set { _effectiveEndTime = value; this.NotifyPropertyChanged("EffectiveEndTime"); }
        }
    }
}
