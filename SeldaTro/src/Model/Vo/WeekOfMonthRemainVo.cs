namespace SeldaTro.Model.Vo
{
    /// <summary>
    /// 月度每周日历信息
    /// </summary>
    public class WeekOfMonthRemainVo
    {
        /// <summary>
        /// 星期一
        /// </summary>
        public DayOfWeekRemainVo Monday { get; set; }

        /// <summary>
        /// 星期二
        /// </summary>
        public DayOfWeekRemainVo Tuesday { get; set; }

        /// <summary>
        /// 星期三
        /// </summary>
        public DayOfWeekRemainVo Wednesday { get; set; }

        /// <summary>
        /// 星期四
        /// </summary>
        public DayOfWeekRemainVo Thursday { get; set; }

        /// <summary>
        /// 星期五
        /// </summary>
        public DayOfWeekRemainVo Friday { get; set; }

        /// <summary>
        /// 星期六
        /// </summary>
        public DayOfWeekRemainVo Saturday { get; set; }

        /// <summary>
        /// 星期日
        /// </summary>
        public DayOfWeekRemainVo Sunday { get; set; }
    }
}
