/*
 * Base for the view models: NotifyPropertyChanged raises PropertyChanged with the given name, and
 * does nothing when no handler is attached.
 */
using System.ComponentModel;

namespace Valnetia.ViewModels
{
    /// <summary>
    /// 视图模型基类：属性变化时通知界面
    /// </summary>
    public class PropertyChangedBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 通知属性已变化
        /// </summary>
        protected void NotifyPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
