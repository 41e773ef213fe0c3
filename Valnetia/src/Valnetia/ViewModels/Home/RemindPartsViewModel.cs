using System.Collections.ObjectModel;

namespace Valnetia.ViewModels.Home
{
    /// <summary>
    /// 首页提醒视图模型
    /// </summary>
    public class RemindPartsViewModel : PropertyChangedBase
    {
        /// <summary>
        /// 首页提醒列表
        /// </summary>
        public ObservableCollection<RemindHomeViewModel> HomeReminds { get; } = new ObservableCollection<RemindHomeViewModel>();
    }
}
