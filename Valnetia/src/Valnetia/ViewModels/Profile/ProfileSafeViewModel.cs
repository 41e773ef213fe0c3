/*
 * Holds the account security page's summary: username, member type and phone, each raising a
 * notification when set.
 */
namespace Valnetia.ViewModels.Profile
{
    /// <summary>
    /// 账号安全视图模型
    /// </summary>
    public class ProfileSafeViewModel : PropertyChangedBase
    {
        private string username;
        private int memberType;
        private string phone;

        /// <summary>
        /// 用户名
        /// </summary>
        public string Username
        {
            get { return username; }
            set { username = value; NotifyPropertyChanged("Username"); }
        }

        /// <summary>
        /// 会员类型
        /// </summary>
        public int MemberType
        {
            get { return memberType; }
            set { memberType = value; NotifyPropertyChanged("MemberType"); }
        }

        /// <summary>
        /// 手机号（中间隐藏）
        /// </summary>
        public string Phone
        {
            // Stores whatever string it is given, and no masking happens in this setter, so the
            // number must be hidden before it is assigned.
            get { return phone; }
            set { phone = value; NotifyPropertyChanged("Phone"); }
        }
    }
}
