namespace SeldaTro.Model.Vo
{
    /// <summary>
    /// 日历日期信息
    /// </summary>
    public class DayOfWeekRemainVo
    {
        /// <summary>
        /// 记工员
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// 日期
        /// </summary>
        public System.DateTime DateTime { get; set; }

        /// <summary>
        /// 是否在本月
        /// </summary>
        public bool InThisMonth { get; set; }

        /// <summary>
        /// 月份
        /// </summary>
        public int Month { get; set; }

        /// <summary>
        /// 公历的第几天
        /// </summary>
        public int DayNewIndex { get; set; }

        /// <summary>
        /// 公历的日期
        /// </summary>
        public string DayNewName { get; set; }

        /// <summary>
        /// 农历的日期名称
        /// </summary>
        public string DayLunarName { get; set; }

        /// <summary>
        /// 农历的第几天
        /// </summary>
        public int DayLunarIndex { get; set; }
    }
}
