/*
 * Holds one SMS receiver with its name, phone, source and a checked flag. The send page, the group
 * detail and the contact picker all use this same type.
 */
namespace Valnetia.ViewModels.MyApp.Sms
{
    /// <summary>
    /// 短信接收人视图模型
    /// </summary>
    public class SmsGroupReceiverViewModel : PropertyChangedBase
    {
        private long _id;
        /// <summary>接收人ID</summary>
        public long Id { get { return _id; } set { _id = value; NotifyPropertyChanged("Id"); } }

        private string _receiverName;
        /// <summary>接收人</summary>
        public string ReceiverName { get { return _receiverName; } set { _receiverName = value; NotifyPropertyChanged("ReceiverName"); } }

        private string _phone;
        /// <summary>手机号</summary>
        public string Phone { get { return _phone; } set { _phone = value; NotifyPropertyChanged("Phone"); } }

        /// <summary>
        /// Only code 1 is documented, and the field starts at 0.
        /// </summary>
        private int _fromType;
        /// <summary>来源（1 通讯录）</summary>
        public int FromType { get { return _fromType; } set { _fromType = value; NotifyPropertyChanged("FromType"); } }

        /// <summary>
        /// Lets a receiver be picked in lists; setting it only notifies and changes no other
        /// receiver.
        /// </summary>
        private bool _isChecked;
        /// <summary>是否选中</summary>
        public bool IsChecked { get { return _isChecked; } set { _isChecked = value; NotifyPropertyChanged("IsChecked"); } }
    }
}
