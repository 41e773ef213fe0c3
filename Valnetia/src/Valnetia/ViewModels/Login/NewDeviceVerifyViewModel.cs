/*
 * Base for the verification-code screens: holds the phone, the entered code, the code countdown
 * and two busy flags, each a field behind a property whose setter stores the value and then
 * notifies with a literal name. CodeLoginViewModel, FindNewUsernameViewModel and
 * FindUsernameViewModel inherit all of these.
 */
namespace Valnetia.ViewModels.Login
{
    /// <summary>
    /// 新设备验证视图模型
    /// </summary>
    public class NewDeviceVerifyViewModel : PropertyChangedBase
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

        private string _code;
        /// <summary>
        /// 验证码
        /// </summary>
        public string Code
        {
            get { return _code; }
            set { _code = value; this.NotifyPropertyChanged("Code"); }
        }

        /// <summary>
        /// Starts at 0; the countdown and ValidCodeLoading are separate fields, so changing one
        /// never updates the other.
        /// </summary>
        private int _validCodeTimeout;
        /// <summary>
        /// 验证码倒计时（秒）
        /// </summary>
        public int ValidCodeTimeout
        {
            get { return _validCodeTimeout; }
            set { _validCodeTimeout = value; this.NotifyPropertyChanged("ValidCodeTimeout"); }
        }

        private bool _validCodeLoading;
        /// <summary>
        /// 验证码倒计时中
        /// </summary>
        public bool ValidCodeLoading
        {
            get { return _validCodeLoading; }
            set { _validCodeLoading = value; this.NotifyPropertyChanged("ValidCodeLoading"); }
        }

        private bool _loginLoading;
        /// <summary>
        /// 登录中
        /// </summary>
        public bool LoginLoading
        {
            get { return _loginLoading; }
            set { _loginLoading = value; this.NotifyPropertyChanged("LoginLoading"); }
        }
    }
}
