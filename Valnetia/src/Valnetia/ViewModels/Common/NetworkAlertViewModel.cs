/*
 * TryConnectTime is a plain int with change notification. Counting it down is left to whatever
 * assigns it, and each assignment refreshes the bound countdown.
 */
namespace Valnetia.ViewModels.Common
{
    /// <summary>
    /// 网络异常提示视图模型
    /// </summary>
    public class NetworkAlertViewModel : PropertyChangedBase
    {
        private int _tryConnectTime;
        /// <summary>
        /// 自动重连倒计时（秒）
        /// </summary>
        public int TryConnectTime
        {
            get { return _tryConnectTime; }
            set { _tryConnectTime = value; this.NotifyPropertyChanged("TryConnectTime"); }
        }
    }
}
