namespace SeldaTro.Model.Vo
{
    /// <summary>
    /// 客户基础资料
    /// </summary>
    public class PurchaserVo
    {
        /// <summary>
        /// 昵称
        /// </summary>
        public string Nickname { get; set; }

        /// <summary>
        /// 手机号
        /// </summary>
        public string Phone { get; set; }

        /// <summary>
        /// 性别
        /// </summary>
        public int Gender { get; set; }

        /// <summary>
        /// 描述
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// 地址
        /// </summary>
        public string Address { get; set; }

        /// <summary>
        /// 所在地区（省/市/区县编码）
        /// </summary>
        public string Region { get; set; }
    }
}
