namespace SeldaTro.Model.Vo
{
    /// <summary>
    /// 公司信息
    /// </summary>
    public class PurchaserCompanyVo
    {
        public string Id { get; set; }

        /// <summary>
        /// 公司名称
        /// </summary>
        public string CompanyName { get; set; }

        /// <summary>
        /// 地址
        /// </summary>
        public string Address { get; set; }

        /// <summary>
        /// 详细地址
        /// </summary>
        public string DetailAddress { get; set; }

        /// <summary>
        /// 公司头像
        /// </summary>
        public string Avatar { get; set; }

        /// <summary>
        /// 所在地区（省/市/区县编码）
        /// </summary>
        public string Region { get; set; }

        /// <summary>
        /// 联系人
        /// </summary>
        public string Contact { get; set; }

        /// <summary>
        /// 联系电话
        /// </summary>
        public string Phone { get; set; }

        /// <summary>
        /// 描述
        /// </summary>
        public string Description { get; set; }
    }
}
