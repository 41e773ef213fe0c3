/*
 * Holds the add or edit form of a staff member, with options for status and role. Username is
 * derived: setting StaffCode or PurchaserUsername rebuilds it as the main account, a colon and the
 * staff code. Reset clears the entered values but keeps PurchaserUsername, ActionMode and both
 * option lists, so the form can be reused under the same main account.
 */
using System.Collections.ObjectModel;

namespace Valnetia.ViewModels.Manage.Staffer
{
    /// <summary>
    /// 员工新增、编辑视图模型
    /// </summary>
    public class StafferDetailViewModel : PropertyChangedBase
    {
        private string _id;
        /// <summary>
        /// 员工编号
        /// </summary>
        public string Id
        {
            get { return _id; }
            set { _id = value; NotifyPropertyChanged("Id"); }
        }

        private string _staffName;
        /// <summary>
        /// 姓名
        /// </summary>
        public string StaffName
        {
            get { return _staffName; }
            set { _staffName = value; NotifyPropertyChanged("StaffName"); }
        }

        private string _staffPhone;
        /// <summary>
        /// 联系电话
        /// </summary>
        public string StaffPhone
        {
            get { return _staffPhone; }
            set { _staffPhone = value; NotifyPropertyChanged("StaffPhone"); }
        }

        private string _staffCode;
        /// <summary>
        /// 员工工号（登录账号为“主账号:工号”）
        /// </summary>
        public string StaffCode
        {
            get { return _staffCode; }
            // RefreshUsername runs after StaffCode is notified, so listeners see the new code
            // before the new Username.
            set { _staffCode = value; NotifyPropertyChanged("StaffCode"); RefreshUsername(); }
        }

        private string _purchaserUsername;
        /// <summary>
        /// 主账号
        /// </summary>
        public string PurchaserUsername
        {
            get { return _purchaserUsername; }
            // Setting the main account while StaffCode is empty leaves Username null.
            set { _purchaserUsername = value; NotifyPropertyChanged("PurchaserUsername"); RefreshUsername(); }
        }

        private string _username;
        /// <summary>
        /// 登录账号
        /// </summary>
        public string Username
        {
            get { return _username; }
            // A value set here directly lasts only until StaffCode or PurchaserUsername is set
            // again.
            set { _username = value; NotifyPropertyChanged("Username"); }
        }

        private string _roleId;
        /// <summary>
        /// 角色编号
        /// </summary>
        public string RoleId
        {
            get { return _roleId; }
            set { _roleId = value; NotifyPropertyChanged("RoleId"); }
        }

        /// <summary>
        /// Text such as "0" or "1", unlike the int status of a staff member in the list.
        /// </summary>
        private string _status;
        /// <summary>
        /// 状态（0停用 1启用）
        /// </summary>
        public string Status
        {
            get { return _status; }
            set { _status = value; NotifyPropertyChanged("Status"); }
        }

        private string _description;
        /// <summary>
        /// 备注
        /// </summary>
        public string Description
        {
            get { return _description; }
            set { _description = value; NotifyPropertyChanged("Description"); }
        }

        private int _actionMode;
        /// <summary>
        /// 0新增 1编辑
        /// </summary>
        public int ActionMode
        {
            get { return _actionMode; }
            set { _actionMode = value; NotifyPropertyChanged("ActionMode"); }
        }

        /// <summary>
        /// 状态选项
        /// </summary>
        public ObservableCollection<DataValueViewModel> StatusList { get; } = new ObservableCollection<DataValueViewModel>();

        /// <summary>
        /// 角色选项
        /// </summary>
        public ObservableCollection<RoleViewModel> Roles { get; } = new ObservableCollection<RoleViewModel>();

        /// <summary>
        /// 清空输入
        /// </summary>
        public void Reset()
        {
            Id = null;
            StaffName = null;
            StaffPhone = null;
            // Clearing StaffCode already sets Username to null through RefreshUsername; the next
            // line sets it to null once more.
            StaffCode = null;
            Username = null;
            RoleId = null;
            Status = null;
            Description = null;
        }

        private void RefreshUsername()
        {
            // For main account "shop" and code "07" this gives "shop:07". A blank or whitespace
            // code gives null. A null main account with code "07" gives ":07", because string
            // concatenation treats null as empty.
            Username = string.IsNullOrWhiteSpace(StaffCode) ? null : PurchaserUsername + ":" + StaffCode;
        }
    }
}
