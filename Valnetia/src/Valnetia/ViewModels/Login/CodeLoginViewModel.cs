/*
 * Extends the new-device verification model with the tickets and phone that code login stores; the
 * phone, code, countdown and loading state come from the base class.
 */
namespace Valnetia.ViewModels.Login
{
    /// <summary>
    /// 验证码登录视图模型
    /// </summary>
    public class CodeLoginViewModel : NewDeviceVerifyViewModel
    {
        private string _ticket;
        /// <summary>
        /// 注册票证（未注册的手机号）
        /// </summary>
        public string Ticket
        {
            get { return _ticket; }
            set { _ticket = value; this.NotifyPropertyChanged("Ticket"); }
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

        /// <summary>
        /// Separate from the inherited Phone property; setting one never changes the other.
        /// </summary>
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
