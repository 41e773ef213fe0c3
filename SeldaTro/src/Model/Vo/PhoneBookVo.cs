namespace SeldaTro.Model.Vo
{
    /// <summary>
    /// 通讯录
    /// </summary>
    public class PhoneBookVo
    {
        /// <summary>
        /// 主键编号
        /// </summary>
        public long? Id { get; set; }

        /// <summary>
        /// 联系人名称
        /// </summary>
        public string ContactName { get; set; }

        /// <summary>
        /// 联系人手机号
        /// </summary>
        public string ContactPhone { get; set; }

        /// <summary>
        /// 性别(0:男;1:女)
        /// </summary>
        public int? Gender { get; set; }

        /// <summary>
        /// 通讯录分组编号
        /// </summary>
        public long? PhoneBookGroupId { get; set; }

        /// <summary>
        /// 通讯录分组名称
        /// </summary>
        public string PhoneBookGroupName { get; set; }

        /// <summary>
        /// 地址
        /// </summary>
        public string Address { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }

        /// <summary>
        /// 操作员编号
        /// </summary>
        public string WorkerId { get; set; }

        /// <summary>
        /// 操作员名称
        /// </summary>
        public string WorkerName { get; set; }

        /// <summary>
        /// 采购商编号
        /// </summary>
        public long? PurchaserId { get; set; }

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
