using System.Drawing;

namespace SeldaTro.Model.Vo.MyApp
{
    /// <summary>
    /// Print form of the enterprise card. QrCode is a Bitmap here, while EnterpriseCardVo holds it
    /// as a string.
    /// </summary>
    public class EnterpriseCardPrintVo
    {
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
        /// 二维码图像
        /// </summary>
        public Bitmap QrCode { get; set; }

    }
}
