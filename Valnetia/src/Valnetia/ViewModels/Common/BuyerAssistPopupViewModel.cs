/*
 * Backs a buyer suggestion popup. BuyerName holds the typed text with change notification.
 * SearchBuyerList is a get-only ObservableCollection created once, so callers refill it with Clear
 * and Add instead of replacing it, and bindings see each change.
 */
using System.Collections.ObjectModel;

namespace Valnetia.ViewModels.Common
{
    /// <summary>
    /// 买货方下拉提示视图模型
    /// </summary>
    public class BuyerAssistPopupViewModel : PropertyChangedBase
    {
        private string _buyerName;
        /// <summary>
        /// 输入的买货方名称
        /// </summary>
        public string BuyerName
        {
            get { return _buyerName; }
            set { _buyerName = value; this.NotifyPropertyChanged("BuyerName"); }
        }

        /// <summary>
        /// 查到的买货方列表
        /// </summary>
        public ObservableCollection<BuyerViewModel> SearchBuyerList { get; } = new ObservableCollection<BuyerViewModel>();
    }
}
