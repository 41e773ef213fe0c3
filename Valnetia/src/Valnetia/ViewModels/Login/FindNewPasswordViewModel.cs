/*
 * Holds only a submitting flag for the new password step; its setter notifies even when the value
 * is unchanged.
 */
namespace Valnetia.ViewModels.Login
{
    /// <summary>
    /// 设置新密码视图模型
    /// </summary>
    public class FindNewPasswordViewModel : PropertyChangedBase
    {
        private bool _loginLoading;
        /// <summary>
        /// 提交中
        /// </summary>
        public bool LoginLoading
        {
            get { return _loginLoading; }
            set { _loginLoading = value; this.NotifyPropertyChanged("LoginLoading"); }
        }
    }
}
