/*
 * Holds the contact picker for SMS receivers: a search keyword and the list of contacts shown for
 * it. Filtering by the keyword happens outside this class.
 */
using System.Collections.ObjectModel;

namespace Valnetia.ViewModels.MyApp.Sms
{
    /// <summary>
    /// 选择接收人视图模型
    /// </summary>
    public class SmsReceiverViewModel : PropertyChangedBase
    {
        private string _keyword;
        /// <summary>关键字</summary>
        public string Keyword { get { return _keyword; } set { _keyword = value; NotifyPropertyChanged("Keyword"); } }

        /// <summary>通讯录联系人</summary>
        public ObservableCollection<SmsGroupReceiverViewModel> Receivers { get; } = new ObservableCollection<SmsGroupReceiverViewModel>();
    }
}
