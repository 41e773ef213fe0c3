/*
 * Represents one cell of the attendance calendar: the date, its Gregorian and lunar day labels,
 * whether it falls in the month being viewed, a register count, a registrant name and that day's
 * records. Each setter notifies under a literal name. Attends is created with the object and has
 * no setter, so callers fill or clear it in place.
 */
using System.Collections.ObjectModel;

namespace Valnetia.ViewModels.MyApp.Attendance
{
    /// <summary>
    /// 考勤日历的一天
    /// </summary>
    public class AttendDayOfWeekViewModel : PropertyChangedBase
    {
        /// <summary>
        /// Date is stored as text, so nothing here checks that it follows yyyy-MM-dd.
        /// </summary>
        private string _date;
        /// <summary>
        /// 日期（yyyy-MM-dd）
        /// </summary>
        public string Date
        {
            get { return _date; }
            set { _date = value; this.NotifyPropertyChanged("Date"); }
        }

        private string _dayNewName;
        /// <summary>
        /// 公历日
        /// </summary>
        public string DayNewName
        {
            get { return _dayNewName; }
            set { _dayNewName = value; this.NotifyPropertyChanged("DayNewName"); }
        }

        private string _dayLunarName;
        /// <summary>
        /// 农历日
        /// </summary>
        public string DayLunarName
        {
            get { return _dayLunarName; }
            set { _dayLunarName = value; this.NotifyPropertyChanged("DayLunarName"); }
        }

        private bool _inThisMonth;
        /// <summary>
        /// 是否本月
        /// </summary>
        public bool InThisMonth
        {
            get { return _inThisMonth; }
            set { _inThisMonth = value; this.NotifyPropertyChanged("InThisMonth"); }
        }

        /// <summary>
        /// RegisterCount is stored separately from Attends.Count, so the two agree only if callers
        /// set both.
        /// </summary>
        private int _registerCount;
        /// <summary>
        /// 登记人数
        /// </summary>
        public int RegisterCount
        {
            get { return _registerCount; }
            set { _registerCount = value; this.NotifyPropertyChanged("RegisterCount"); }
        }

        private string _userName;
        /// <summary>
        /// 登记人
        /// </summary>
        public string UserName
        {
            get { return _userName; }
            set { _userName = value; this.NotifyPropertyChanged("UserName"); }
        }

        /// <summary>
        /// 当天的登记
        /// </summary>
        public ObservableCollection<AttendViewModel> Attends { get; } = new ObservableCollection<AttendViewModel>();
    }
}
