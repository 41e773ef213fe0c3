/*
 * Holds the phone, verification code, countdown, submitting flag and ticket of the password
 * recovery step. It declares these fields itself instead of inheriting from
 * NewDeviceVerifyViewModel, so its code property is named ValidCode rather than Code.
 */
namespace Valnetia.ViewModels.Login
{
    /// <summary>
    /// 找回密码视图模型
    /// </summary>
    public class FindPasswordViewModel : PropertyChangedBase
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

        private string _validCode;
        /// <summary>
        /// 验证码
        /// </summary>
        public string ValidCode
        {
            get { return _validCode; }
            set { _validCode = value; this.NotifyPropertyChanged("ValidCode"); }
        }

        /// <summary>
        /// The countdown and the ValidCodeLoading flag are stored independently; setting the
        /// countdown to 0 does not clear the flag, so both need updating together.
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
        /// 提交中
        /// </summary>
        public bool LoginLoading
        {
            get { return _loginLoading; }
            set { _loginLoading = value; this.NotifyPropertyChanged("LoginLoading"); }
        }

        /// <summary>
        /// Starts as null; the class does not tie it to the phone or code.
        /// </summary>
        private string _findTicket;
        /// <summary>
        /// 找回密码票证
        /// </summary>
        public string FindTicket
        {
            get { return _findTicket; }
            set { _findTicket = value; this.NotifyPropertyChanged("FindTicket"); }
        }
    }
}
