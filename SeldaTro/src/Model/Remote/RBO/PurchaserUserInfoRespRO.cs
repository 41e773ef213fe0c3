namespace SeldaTro.Model.Remote.RBO
{
    /// <summary>
    /// 采购商个人信息
    /// </summary>
    public class PurchaserUserInfoRespRO
    {
        /// <summary>
        /// 个人信息ID
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// 昵称
        /// </summary>
        public string Nickname { get; set; }

        /// <summary>
        /// 头像
        /// </summary>
        public string Avatar { get; set; }

        /// <summary>
        /// 手机号码
        /// </summary>
        public string Phone { get; set; }

        /// <summary>
        /// 性别：0-未知；1-男；2-女
        /// </summary>
        public int? Gender { get; set; }

        /// <summary>
        /// 地区：省|市|区
        /// </summary>
        public string Region { get; set; }

        /// <summary>
        /// 详细街道地址
        /// </summary>
        public string Address { get; set; }

        /// <summary>
        /// 个人简介
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// 用户类型 1:果农版默认 2：采购商初级版 3：采购商专家版
        /// </summary>
        public string UserType { get; set; }
    }
}
