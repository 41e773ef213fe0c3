using System.Collections.Generic;

namespace SeldaTro.Model.Vo.MyApp
{
    /// <summary>
    /// Card data in string form. QrCode and QrCodeUrl are separate strings, and Targets may hold
    /// several groups.
    /// </summary>
    public class EnterpriseCardVo
    {
        /// <summary>
        /// Nullable, unlike the string Ids elsewhere in this model.
        /// </summary>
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
        /// 配置界面显示值
        /// </summary>
        public string ConfigValue { get; set; }

        /// <summary>
        /// 推送目标群
        /// </summary>
        public List<string> Targets { get; set; }

        /// <summary>
        /// Kept as a string, like the other time fields.
        /// </summary>
        public string AddTime { get; set; }
    }
}
