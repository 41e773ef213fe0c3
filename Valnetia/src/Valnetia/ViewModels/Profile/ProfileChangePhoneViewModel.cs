/*
 * Holds the two-step phone change form: a verification code for the current phone, the new phone
 * and its own code, and a countdown for each code. Nothing here runs a timer. The countdowns
 * change only when something sets them, and each set raises a notification.
 */
namespace Valnetia.ViewModels.Profile
{
    /// <summary>
    /// 修改手机号视图模型
    /// </summary>
    public class ProfileChangePhoneViewModel : PropertyChangedBase
    {
        private string username;
        private string phone;
        private string oldValidCode;
        /// <summary>
        /// NewPhone is kept separate from Phone, and Phone keeps the current number until some
        /// caller overwrites it.
        /// </summary>
        private string newPhone;
        private string newValidCode;
        /// <summary>
        /// Both countdowns are ints that start at 0 on a new instance. They are independent, so the
        /// old and new codes can count down at different times.
        /// </summary>
        private int oldCodeTimeout;
        private int newCodeTimeout;

        /// <summary>
        /// 账号
        /// </summary>
        public string Username
        {
            get { return username; }
            set { username = value; NotifyPropertyChanged("Username"); }
        }

        /// <summary>
        /// 当前手机号
        /// </summary>
        public string Phone
        {
            get { return phone; }
            set { phone = value; NotifyPropertyChanged("Phone"); }
        }

        /// <summary>
        /// 旧手机号验证码
        /// </summary>
        public string OldValidCode
        {
            get { return oldValidCode; }
            set { oldValidCode = value; NotifyPropertyChanged("OldValidCode"); }
        }

        /// <summary>
        /// 新手机号
        /// </summary>
        public string NewPhone
        {
            get { return newPhone; }
            set { newPhone = value; NotifyPropertyChanged("NewPhone"); }
        }

        /// <summary>
        /// 新手机号验证码
        /// </summary>
        public string NewValidCode
        {
            get { return newValidCode; }
            set { newValidCode = value; NotifyPropertyChanged("NewValidCode"); }
        }

        /// <summary>
        /// 旧手机号验证码剩余秒数
        /// </summary>
        public int OldCodeTimeout
        {
            get { return oldCodeTimeout; }
            set { oldCodeTimeout = value; NotifyPropertyChanged("OldCodeTimeout"); }
        }

        /// <summary>
        /// 新手机号验证码剩余秒数
        /// </summary>
        public int NewCodeTimeout
        {
            get { return newCodeTimeout; }
            set { newCodeTimeout = value; NotifyPropertyChanged("NewCodeTimeout"); }
        }
    }
}
