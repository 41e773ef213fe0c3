/*
 * Carries the logged-in user's name and avatar address for the header of the track window. Each
 * setter notifies by property name, so the bound header updates.
 */
namespace Valnetia.ViewModels.MyApp.Track
{
    /// <summary>
    /// 溯源窗口顶部（登录用户）视图模型
    /// </summary>
    public class TrackHeaderPartViewModel : PropertyChangedBase
    {
        private string _username;
        /// <summary>用户名</summary>
        public string Username { get { return _username; } set { _username = value; NotifyPropertyChanged("Username"); } }

        private string _avatar;
        /// <summary>头像地址</summary>
        public string Avatar { get { return _avatar; } set { _avatar = value; NotifyPropertyChanged("Avatar"); } }
    }
}
