using System.Collections.Generic;

namespace SeldaTro.Model.Remote.RBO
{
    /// <summary>
    /// 追溯模板
    /// </summary>
    public class TrackTemplateRespRO
    {
        /// <summary>
        /// 追溯模板ID
        /// </summary>
        public long? Id { get; set; }

        /// <summary>
        /// 追溯模板名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 产品名称
        /// </summary>
        public string ProductName { get; set; }

        /// <summary>
        /// 产品产地省code
        /// </summary>
        public string ProductProvinceCode { get; set; }

        /// <summary>
        /// 产品产地省名称
        /// </summary>
        public string ProductProvinceName { get; set; }

        /// <summary>
        /// 产品产地市code
        /// </summary>
        public string ProductCityCode { get; set; }

        /// <summary>
        /// 产品产地市名称
        /// </summary>
        public string ProductCityName { get; set; }

        /// <summary>
        /// 产品产地区县code
        /// </summary>
        public string ProductDistrictCode { get; set; }

        /// <summary>
        /// 产品产地区县名称
        /// </summary>
        public string ProductDistrictName { get; set; }

        /// <summary>
        /// 保质期截止日期（单位：月）
        /// </summary>
        public int? QualityExpiration { get; set; }

        /// <summary>
        /// 上市日期
        /// </summary>
        public string ListingDate { get; set; }

        /// <summary>
        /// 企业名称
        /// </summary>
        public string EnterpriseName { get; set; }

        /// <summary>
        /// 企业所在地省code
        /// </summary>
        public string EnterpriseProvinceCode { get; set; }

        /// <summary>
        /// 企业所在地省名称
        /// </summary>
        public string EnterpriseProvinceName { get; set; }

        /// <summary>
        /// 企业所在地市code
        /// </summary>
        public string EnterpriseCityCode { get; set; }

        /// <summary>
        /// 企业所在地市名称
        /// </summary>
        public string EnterpriseCityName { get; set; }

        /// <summary>
        /// 企业所在地区县code
        /// </summary>
        public string EnterpriseDistrictCode { get; set; }

        /// <summary>
        /// 企业所在地区县名称
        /// </summary>
        public string EnterpriseDistrictName { get; set; }

        /// <summary>
        /// 企业地址
        /// </summary>
        public string EnterpriseAddress { get; set; }

        /// <summary>
        /// 企业描述
        /// </summary>
        public string EnterpriseDescription { get; set; }

        /// <summary>
        /// 采购商ID
        /// </summary>
        public long? PurchaserId { get; set; }

        /// <summary>
        /// 记录添加时间(格式:yyyy-MM-dd hh:mm:ss)
        /// </summary>
        public string AddTime { get; set; }

        /// <summary>
        /// 记录最后修改时间(格式:yyyy-MM-dd hh:mm:ss)
        /// </summary>
        public string LastUpdateTime { get; set; }

        /// <summary>
        /// 追溯路线
        /// </summary>
        public List<TrackRouteRespRO> TrackRouteList { get; set; }
    }
}
