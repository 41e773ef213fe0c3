/*
 * Holds the month calendar view of attendance: the date whose month is shown, and a fixed grid of
 * six weeks with seven day cells each.
 */
using System;
using System.Collections.ObjectModel;

namespace Valnetia.ViewModels.MyApp.Attendance
{
    /// <summary>
    /// 考勤登记月视图视图模型
    /// </summary>
    public class AttendanceRegisterScanViewModel : PropertyChangedBase
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public AttendanceRegisterScanViewModel()
        {
            // Six rows fit any month. For example, a 31-day month that starts on a Sunday takes
            // one day in the first Monday-to-Sunday row, four full rows, and two days in a sixth
            // row.
            for (int i = 0; i < 6; i++)
            {
                WeekOfMonths.Add(new AttendWeekOfMonthViewModel());
            }
        }

        private DateTime _attendanceDate = DateTime.Now;
        /// <summary>
        /// 所看的月份
        /// </summary>
        public DateTime AttendanceDate
        {
            get { return _attendanceDate; }
            set { _attendanceDate = value; this.NotifyPropertyChanged("AttendanceDate"); }
        }

        /// <summary>
        /// 日历的六周
        /// </summary>
        public ObservableCollection<AttendWeekOfMonthViewModel> WeekOfMonths { get; } = new ObservableCollection<AttendWeekOfMonthViewModel>();
    }
}
