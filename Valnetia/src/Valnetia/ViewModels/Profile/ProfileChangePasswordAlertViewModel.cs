/*
 * Carries the time a password change happened, already formatted as a string; the phone-change
 * alert type inherits this property.
 */
namespace Valnetia.ViewModels.Profile
{
    /// <summary>
    /// 密码已修改提示视图模型
    /// </summary>
    public class ProfileChangePasswordAlertViewModel : PropertyChangedBase
    {
        private string changeTime;

        /// <summary>
        /// 修改时间
        /// </summary>
        public string ChangeTime
        {
            get { return changeTime; }
            set { changeTime = value; NotifyPropertyChanged("ChangeTime"); }
        }
    }
}
