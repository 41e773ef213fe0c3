/*
 * Describes one department as listed or offered in a selection, with its staff count, status,
 * three optional salary amounts and the time it was added. Unlike the detail form, the salaries
 * here are nullable decimals, and AddTime is kept as a string rather than a date value.
 */
namespace Valnetia.ViewModels.MyApp.Attendance
{
    /// <summary>
    /// 部门视图模型
    /// </summary>
    public class DeptViewModel : PropertyChangedBase
    {
        private string _id;
        /// <summary>
        /// 部门ID
        /// </summary>
        public string Id
        {
            get { return _id; }
            set { _id = value; this.NotifyPropertyChanged("Id"); }
        }

        private string _name;
        /// <summary>
        /// 部门名称
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; this.NotifyPropertyChanged("Name"); }
        }

        /// <summary>
        /// A plain count with no link to any staff collection; it changes only when assigned.
        /// </summary>
        private int _staffCount;
        /// <summary>
        /// 员工数
        /// </summary>
        public int StaffCount
        {
            get { return _staffCount; }
            set { _staffCount = value; this.NotifyPropertyChanged("StaffCount"); }
        }

        /// <summary>
        /// Starts at 0 here, unlike the detail form, which starts at 1, so an instance that was
        /// never filled carries 0.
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

        /// <summary>
        /// Null means no amount was supplied, which is distinct from 0.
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
        /// Held as text, so any formatting is done by whoever fills it.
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
