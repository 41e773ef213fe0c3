using System.Collections.Generic;

namespace SeldaTro.Model.Vo
{
    /// <summary>
    /// 年度员工考勤统计
    /// </summary>
    public class StaffAttendStaYearVo
    {
        /// <summary>
        /// 员工编号
        /// </summary>
        public string StaffId { get; set; }

        /// <summary>
        /// 员工名称
        /// </summary>
        public string StaffName { get; set; }

        /// <summary>
        /// 全天工资
        /// </summary>
        public decimal? AllTimeSalary { get; set; }

        /// <summary>
        /// 半天工资
        /// </summary>
        public decimal? PartTimeSalary { get; set; }

        /// <summary>
        /// 超早工资
        /// </summary>
        public decimal? EarlyTimeSalary { get; set; }

        /// <summary>
        /// 全天次数
        /// </summary>
        public int? AllTimeNumber { get; set; }

        /// <summary>
        /// 半天次数
        /// </summary>
        public int? PartTimeNumber { get; set; }

        /// <summary>
        /// 超早次数
        /// </summary>
        public int? EarlyTimeNumber { get; set; }

        /// <summary>
        /// 员工考勤记录
        /// </summary>
        public List<StaffAttendStaMonthOfYearVo> StaffAttendMonthList { get; set; }
    }
}
