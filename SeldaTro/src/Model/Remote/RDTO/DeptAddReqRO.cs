namespace SeldaTro.Model.Remote.RDTO
{
    public class DeptAddReqRO
    {

        /// <summary>
        /// 部门名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 月薪
        /// </summary>
        public decimal AllTimeSalary { get; set; } = 0;

        /// <summary>
        /// 日薪
        /// </summary>
        public decimal PartTimeSalary { get; set; } = 0;

        /// <summary>
        /// 小时薪
        /// </summary>
        public decimal EarlyTimeSalary { get; set; } = 0;

        /// <summary>
        /// 状态
        /// </summary>
        public int Status { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }


    }
}
