/*
 * Backs a farmer suggestion popup. FarmerName holds the typed text with change notification.
 * SearchFarmerList is a get-only ObservableCollection created once, so callers refill it with
 * Clear and Add instead of replacing it, and bindings see each change.
 */
using System.Collections.ObjectModel;

namespace Valnetia.ViewModels.Common
{
    /// <summary>
    /// 农户下拉提示视图模型
    /// </summary>
    public class FarmerAssistPopupViewModel : PropertyChangedBase
    {
        private string _farmerName;
        /// <summary>
        /// 输入的农户名称
        /// </summary>
        public string FarmerName
        {
            get { return _farmerName; }
            set { _farmerName = value; this.NotifyPropertyChanged("FarmerName"); }
        }

        /// <summary>
        /// 查到的农户列表
        /// </summary>
        public ObservableCollection<FarmerViewModel> SearchFarmerList { get; } = new ObservableCollection<FarmerViewModel>();
    }
}
