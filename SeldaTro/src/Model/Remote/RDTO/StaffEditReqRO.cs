namespace SeldaTro.Model.Remote.RDTO
{
    public class StaffEditReqRO
    {
        /// <summary>
        /// 职员ID
        /// </summary>
        public string Id { get; set; }
        /// <summary>
        /// 姓名
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 电话
        /// </summary>
        public string Phone { get; set; }

        /// <summary>
        /// 性别（0 男 1 女）
        /// </summary>
        public int Gender { get; set; }

        /// <summary>
        /// 部门ID
        /// </summary>
        public string DeptId { get; set; }
       
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }

        /// <summary>
        /// 地址
        /// </summary>
        public string Address { get; set; }

        /// <summary>
        /// 状态
        /// </summary>
        public int Status { get; set; }
    }
}
