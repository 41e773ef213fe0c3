namespace SeldaTro.Model.Remote.RBO.MyApp
{
    /// <summary>
    /// 企业名片
    /// </summary>
    public class EnterpriseCardRespRO
    {
        public long? Id { get; set; }

        /// <summary>
        /// 公司名称
        /// </summary>
        public string CompanyName { get; set; }

        /// <summary>
        /// 电话
        /// </summary>
        public string PhoneNumber { get; set; }

        /// <summary>
        /// 地址
        /// </summary>
        public string Address { get; set; }

        /// <summary>
        /// 二维码
        /// </summary>
        public string QrCode { get; set; }

        /// <summary>
        /// 二维码链接
        /// </summary>
        public string QrCodeUrl { get; set; }

        /// <summary>
        /// 配置值 Json
        /// </summary>
        public string ConfigValue { get; set; }

        public string AddTime { get; set; }
    }
}
