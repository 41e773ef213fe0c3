/*
 * Represents one attendance registration record: who registered it, for which department and staff
 * member, on which date, at what salary price and type, and when it was created and last changed.
 * It appears in a calendar day's Attends and in a staff member's AttendList. Every setter stores
 * the value and notifies under a literal name, with no equality check.
 */
namespace Valnetia.ViewModels.MyApp.Attendance
{
    /// <summary>
    /// 考勤登记记录视图模型
    /// </summary>
    public class AttendViewModel : PropertyChangedBase
    {
        private string _id;
        /// <summary>
        /// 登记ID
        /// </summary>
        public string Id
        {
            get { return _id; }
            set { _id = value; this.NotifyPropertyChanged("Id"); }
        }

        /// <summary>
        /// UserId and UserName describe who made the registration; the staff member being
        /// registered is StaffId and StaffName.
        /// </summary>
        private string _userId;
        /// <summary>
        /// 登记人ID
        /// </summary>
        public string UserId
        {
            get { return _userId; }
            set { _userId = value; this.NotifyPropertyChanged("UserId"); }
        }

        private string _userName;
        /// <summary>
        /// 登记人
        /// </summary>
        public string UserName
        {
            get { return _userName; }
            set { _userName = value; this.NotifyPropertyChanged("UserName"); }
        }

        /// <summary>
        /// DeptId and DeptName are set independently, and nothing here keeps them consistent.
        /// </summary>
        private string _deptId;
        /// <summary>
        /// 部门ID
        /// </summary>
        public string DeptId
        {
            get { return _deptId; }
            set { _deptId = value; this.NotifyPropertyChanged("DeptId"); }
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

        private string _staffId;
        /// <summary>
        /// 员工ID
        /// </summary>
        public string StaffId
        {
            get { return _staffId; }
            set { _staffId = value; this.NotifyPropertyChanged("StaffId"); }
        }

        private string _staffName;
        /// <summary>
        /// 员工名称
        /// </summary>
        public string StaffName
        {
            get { return _staffName; }
            set { _staffName = value; this.NotifyPropertyChanged("StaffName"); }
        }

        /// <summary>
        /// RegTime and RegTimeWeek are both strings, and nothing derives one from the other, so
        /// whoever sets RegTime must also set the weekday.
        /// </summary>
        private string _regTime;
        /// <summary>
        /// 考勤日期
        /// </summary>
        public string RegTime
        {
            get { return _regTime; }
            set { _regTime = value; this.NotifyPropertyChanged("RegTime"); }
        }

        private string _regTimeWeek;
        /// <summary>
        /// 星期几
        /// </summary>
        public string RegTimeWeek
        {
            get { return _regTimeWeek; }
            set { _regTimeWeek = value; this.NotifyPropertyChanged("RegTimeWeek"); }
        }

        /// <summary>
        /// Price and type are nullable and read null until set.
        /// </summary>
        private decimal? _salaryPrice;
        /// <summary>
        /// 工资价格
        /// </summary>
        public decimal? SalaryPrice
        {
            get { return _salaryPrice; }
            set { _salaryPrice = value; this.NotifyPropertyChanged("SalaryPrice"); }
        }

        /// <summary>
        /// Only codes 1 to 3 are named; the setter accepts any int or null.
        /// </summary>
        private int? _salaryType;
        /// <summary>
        /// 工资类型（1全工 2半工 3早工）
        /// </summary>
        public int? SalaryType
        {
            get { return _salaryType; }
            set { _salaryType = value; this.NotifyPropertyChanged("SalaryType"); }
        }

        /// <summary>
        /// Both timestamps are text, so comparing them orders by characters, and they keep whatever
        /// value was assigned.
        /// </summary>
        private string _createTime;
        /// <summary>
        /// 创建时间
        /// </summary>
        public string CreateTime
        {
            get { return _createTime; }
            set { _createTime = value; this.NotifyPropertyChanged("CreateTime"); }
        }

        private string _lastUpdateTime;
        /// <summary>
        /// 最后修改时间
        /// </summary>
        public string LastUpdateTime
        {
            get { return _lastUpdateTime; }
            set { _lastUpdateTime = value; this.NotifyPropertyChanged("LastUpdateTime"); }
        }
    }
}
