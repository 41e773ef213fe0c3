using System;

namespace SeldaTro.Model.Vo
{
    /// <summary>
    /// 部门信息
    /// </summary>
    public class DeptVo
    {
        /// <summary>
        /// 主键编号
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// 部门名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 员工数量
        /// </summary>
        public int StaffCount { get; set; }

        /// <summary>
        /// 全天工资
        /// </summary>
        public Decimal? AllTimeSalary { get; set; }

        /// <summary>
        /// 半天工资
        /// </summary>
        public Decimal? PartTimeSalary { get; set; }

        /// <summary>
        /// 超早工资
        /// </summary>
        public Decimal? EarlyTimeSalary { get; set; }

        /// <summary>
        /// 状态
        /// </summary>
        public int? Status { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }

        /// <summary>
        /// 添加时间
        /// </summary>
        public string AddTime { get; set; }

        /// <summary>
        /// 最后更新时间
        /// </summary>
        public string LastUpdateTime { get; set; }
    }
}
