/*
 * Holds the seconds left before returning to login after registration; the value is stored as
 * given, with no lower bound.
 */
namespace Valnetia.ViewModels.Login
{
    /// <summary>
    /// 注册成功视图模型
    /// </summary>
    public class RegisterUserSuccessViewModel : PropertyChangedBase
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
