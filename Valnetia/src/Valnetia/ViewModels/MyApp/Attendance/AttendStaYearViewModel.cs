/*
 * Holds one staff member's attendance for a year: salary totals and counts for each salary type,
 * plus Months, an array of attendance counts per month. Months starts as null, so ClearAllMonth
 * must run before SetMonthValue; it replaces the array with twelve zeros. The scalar properties
 * notify when set. Both methods notify under "Months" because writing an element never passes
 * through the Months setter.
 */
namespace Valnetia.ViewModels.MyApp.Attendance
{
    /// <summary>
    /// 员工的年考勤统计
    /// </summary>
    public class AttendStaYearViewModel : PropertyChangedBase
    {
        /// <summary>
        /// Year is text rather than a number, so nothing here checks its format.
        /// </summary>
        private string _year;
        /// <summary>
        /// 年份
        /// </summary>
        public string Year
        {
            get { return _year; }
            set { _year = value; this.NotifyPropertyChanged("Year"); }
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
        /// The three salary totals are nullable and read null until set; the matching counts are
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
        /// 每月的出勤次数（下标为月减一）
        /// </summary>
        public int[] Months { get; set; }

        /// <summary>
        /// 清空每月的出勤次数
        /// </summary>
        public void ClearAllMonth()
        {
            // The previous array is replaced, not zeroed in place, so any code that still holds
            // the old reference keeps the old values.
            Months = new int[12];
            this.NotifyPropertyChanged("Months");
        }

        /// <summary>
        /// 设置某月的出勤次数
        /// </summary>
        public void SetMonthValue(int month, int attendCount)
        {
            // month is 1-based: SetMonthValue(3, 22) stores 22 in Months[2]. A month outside 1 to
            // 12 throws IndexOutOfRangeException, and Months is null until ClearAllMonth runs, so
            // calling this first throws NullReferenceException.
            Months[month - 1] = attendCount;
            this.NotifyPropertyChanged("Months");
        }
    }
}
