/*
 * Holds the year, month and keyword filters for a monthly attendance summary. It has two
 * collections: one of date column headers and one of per-staff monthly rows. Both are get-only and
 * created once, so a new month is shown by clearing and refilling them, which keeps any bindings
 * to the same instances.
 */
using System.Collections.ObjectModel;

namespace Valnetia.ViewModels.MyApp.Attendance
{
    /// <summary>
    /// 考勤月统计视图模型
    /// </summary>
    public class AttendanceStatisticsMonthViewModel : PropertyChangedBase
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

        /// <summary>
        /// Starts at 0 like SearchYear; no range such as 1 to 12 is enforced here.
        /// </summary>
        private int _searchMonth;
        /// <summary>
        /// 月份
        /// </summary>
        public int SearchMonth
        {
            get { return _searchMonth; }
            set { _searchMonth = value; this.NotifyPropertyChanged("SearchMonth"); }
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
        /// 日期列头
        /// </summary>
        public ObservableCollection<AttendStaDateHeaderViewModel> AttendStaDateHeaders { get; } = new ObservableCollection<AttendStaDateHeaderViewModel>();

        /// <summary>
        /// 员工的月统计
        /// </summary>
        public ObservableCollection<AttendStaMonthViewModel> AttendMonths { get; } = new ObservableCollection<AttendStaMonthViewModel>();
    }
}
