/*
 * Carries the phone being registered and a submitting flag into the set-password step; both
 * setters notify on every assignment, even when the value is unchanged.
 */
namespace Valnetia.ViewModels.Login
{
    /// <summary>
    /// 注册设置密码视图模型
    /// </summary>
    public class RegisterPasswordViewModel : PropertyChangedBase
    {
        private string _phone;
        /// <summary>
        /// 手机号
        /// </summary>
        public string Phone
        {
            get { return _phone; }
            set { _phone = value; this.NotifyPropertyChanged("Phone"); }
        }

        private bool _loginLoading;
        /// <summary>
        /// 提交中
        /// </summary>
        public bool LoginLoading
        {
            get { return _loginLoading; }
            set { _loginLoading = value; this.NotifyPropertyChanged("LoginLoading"); }
        }
    }
}
