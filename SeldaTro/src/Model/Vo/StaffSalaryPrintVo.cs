namespace SeldaTro.Model.Vo
{
    /// <summary>
    /// 员工工资统计打印
    /// </summary>
    public class StaffSalaryPrintVo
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
        /// 部门编号
        /// </summary>
        public string DeptId { get; set; }

        /// <summary>
        /// 部门名称
        /// </summary>
        public string DeptName { get; set; }

        /// <summary>
        /// 全天工资
        /// </summary>
        public decimal AllTimeSalary { get; set; }

        /// <summary>
        /// 全天天数
        /// </summary>
        public int AllTimeDayCount { get; set; }

        /// <summary>
        /// 半天工资
        /// </summary>
        public decimal PartTimeSalary { get; set; }

        /// <summary>
        /// 半天天数
        /// </summary>
        public int PartTimeDayCount { get; set; }

        /// <summary>
        /// 超早工资
        /// </summary>
        public decimal EarlyTimeSalary { get; set; }

        /// <summary>
        /// 超早天数
        /// </summary>
        public int EarlyTimeDayCount { get; set; }

        /// <summary>
        /// 全天工资总金额
        /// </summary>
        public decimal AllTimeTotalSalary { get; set; }

        /// <summary>
        /// 半天工资总金额
        /// </summary>
        public decimal PartTimeTotalSalary { get; set; }

        /// <summary>
        /// 超早工资总金额
        /// </summary>
        public decimal EarlyTimeTotalSalary { get; set; }

        /// <summary>
        /// 实际发放金额
        /// </summary>
        public decimal ActualSalary { get; set; }

        /// <summary>
        /// 公司名称
        /// </summary>
        public string CompanyName { get; set; }

        /// <summary>
        /// 考勤开始日期
        /// </summary>
        public string StartTime { get; set; }

        /// <summary>
        /// 考勤截止日期
        /// </summary>
        public string EndTime { get; set; }

        /// <summary>
        /// 发放日期
        /// </summary>
        public string AccountTime { get; set; }

        /// <summary>
        /// 操作员名称
        /// </summary>
        public string WorkerName { get; set; }

        /// <summary>
        /// 领取人名称
        /// </summary>
        public string PayeeName { get; set; }
    }
}
