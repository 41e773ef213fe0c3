/*
 * Holds one staff member's attendance for a month: salary totals and counts for each salary type,
 * plus Days, an array of per-day salary types. Days starts as null, so ClearAllDay must run before
 * SetDayValue; it replaces the array with 31 zeros, one slot for each possible day. The scalar
 * properties notify when set. Both methods notify under "Days" because changing an array element
 * never goes through a property setter.
 */
namespace Valnetia.ViewModels.MyApp.Attendance
{
    /// <summary>
    /// 员工的月考勤统计
    /// </summary>
    public class AttendStaMonthViewModel : PropertyChangedBase
    {
        private string _month;
        /// <summary>
        /// 月份
        /// </summary>
        public string Month
        {
            get { return _month; }
            set { _month = value; this.NotifyPropertyChanged("Month"); }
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
        /// The salary totals are nullable and read null until set, while the counts below are plain
        /// ints that start at 0.
        /// </summary>
        private decimal? _allTimeSalary;
        /// <summary>
        /// 全工薪资
        /// </summary>
        public decimal? AllTimeSalary
        {
            get { return _allTimeSalary; }
            set { _allTimeSalary = value; this.NotifyPropertyChanged("AllTimeSalary"); }
        }

        private decimal? _partTimeSalary;
        /// <summary>
        /// 半工薪资
        /// </summary>
        public decimal? PartTimeSalary
        {
            get { return _partTimeSalary; }
            set { _partTimeSalary = value; this.NotifyPropertyChanged("PartTimeSalary"); }
        }

        private decimal? _earlyTimeSalary;
        /// <summary>
        /// 早工薪资
        /// </summary>
        public decimal? EarlyTimeSalary
        {
            get { return _earlyTimeSalary; }
            set { _earlyTimeSalary = value; this.NotifyPropertyChanged("EarlyTimeSalary"); }
        }

        private int _allTimeNumber;
        /// <summary>
        /// 全工次数
        /// </summary>
        public int AllTimeNumber
        {
            get { return _allTimeNumber; }
            set { _allTimeNumber = value; this.NotifyPropertyChanged("AllTimeNumber"); }
        }

        private int _partTimeNumber;
        /// <summary>
        /// 半工次数
        /// </summary>
        public int PartTimeNumber
        {
            get { return _partTimeNumber; }
            set { _partTimeNumber = value; this.NotifyPropertyChanged("PartTimeNumber"); }
        }

        private int _earlyTimeNumber;
        /// <summary>
        /// 早工次数
        /// </summary>
        public int EarlyTimeNumber
        {
            get { return _earlyTimeNumber; }
            set { _earlyTimeNumber = value; this.NotifyPropertyChanged("EarlyTimeNumber"); }
        }

        /// <summary>
        /// 每天的工资类型（下标为日减一，0未登记）
        /// </summary>
        public int[] Days { get; set; }

        /// <summary>
        /// 清空每天的登记
        /// </summary>
        public void ClearAllDay()
        {
            // A fresh 31-slot array covers the longest month. Shorter months leave their trailing
            // slots at 0, the no-registration value. Any earlier array is dropped rather than
            // zeroed in place.
            Days = new int[31];
            this.NotifyPropertyChanged("Days");
        }

        /// <summary>
        /// 设置某天的工资类型
        /// </summary>
        public void SetDayValue(int day, int salaryType)
        {
            // day is 1-based: SetDayValue(15, 2) writes Days[14] = 2. A day outside 1 to 31 throws
            // IndexOutOfRangeException, and calling this before ClearAllDay throws
            // NullReferenceException because Days is still null.
            Days[day - 1] = salaryType;
            this.NotifyPropertyChanged("Days");
        }
    }
}
