/*
 * Holds the account name typed for password login and the ticket and phone used by new-device
 * verification; it derives straight from PropertyChangedBase and has no password or loading
 * property.
 */
namespace Valnetia.ViewModels.Login
{
    /// <summary>
    /// 密码登录视图模型
    /// </summary>
    public class PasswordLoginViewModel : PropertyChangedBase
    {
        private string _username;
        /// <summary>
        /// 登录账号
        /// </summary>
        public string Username
        {
            get { return _username; }
            set { _username = value; this.NotifyPropertyChanged("Username"); }
        }

        /// <summary>
        /// Starts as null; nothing in this class sets it, so it stays null until assigned from
        /// outside.
        /// </summary>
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
