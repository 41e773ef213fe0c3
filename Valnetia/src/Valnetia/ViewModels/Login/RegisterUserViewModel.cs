/*
 * Holds the registration step's phone, verification code, code countdown, registering flag and the
 * ticket for the next step. Like FindPasswordViewModel it declares these itself, uses ValidCode as
 * the code property and names its busy flag RegisterLoading, so it shares no properties with
 * NewDeviceVerifyViewModel.
 */
namespace Valnetia.ViewModels.Login
{
    /// <summary>
    /// 注册账号视图模型
    /// </summary>
    public class RegisterUserViewModel : PropertyChangedBase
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
        /// Stored apart from ValidCodeLoading; a countdown of 0 does not reset the flag by itself.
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

        /// <summary>
        /// Separate from ValidCodeLoading, so sending a code and registering can both be marked
        /// busy at once.
        /// </summary>
        private bool _registerLoading;
        /// <summary>
        /// 注册中
        /// </summary>
        public bool RegisterLoading
        {
            get { return _registerLoading; }
            set { _registerLoading = value; this.NotifyPropertyChanged("RegisterLoading"); }
        }

        /// <summary>
        /// Null until assigned; the class itself never fills it.
        /// </summary>
        private string _registerTicket;
        /// <summary>
        /// 注册票证
        /// </summary>
        public string RegisterTicket
        {
            get { return _registerTicket; }
            set { _registerTicket = value; this.NotifyPropertyChanged("RegisterTicket"); }
        }
    }
}
