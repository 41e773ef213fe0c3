/*
 * Holds the return-to-login countdown after an account is recovered; any int is accepted and every
 * assignment raises a notification.
 */
namespace Valnetia.ViewModels.Login
{
    /// <summary>
    /// 找回账号成功视图模型
    /// </summary>
    public class FindUsernameSuccessViewModel : PropertyChangedBase
    {
        private int _closeTime;
        /// <summary>
        /// 返回登录倒计时（秒）
        /// </summary>
        public int CloseTime
        {
            get { return _closeTime; }
            set { _closeTime = value; this.NotifyPropertyChanged("CloseTime"); }
        }
    }
}
