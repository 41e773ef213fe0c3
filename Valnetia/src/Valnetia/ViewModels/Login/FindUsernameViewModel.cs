/*
 * Adds a recovery ticket to the inherited phone, code, countdown and loading properties of the
 * new-device verification model.
 */
namespace Valnetia.ViewModels.Login
{
    /// <summary>
    /// 找回账号视图模型
    /// </summary>
    public class FindUsernameViewModel : NewDeviceVerifyViewModel
    {
        private string _findTicket;
        /// <summary>
        /// 找回账号票证
        /// </summary>
        public string FindTicket
        {
            get { return _findTicket; }
            set { _findTicket = value; this.NotifyPropertyChanged("FindTicket"); }
        }
    }
}
