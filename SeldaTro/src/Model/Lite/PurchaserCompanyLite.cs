using LiteDB;

namespace SeldaTro.Model.Lite
{
    /// <summary>
    /// 当前登录账号的公司信息
    /// </summary>
    public class PurchaserCompanyLite
    {
        /// <summary>
        /// 主键
        /// </summary>
        [BsonId]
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
        /// 完整地址
        /// </summary>
        public string FullAddress { get; set; }

        /// <summary>
        /// 公司头像
        /// </summary>
        public string Avatar { get; set; }

        /// <summary>
        /// 联系人
        /// </summary>
        public string Contact { get; set; }

        /// <summary>
        /// 联系电话
        /// </summary>
        public string Phone { get; set; }

        /// <summary>
        /// 所在地区
        /// </summary>
        public string Region { get; set; }

        /// <summary>
        /// 描述
        /// </summary>
        public string Description { get; set; }
    }
}
