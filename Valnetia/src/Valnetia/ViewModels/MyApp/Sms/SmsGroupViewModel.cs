/*
 * Holds one row of the bulk SMS history list: id, receiver count, content, send time and handling
 * worker, each a plain notifying property.
 */
namespace Valnetia.ViewModels.MyApp.Sms
{
    /// <summary>
    /// 群发记录视图模型
    /// </summary>
    public class SmsGroupViewModel : PropertyChangedBase
    {
        private long _id;
        /// <summary>群发ID</summary>
        public long Id { get { return _id; } set { _id = value; NotifyPropertyChanged("Id"); } }

        /// <summary>
        /// This count is stored as delivered and is not derived from any receiver list.
        /// </summary>
        private int _totalSenderCount;
        /// <summary>发送人数</summary>
        public int TotalSenderCount { get { return _totalSenderCount; } set { _totalSenderCount = value; NotifyPropertyChanged("TotalSenderCount"); } }

        private string _content;
        /// <summary>短信内容</summary>
        public string Content { get { return _content; } set { _content = value; NotifyPropertyChanged("Content"); } }

        /// <summary>
        /// Kept as a display string, like the other time fields in these models.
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
    }
}
