using Newtonsoft.Json;


namespace SeldaTro.Model.Remote.RDTO
{
    public class EnterpriseCardSaveReqRO
    {


        /// <summary>
        ///公司名称
        /// </summary>
        public string CompanyName { get; set; }


        /// <summary>
        ///电话号码
        /// </summary>
        public string PhoneNumber { get; set; }


        /// <summary>
        ///地址
        /// </summary>
        public string Address { get; set; }

        /// <summary>
        /// 企业码
        /// </summary>
        public string QrCode { get; set; }

        /// <summary>
        /// 企业码地址
        /// </summary>
        public string QrCodeUrl { get; set; }

        /// <summary>
        ///配置值 Json
        /// </summary>
        public string ConfigValue { get; set; }

    }

}
