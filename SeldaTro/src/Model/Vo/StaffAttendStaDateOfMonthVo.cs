namespace SeldaTro.Model.Vo
{
    /// <summary>
    /// One attendance day of a staff member within a month, listed in
    /// StaffAttendStaMonthVo.StaffAttendDateList.
    /// </summary>
    public class StaffAttendStaDateOfMonthVo
    {
        /// <summary>
        /// 考勤日期
        /// </summary>
        public string RegTime { get; set; }

        /// <summary>
        /// 考勤日期的星期
        /// </summary>
        public string RegTimeWeek { get; set; }

        /// <summary>
        /// 考勤类型(0:全天;1:半天;2:超早)
        /// </summary>
        public int? SalaryType { get; set; }

        /// <summary>
        /// 单价
        /// </summary>
        public decimal? SalaryPrice { get; set; }
    }
}
