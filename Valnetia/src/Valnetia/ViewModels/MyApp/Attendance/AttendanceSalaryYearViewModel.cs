/*
 * Holds the year filter and keyword for a yearly salary view, plus the salary sheet rows to show.
 * Each setter stores the value and then notifies with a literal name string. The rows collection
 * is created once and never replaced, so callers clear and refill it.
 */
using System.Collections.ObjectModel;

namespace Valnetia.ViewModels.MyApp.Attendance
{
    /// <summary>
    /// 年工资视图模型
    /// </summary>
    public class AttendanceSalaryYearViewModel : PropertyChangedBase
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
        /// 工资条
        /// </summary>
        public ObservableCollection<StaffSalarySheetViewModel> StaffSalarySheets { get; } = new ObservableCollection<StaffSalarySheetViewModel>();
    }
}
