/*
 * Represents one staff member as a row in attendance lists and in the department staff dialog,
 * where AttendDeptStaffViewModel.StaffList holds these rows. It carries identity, contact and
 * department fields, an enabled status, a registration count and the time the staff member was
 * added. Every setter stores the value and notifies under a literal name, so renaming a property
 * also requires changing the string.
 */
namespace Valnetia.ViewModels.MyApp.Attendance
{
    /// <summary>
    /// 考勤员工视图模型
    /// </summary>
    public class AttendStaffViewModel : PropertyChangedBase
    {
        private int _series;
        /// <summary>
        /// 序号
        /// </summary>
        public int Series
        {
            get { return _series; }
            set { _series = value; this.NotifyPropertyChanged("Series"); }
        }

        /// <summary>
        /// Id here is the staff member's ID, which corresponds to StaffId on AttendViewModel and
        /// AttendRegisterStaffViewModel.
        /// </summary>
        private string _id;
        /// <summary>
        /// 员工ID
        /// </summary>
        public string Id
        {
            get { return _id; }
            set { _id = value; this.NotifyPropertyChanged("Id"); }
        }

        private string _name;
        /// <summary>
        /// 员工名称
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; this.NotifyPropertyChanged("Name"); }
        }

        private string _phone;
        /// <summary>
        /// 电话
        /// </summary>
        public string Phone
        {
            get { return _phone; }
            set { _phone = value; this.NotifyPropertyChanged("Phone"); }
        }

        private int? _gender;
        /// <summary>
        /// 性别
        /// </summary>
        public int? Gender
        {
            get { return _gender; }
            set { _gender = value; this.NotifyPropertyChanged("Gender"); }
        }

        private string _deptId;
        /// <summary>
        /// 部门ID
        /// </summary>
        public string DeptId
        {
            get { return _deptId; }
            set { _deptId = value; this.NotifyPropertyChanged("DeptId"); }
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

        /// <summary>
        /// Status is an int that defaults to 0, so a newly created row reads as disabled until
        /// Status is set.
        /// </summary>
        private int _status;
        /// <summary>
        /// 状态（1启用 0停用）
        /// </summary>
        public int Status
        {
            get { return _status; }
            set { _status = value; this.NotifyPropertyChanged("Status"); }
        }

        private string _deptName;
        /// <summary>
        /// 部门名称
        /// </summary>
        public string DeptName
        {
            get { return _deptName; }
            set { _deptName = value; this.NotifyPropertyChanged("DeptName"); }
        }

        /// <summary>
        /// RegisterCount is a long, unlike the int RegisterCount on AttendDayOfWeekViewModel, so
        /// copying a value from this class to that one needs an explicit conversion.
        /// </summary>
        private long _registerCount;
        /// <summary>
        /// 登记次数
        /// </summary>
        public long RegisterCount
        {
            get { return _registerCount; }
            set { _registerCount = value; this.NotifyPropertyChanged("RegisterCount"); }
        }

        /// <summary>
        /// AddTime is a string, so sorting by it compares text rather than times.
        /// </summary>
        private string _addTime;
        /// <summary>
        /// 添加时间
        /// </summary>
        public string AddTime
        {
            get { return _addTime; }
            set { _addTime = value; this.NotifyPropertyChanged("AddTime"); }
        }
    }
}
