/*
 * Represents one contact row in the list, with a selection flag, the contact fields, the group it
 * belongs to by both ID and name, and who added it by both ID and name. The same type also fills
 * the move dialog's list of contacts to move. Each setter only stores and notifies, so nothing
 * here keeps the group name in step with the group ID.
 */
namespace Valnetia.ViewModels.MyApp.Contacts
{
    /// <summary>
    /// 联系人视图模型
    /// </summary>
    public class PhoneBookViewModel : PropertyChangedBase
    {
        /// <summary>
        /// Changing this does not update the main page's select-all flag by itself; RefreshAllCheck
        /// there has to be called.
        /// </summary>
        private bool _isChecked;
        /// <summary>
        /// 是否选中
        /// </summary>
        public bool IsChecked
        {
            get { return _isChecked; }
            set { _isChecked = value; this.NotifyPropertyChanged("IsChecked"); }
        }

        private long _id;
        /// <summary>
        /// 联系人ID
        /// </summary>
        public long Id
        {
            get { return _id; }
            set { _id = value; this.NotifyPropertyChanged("Id"); }
        }

        private string _contactName;
        /// <summary>
        /// 姓名
        /// </summary>
        public string ContactName
        {
            get { return _contactName; }
            set { _contactName = value; this.NotifyPropertyChanged("ContactName"); }
        }

        private string _contactPhone;
        /// <summary>
        /// 电话
        /// </summary>
        public string ContactPhone
        {
            get { return _contactPhone; }
            set { _contactPhone = value; this.NotifyPropertyChanged("ContactPhone"); }
        }

        /// <summary>
        /// Starts at 1, matching the detail form's default.
        /// </summary>
        private int _gender = 1;
        /// <summary>
        /// 性别
        /// </summary>
        public int Gender
        {
            get { return _gender; }
            set { _gender = value; this.NotifyPropertyChanged("Gender"); }
        }

        private string _address;
        /// <summary>
        /// 地址
        /// </summary>
        public string Address
        {
            get { return _address; }
            set { _address = value; this.NotifyPropertyChanged("Address"); }
        }

        private string _remark;
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark
        {
            get { return _remark; }
            set { _remark = value; this.NotifyPropertyChanged("Remark"); }
        }

        /// <summary>
        /// A long starting at 0, the value that the main page's filter documents for ungrouped.
        /// </summary>
        private long _phoneBookGroupId;
        /// <summary>
        /// 分组ID
        /// </summary>
        public long PhoneBookGroupId
        {
            get { return _phoneBookGroupId; }
            set { _phoneBookGroupId = value; this.NotifyPropertyChanged("PhoneBookGroupId"); }
        }

        /// <summary>
        /// Stored separately from PhoneBookGroupId, so a name set here is not looked up from the
        /// ID.
        /// </summary>
        private string _phoneBookGroupName;
        /// <summary>
        /// 分组名称
        /// </summary>
        public string PhoneBookGroupName
        {
            get { return _phoneBookGroupName; }
            set { _phoneBookGroupName = value; this.NotifyPropertyChanged("PhoneBookGroupName"); }
        }

        /// <summary>
        /// Kept as a string ID, unlike the long contact and group IDs.
        /// </summary>
        private string _workerId;
        /// <summary>
        /// 添加人ID
        /// </summary>
        public string WorkerId
        {
            get { return _workerId; }
            set { _workerId = value; this.NotifyPropertyChanged("WorkerId"); }
        }

        /// <summary>
        /// Display text only; nothing here links it back to WorkerId.
        /// </summary>
        private string _workerName;
        /// <summary>
        /// 添加人
        /// </summary>
        public string WorkerName
        {
            get { return _workerName; }
            set { _workerName = value; this.NotifyPropertyChanged("WorkerName"); }
        }
    }
}
