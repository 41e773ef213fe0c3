namespace SeldaTro.Model.Remote.RBO
{
    /// <summary>
    /// One attendance registration returned by the server. Most value fields are nullable, so an
    /// absent value reads as null rather than 0. SalaryType 1 means SalaryPrice is a daily rate and
    /// 2 a monthly one, so amounts cannot be compared without checking the type first.
    /// </summary>
    public class AttendRegisterVo
    {
        /// <summary>
        /// Id
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// 人员Id
        /// </summary>
        public string StaffId { get; set; }

        /// <summary>
        /// 人员姓名
        /// </summary>
        public string StaffName { get; set; }

        /// <summary>
        /// 性别
        /// </summary>
        public int? Gender { get; set; }

        /// <summary>
        /// 部门Id
        /// </summary>
        public string DeptId { get; set; }

        /// <summary>
        /// 部门
        /// </summary>
        public string DeptName { get; set; }

        /// <summary>
        /// 登记日期
        /// </summary>
        public string RegTime { get; set; }

        /// <summary>
        /// 登记日期所在的星期数
        /// </summary>
        public string RegTimeWeek { get; set; }

        /// <summary>
        /// 计薪方式(1计日薪、2计月薪)
        /// </summary>
        public int? SalaryType { get; set; }

        /// <summary>
        /// 金额
        /// </summary>
        public decimal? SalaryPrice { get; set; }

        /// <summary>
        /// 手机号码
        /// </summary>
        public string Phone { get; set; }

        /// <summary>
        /// 登记地址
        /// </summary>
        public string Address { get; set; }

        /// <summary>
        /// 用户Id
        /// </summary>
        public string UserId { get; set; }

        /// <summary>
        /// 用户名
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public string CreateTime { get; set; }
    }
}
