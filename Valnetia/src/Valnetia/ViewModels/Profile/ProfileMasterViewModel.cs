/*
 * Holds the summary shown on the personal centre: account name, member type, registration time,
 * phone and avatar, each notifying under its own name when set.
 */
namespace Valnetia.ViewModels.Profile
{
    /// <summary>
    /// 个人中心视图模型
    /// </summary>
    public class ProfileMasterViewModel : PropertyChangedBase
    {
        private string username;
        /// <summary>
        /// An int, so a new instance starts at 0 before data is loaded.
        /// </summary>
        private int memberType;
        /// <summary>
        /// Held as a ready-made string, so no date formatting or parsing happens here.
        /// </summary>
        private string registerTime;
        private string phone;
        /// <summary>
        /// A string, not an ImageSource as in ProductViewModel, so turning it into a picture is
        /// left to the binding side.
        /// </summary>
        private string avatar;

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
        /// 注册时间
        /// </summary>
        public string RegisterTime
        {
            get { return registerTime; }
            set { registerTime = value; NotifyPropertyChanged("RegisterTime"); }
        }

        /// <summary>
        /// 手机号
        /// </summary>
        public string Phone
        {
            get { return phone; }
            set { phone = value; NotifyPropertyChanged("Phone"); }
        }

        /// <summary>
        /// 头像
        /// </summary>
        public string Avatar
        {
            get { return avatar; }
            set { avatar = value; NotifyPropertyChanged("Avatar"); }
        }
    }
}
