/*
 * Holds the state for changing the login password by verification code: the account, the code that
 * was entered and the code's remaining countdown.
 */
namespace Valnetia.ViewModels.Profile
{
    /// <summary>
    /// 修改登录密码视图模型
    /// </summary>
    public class ProfileLoginPasswordViewModel : PropertyChangedBase
    {
        private string username;
        private string validCode;
        /// <summary>
        /// Starts at 0 and changes only when assigned; no timer lives in this class.
        /// </summary>
        private int codeTimeout;

        /// <summary>
        /// 账号
        /// </summary>
        public string Username
        {
            get { return username; }
            set { username = value; NotifyPropertyChanged("Username"); }
        }

        /// <summary>
        /// 验证码
        /// </summary>
        public string ValidCode
        {
            get { return validCode; }
            set { validCode = value; NotifyPropertyChanged("ValidCode"); }
        }

        /// <summary>
        /// 验证码剩余秒数
        /// </summary>
        public int CodeTimeout
        {
            get { return codeTimeout; }
            set { codeTimeout = value; NotifyPropertyChanged("CodeTimeout"); }
        }
    }
}
