/*
 * Describes one date column header of the monthly statistics grid, pairing the DateTime the column
 * stands for with its display text. Both values notify on assignment, and nothing here derives
 * DateName from Date, so callers must set both.
 */
using System;

namespace Valnetia.ViewModels.MyApp.Attendance
{
    /// <summary>
    /// 月统计的日期列头
    /// </summary>
    public class AttendStaDateHeaderViewModel : PropertyChangedBase
    {
        private DateTime _date;
        /// <summary>
        /// 日期
        /// </summary>
        public DateTime Date
        {
            get { return _date; }
            set { _date = value; this.NotifyPropertyChanged("Date"); }
        }

        private string _dateName;
        /// <summary>
        /// 列头文字
        /// </summary>
        public string DateName
        {
            get { return _dateName; }
            set { _dateName = value; this.NotifyPropertyChanged("DateName"); }
        }
    }
}
