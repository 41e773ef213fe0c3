namespace Valnetia.ViewModels.Profile
{
    /// <summary>
    /// 手机号已修改提示视图模型
    /// </summary>
    public class ProfileChangePhoneAlertViewModel : PropertyChangedBase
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
