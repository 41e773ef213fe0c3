/*
 * Holds one staff member as shown in a list: id, name, phone, login name, role id and name,
 * status, and the added and last-changed times. Each setter stores the value and notifies under
 * its own name. There is no check for an unchanged value and no link between fields.
 */
namespace Valnetia.ViewModels.Manage.Staffer
{
    /// <summary>
    /// 员工视图模型
    /// </summary>
    public class StafferViewModel : PropertyChangedBase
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
        /// 电话
        /// </summary>
        public string StaffPhone
        {
            get { return _staffPhone; }
            set { _staffPhone = value; NotifyPropertyChanged("StaffPhone"); }
        }

        private string _username;
        /// <summary>
        /// 登录账号
        /// </summary>
        public string Username
        {
            get { return _username; }
            set { _username = value; NotifyPropertyChanged("Username"); }
        }

        /// <summary>
        /// RoleId and RoleName are set independently; nothing here keeps the name in step with the
        /// id.
        /// </summary>
        private string _roleId;
        /// <summary>
        /// 角色编号
        /// </summary>
        public string RoleId
        {
            get { return _roleId; }
            set { _roleId = value; NotifyPropertyChanged("RoleId"); }
        }

        private string _roleName;
        /// <summary>
        /// 角色名称
        /// </summary>
        public string RoleName
        {
            get { return _roleName; }
            set { _roleName = value; NotifyPropertyChanged("RoleName"); }
        }

        /// <summary>
        /// An int here, while the edit form holds its status as text, so moving a value between the
        /// two needs a conversion.
        /// </summary>
        private int _status;
        /// <summary>
        /// 状态（0停用 1启用）
        /// </summary>
        public int Status
        {
            get { return _status; }
            set { _status = value; NotifyPropertyChanged("Status"); }
        }

        /// <summary>
        /// Both times are held as text, so sorting them compares characters, not points in time.
        /// </summary>
        private string _addTime;
        /// <summary>
        /// 添加时间
        /// </summary>
        public string AddTime
        {
            get { return _addTime; }
            set { _addTime = value; NotifyPropertyChanged("AddTime"); }
        }

        private string _lastUpdateTime;
        /// <summary>
        /// 最后修改时间
        /// </summary>
        public string LastUpdateTime
        {
            get { return _lastUpdateTime; }
            set { _lastUpdateTime = value; NotifyPropertyChanged("LastUpdateTime"); }
        }
    }
}
