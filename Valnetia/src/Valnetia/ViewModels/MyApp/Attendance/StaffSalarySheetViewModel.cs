/*
 * Holds one staff member's pay slip for a period. It covers identity and department, the three day
 * rates, the day counts for each kind of shift, the per-kind totals and the actual pay. It also
 * holds header fields for the company, the preparer and the dates. Every value is only stored and
 * notified; no total or actual pay is computed here, so whoever fills the slip must keep the
 * totals consistent with the rates and counts. Dates are plain strings.
 */
namespace Valnetia.ViewModels.MyApp.Attendance
{
    /// <summary>
    /// 员工工资条
    /// </summary>
    public class StaffSalarySheetViewModel : PropertyChangedBase
    {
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

        /// <summary>
        /// Nullable, so a missing rate is null, which is distinct from 0.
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

        /// <summary>
        /// Day counts are non-nullable ints starting at 0, so a slip that was never filled shows
        /// zero days rather than no value.
        /// </summary>
        private int _allTimeDayCount;
        /// <summary>
        /// 全工天数
        /// </summary>
        public int AllTimeDayCount
        {
            get { return _allTimeDayCount; }
            set { _allTimeDayCount = value; this.NotifyPropertyChanged("AllTimeDayCount"); }
        }

        private int _partTimeDayCount;
        /// <summary>
        /// 半工天数
        /// </summary>
        public int PartTimeDayCount
        {
            get { return _partTimeDayCount; }
            set { _partTimeDayCount = value; this.NotifyPropertyChanged("PartTimeDayCount"); }
        }

        private int _earlyTimeDayCount;
        /// <summary>
        /// 早工天数
        /// </summary>
        public int EarlyTimeDayCount
        {
            get { return _earlyTimeDayCount; }
            set { _earlyTimeDayCount = value; this.NotifyPropertyChanged("EarlyTimeDayCount"); }
        }

        /// <summary>
        /// This total is a non-nullable decimal while the half-shift and early-shift totals are
        /// nullable, so it reads 0 when unset and cannot carry null.
        /// </summary>
        private decimal _allTimeTotalSalary;
        /// <summary>
        /// 全工工资合计
        /// </summary>
        public decimal AllTimeTotalSalary
        {
            get { return _allTimeTotalSalary; }
            set { _allTimeTotalSalary = value; this.NotifyPropertyChanged("AllTimeTotalSalary"); }
        }

        /// <summary>
        /// If a caller computes this as PartTimeSalary times PartTimeDayCount, a null rate yields
        /// null under C# lifted arithmetic: null times 3 gives null, not 0.
        /// </summary>
        private decimal? _partTimeTotalSalary;
        /// <summary>
        /// 半工工资合计
        /// </summary>
        public decimal? PartTimeTotalSalary
        {
            get { return _partTimeTotalSalary; }
            set { _partTimeTotalSalary = value; this.NotifyPropertyChanged("PartTimeTotalSalary"); }
        }

        private decimal? _earlyTimeTotalSalary;
        /// <summary>
        /// 早工工资合计
        /// </summary>
        public decimal? EarlyTimeTotalSalary
        {
            get { return _earlyTimeTotalSalary; }
            set { _earlyTimeTotalSalary = value; this.NotifyPropertyChanged("EarlyTimeTotalSalary"); }
        }

        /// <summary>
        /// Stored as given; nothing here sums the three totals, so it can differ from their sum if
        /// the filler does not keep them in step.
        /// </summary>
        private decimal? _actualSalary;
        /// <summary>
        /// 实发工资
        /// </summary>
        public decimal? ActualSalary
        {
            get { return _actualSalary; }
            set { _actualSalary = value; this.NotifyPropertyChanged("ActualSalary"); }
        }

        /// <summary>
        /// A header field that each slip holds as its own value rather than sharing with other
        /// slips.
        /// </summary>
        private string _companyName;
        /// <summary>
        /// 公司名称
        /// </summary>
        public string CompanyName
        {
            get { return _companyName; }
            set { _companyName = value; this.NotifyPropertyChanged("CompanyName"); }
        }

        /// <summary>
        /// Text only; no link to a user record is held here.
        /// </summary>
        private string _workerName;
        /// <summary>
        /// 制表人
        /// </summary>
        public string WorkerName
        {
            get { return _workerName; }
            set { _workerName = value; this.NotifyPropertyChanged("WorkerName"); }
        }

        /// <summary>
        /// Kept as text, so nothing here checks that the start comes before the end, and no date
        /// format is enforced.
        /// </summary>
        private string _startTime;
        /// <summary>
        /// 开始日期
        /// </summary>
        public string StartTime
        {
            get { return _startTime; }
            set { _startTime = value; this.NotifyPropertyChanged("StartTime"); }
        }

        private string _endTime;
        /// <summary>
        /// 结束日期
        /// </summary>
        public string EndTime
        {
            get { return _endTime; }
            set { _endTime = value; this.NotifyPropertyChanged("EndTime"); }
        }

        /// <summary>
        /// Also a free string, with no relation to StartTime or EndTime enforced.
        /// </summary>
        private string _accountTime;
        /// <summary>
        /// 结算日期
        /// </summary>
        public string AccountTime
        {
            get { return _accountTime; }
            set { _accountTime = value; this.NotifyPropertyChanged("AccountTime"); }
        }
    }
}
