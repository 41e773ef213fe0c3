/*
 * Holds the compose form for an SMS: the content text, a character count and the chosen receivers.
 */
using System.Collections.ObjectModel;

namespace Valnetia.ViewModels.MyApp.Sms
{
    /// <summary>
    /// 发送短信视图模型
    /// </summary>
    public class SmsGroupSendViewModel : PropertyChangedBase
    {
        private string _smsContent;
        /// <summary>短信内容</summary>
        public string SmsContent { get { return _smsContent; } set { _smsContent = value; NotifyPropertyChanged("SmsContent"); } }

        /// <summary>
        /// FontCount is not computed from SmsContent here, so whoever edits the content must update
        /// it.
        /// </summary>
        private int _fontCount;
        /// <summary>已输入字数</summary>
        public int FontCount { get { return _fontCount; } set { _fontCount = value; NotifyPropertyChanged("FontCount"); } }

        /// <summary>接收人</summary>
        public ObservableCollection<SmsGroupReceiverViewModel> SmsGroupReceivers { get; } = new ObservableCollection<SmsGroupReceiverViewModel>();
    }
}
