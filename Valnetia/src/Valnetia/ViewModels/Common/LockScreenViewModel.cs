/*
 * Holds the account name shown on the lock screen. Its setter passes "Username" to
 * NotifyPropertyChanged so bindings refresh on every assignment.
 */
namespace Valnetia.ViewModels.Common
{
    /// <summary>
    /// 锁屏视图模型
    /// </summary>
    public class LockScreenViewModel : PropertyChangedBase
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
    }
}
