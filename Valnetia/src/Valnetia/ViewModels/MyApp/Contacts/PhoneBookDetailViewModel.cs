/*
 * Backs a form for adding or editing a contact, holding the contact fields, the chosen group ID
 * and a get-only collection of groups for the group picker. Reset returns the fields to their
 * defaults while leaving the picker's groups loaded, so one instance can serve repeated adds and
 * edits.
 */
using System.Collections.ObjectModel;

namespace Valnetia.ViewModels.MyApp.Contacts
{
    /// <summary>
    /// 联系人新增、编辑视图模型
    /// </summary>
    public class PhoneBookDetailViewModel : PropertyChangedBase
    {
        /// <summary>
        /// A long that starts at 0; Reset also sets it back to 0.
        /// </summary>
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
        /// Starts at 1 and Reset restores 1, so new and reset forms agree.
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
        /// Starts at 0, the value that the main page's group filter documents as ungrouped.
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
        /// 分组下拉
        /// </summary>
        public ObservableCollection<PhoneBookGroupViewModel> PhoneBookGroups { get; } = new ObservableCollection<PhoneBookGroupViewModel>();

        /// <summary>
        /// 重置
        /// </summary>
        public void Reset()
        {
            // Each assignment goes through its setter, so a reset raises one notification per
            // field.
            Id = 0;
            ContactName = null;
            ContactPhone = null;
            Gender = 1;
            Address = null;
            Remark = null;
            // PhoneBookGroups is not cleared, so the picker keeps its entries after a reset.
            PhoneBookGroupId = 0;
        }
    }
}
