/*
 * Holds the year and keyword filters for a yearly attendance summary, and a get-only collection of
 * per-staff yearly rows that is built once and refilled rather than replaced. SearchYear starts at
 * 0 until a caller assigns it, and no range is checked.
 */
using System.Collections.ObjectModel;

namespace Valnetia.ViewModels.MyApp.Attendance
{
    /// <summary>
    /// 考勤年统计视图模型
    /// </summary>
    public class AttendanceStatisticsYearViewModel : PropertyChangedBase
    {
        private int _searchYear;
        /// <summary>
        /// 年份
        /// </summary>
        public int SearchYear
        {
            get { return _searchYear; }
            set { _searchYear = value; this.NotifyPropertyChanged("SearchYear"); }
        }

        private string _keyword;
        /// <summary>
        /// 搜索关键字
        /// </summary>
        public string Keyword
        {
            get { return _keyword; }
            set { _keyword = value; this.NotifyPropertyChanged("Keyword"); }
        }

        /// <summary>
        /// 员工的年统计
        /// </summary>
        public ObservableCollection<AttendStaYearViewModel> AttendYears { get; } = new ObservableCollection<AttendStaYearViewModel>();
    }
}
