/*
 * Represents one staff row on the daily attendance register, combining the staff member's details
 * with that day's registration: the registration ID, the salary price and the salary type already
 * recorded. IsChecked is the row's selection flag, which
 * AttendanceRegisterViewModel.RefreshAllCheck reads to derive its select-all state. Every setter
 * stores the value and notifies under a literal name without comparing it to the old value.
 */
namespace Valnetia.ViewModels.MyApp.Attendance
{
    /// <summary>
    /// 当天考勤登记的员工
    /// </summary>
    public class AttendRegisterStaffViewModel : PropertyChangedBase
    {
        /// <summary>
        /// Series is a display position set by callers; nothing here keeps it unique or in
        /// sequence.
        /// </summary>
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
        /// Changing IsChecked does not update the owning page's IsAllChecked, so the page has to
        /// call RefreshAllCheck afterwards.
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

        /// <summary>
        /// Id holds the registration's ID, not the staff member's; StaffId carries the staff
        /// member's ID.
        /// </summary>
        private string _id;
        /// <summary>
        /// 登记ID
        /// </summary>
        public string Id
        {
            get { return _id; }
            set { _id = value; this.NotifyPropertyChanged("Id"); }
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
        /// Salary price and type are nullable, so a row with no value set reads null rather than 0.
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
        /// These codes are the same ones used by AttendViewModel.SalaryType and by the per-day
        /// values in AttendStaMonthViewModel.Days, where 0 marks a day with no registration.
        /// </summary>
        private int? _salaryType;
        /// <summary>
        /// 已登记的工资类型（1全工 2半工 3早工）
        /// </summary>
        public int? SalaryType
        {
            get { return _salaryType; }
            set { _salaryType = value; this.NotifyPropertyChanged("SalaryType"); }
        }
    }
}
