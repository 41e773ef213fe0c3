/*
 * Represents one row of the attendance calendar, holding one AttendDayOfWeekViewModel for each
 * weekday from Monday to Sunday. The seven day properties are plain auto-properties, so replacing
 * a day object raises no notification. Changes meant to show on screen should go to the properties
 * of the existing day objects.
 */
namespace Valnetia.ViewModels.MyApp.Attendance
{
    /// <summary>
    /// 考勤日历的一周
    /// </summary>
    public class AttendWeekOfMonthViewModel : PropertyChangedBase
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public AttendWeekOfMonthViewModel()
        {
            // Each day gets its own instance, so no day is null and no two days share state, even
            // before any date is filled in.
            Monday = new AttendDayOfWeekViewModel();
            Tuesday = new AttendDayOfWeekViewModel();
            Wednesday = new AttendDayOfWeekViewModel();
            Thursday = new AttendDayOfWeekViewModel();
            Friday = new AttendDayOfWeekViewModel();
            Saturday = new AttendDayOfWeekViewModel();
            Sunday = new AttendDayOfWeekViewModel();
        }

        /// <summary>
        /// 周一
        /// </summary>
        public AttendDayOfWeekViewModel Monday { get; set; }

        /// <summary>
        /// 周二
        /// </summary>
        public AttendDayOfWeekViewModel Tuesday { get; set; }

        /// <summary>
        /// 周三
        /// </summary>
        public AttendDayOfWeekViewModel Wednesday { get; set; }

        /// <summary>
        /// 周四
        /// </summary>
        public AttendDayOfWeekViewModel Thursday { get; set; }

        /// <summary>
        /// 周五
        /// </summary>
        public AttendDayOfWeekViewModel Friday { get; set; }

        /// <summary>
        /// 周六
        /// </summary>
        public AttendDayOfWeekViewModel Saturday { get; set; }

        /// <summary>
        /// 周日
        /// </summary>
        public AttendDayOfWeekViewModel Sunday { get; set; }
    }
}
