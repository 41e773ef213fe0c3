/*
 * Holds the scan-code login state: the name of the page to go back to, a logging-in flag, and the
 * ticket and phone for new-device verification. It derives from PropertyChangedBase, not from
 * NewDeviceVerifyViewModel, so it has no code or countdown properties.
 */
namespace Valnetia.ViewModels.Login
{
    /// <summary>
    /// 扫码登录视图模型
    /// </summary>
    public class ScanCodeLoginViewModel : PropertyChangedBase
    {
        /// <summary>
        /// Plain text with no check that it names an existing page.
        /// </summary>
        private string _topName;
        /// <summary>
        /// 返回的上一页名称
        /// </summary>
        public string TopName
        {
            get { return _topName; }
            set { _topName = value; this.NotifyPropertyChanged("TopName"); }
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

        private string _deviceVerifyTicket;
        /// <summary>
        /// 新设备验证票证
        /// </summary>
        public string DeviceVerifyTicket
        {
            get { return _deviceVerifyTicket; }
            set { _deviceVerifyTicket = value; this.NotifyPropertyChanged("DeviceVerifyTicket"); }
        }

        private string _deviceVerifyPhone;
        /// <summary>
        /// 新设备验证手机号
        /// </summary>
        public string DeviceVerifyPhone
        {
            get { return _deviceVerifyPhone; }
            set { _deviceVerifyPhone = value; this.NotifyPropertyChanged("DeviceVerifyPhone"); }
        }
    }
}
