namespace SeldaTro.Model.Vo
{
    /// <summary>
    /// 年度员工考勤月份统计
    /// </summary>
    public class StaffAttendStaMonthOfYearVo
    {
        /// <summary>
        /// 月份
        /// </summary>
        public int Month { get; set; }

        /// <summary>
        /// 登记总数
        /// </summary>
        public int AttendCount { get; set; }
    }
}
