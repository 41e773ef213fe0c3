/*
 * Holds the detail of one bulk SMS send: its id, the message content, the send time, the handling
 * worker and the receivers. Receivers appear twice, as the ReceiverPhones string and as the
 * SmsGroupReceivers collection, and nothing in this class keeps the two in step.
 */
using System.Collections.ObjectModel;

namespace Valnetia.ViewModels.MyApp.Sms
{
    /// <summary>
    /// 群发详情视图模型
    /// </summary>
    public class SmsGroupInfoViewModel : PropertyChangedBase
    {
        private long _id;
        /// <summary>群发ID</summary>
        public long Id { get { return _id; } set { _id = value; NotifyPropertyChanged("Id"); } }

        private string _content;
        /// <summary>短信内容</summary>
        public string Content { get { return _content; } set { _content = value; NotifyPropertyChanged("Content"); } }

        /// <summary>
        /// The send time is a string, formatted wherever it is filled.
        /// </summary>
        private string _sendTime;
        /// <summary>发送时间</summary>
        public string SendTime { get { return _sendTime; } set { _sendTime = value; NotifyPropertyChanged("SendTime"); } }

        private string _workerId;
        /// <summary>经办人ID</summary>
        public string WorkerId { get { return _workerId; } set { _workerId = value; NotifyPropertyChanged("WorkerId"); } }

        private string _workerName;
        /// <summary>经办人</summary>
        public string WorkerName { get { return _workerName; } set { _workerName = value; NotifyPropertyChanged("WorkerName"); } }

        /// <summary>
        /// Because this is one delimited string, splitting it into numbers is left to the caller.
        /// </summary>
        private string _receiverPhones;
        /// <summary>接收人手机号（逗号分隔）</summary>
        public string ReceiverPhones { get { return _receiverPhones; } set { _receiverPhones = value; NotifyPropertyChanged("ReceiverPhones"); } }

        /// <summary>接收人</summary>
        public ObservableCollection<SmsGroupReceiverViewModel> SmsGroupReceivers { get; } = new ObservableCollection<SmsGroupReceiverViewModel>();
    }
}
