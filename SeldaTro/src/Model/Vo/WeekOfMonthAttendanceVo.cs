namespace SeldaTro.Model.Vo
{
    /// <summary>
    /// 月度每周考勤信息
    /// </summary>
    public class WeekOfMonthAttendanceVo
    {
        /// <summary>
        /// 星期一
        /// </summary>
        public DayOfWeekAttendanceVo Monday { get; set; }

        /// <summary>
        /// 星期二
        /// </summary>
        public DayOfWeekAttendanceVo Tuesday { get; set; }

        /// <summary>
        /// 星期三
        /// </summary>
        public DayOfWeekAttendanceVo Wednesday { get; set; }

        /// <summary>
        /// 星期四
        /// </summary>
        public DayOfWeekAttendanceVo Thursday { get; set; }

        /// <summary>
        /// 星期五
        /// </summary>
        public DayOfWeekAttendanceVo Friday { get; set; }

        /// <summary>
        /// 星期六
        /// </summary>
        public DayOfWeekAttendanceVo Saturday { get; set; }

        /// <summary>
        /// 星期日
        /// </summary>
        public DayOfWeekAttendanceVo Sunday { get; set; }
    }
}
