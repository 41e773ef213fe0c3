/*
 * Holds LoginTime as preformatted text. OtherLoginSuggestDialogHandler fills it with the local
 * time as yyyy-MM-dd HH:mm:ss when it builds the dialog.
 */
namespace Valnetia.ViewModels.Common
{
    /// <summary>
    /// 异地登录提示视图模型
    /// </summary>
    public class OtherLoginSuggestViewModel : PropertyChangedBase
    {
        private string _loginTime;
        /// <summary>
        /// 上次登录时间
        /// </summary>
        public string LoginTime
        {
            get { return _loginTime; }
            set { _loginTime = value; this.NotifyPropertyChanged("LoginTime"); }
        }
    }
}
