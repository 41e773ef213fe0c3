using System.Collections.Generic;

namespace SeldaTro.Model.Vo
{
    /// <summary>
    /// 追溯模板
    /// </summary>
    public class TrackTemplateVo
    {
        /// <summary>
        /// 主键编号
        /// </summary>
        public long? Id { get; set; }

        /// <summary>
        /// 模板名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 产品名称
        /// </summary>
        public string ProductName { get; set; }

        /// <summary>
        /// 产地描述
        /// </summary>
        public string ProductCityName { get; set; }

        /// <summary>
        /// 产地描述-省代码
        /// </summary>
        public string ProductProvinceCode { get; set; }

        /// <summary>
        /// 产地描述-省名称
        /// </summary>
        public string ProductProvinceName { get; set; }

        /// <summary>
        /// 产地描述-市代码
        /// </summary>
        public string ProductCityCode { get; set; }

        /// <summary>
        /// 产地描述-区代码
        /// </summary>
        public string ProductDistrictCode { get; set; }

        /// <summary>
        /// 产地描述-区名称
        /// </summary>
        public string ProductDistrictName { get; set; }

        /// <summary>
        /// 保质期
        /// </summary>
        public int? QualityExpiration { get; set; }

        /// <summary>
        /// 上市时间
        /// </summary>
        public string ListingDate { get; set; }

        /// <summary>
        /// 企业名称
        /// </summary>
        public string EnterpriseName { get; set; }

        /// <summary>
        /// 企业描述-省代码
        /// </summary>
        public string EnterpriseProvinceCode { get; set; }

        /// <summary>
        /// 企业描述-省名称
        /// </summary>
        public string EnterpriseProvinceName { get; set; }

        /// <summary>
        /// 企业描述-市代码
        /// </summary>
        public string EnterpriseCityCode { get; set; }

        /// <summary>
        /// 企业描述-市名称
        /// </summary>
        public string EnterpriseCityName { get; set; }

        /// <summary>
        /// 企业描述-区代码
        /// </summary>
        public string EnterpriseDistrictCode { get; set; }

        /// <summary>
        /// 企业描述-地区名称
        /// </summary>
        public string EnterpriseDistrictName { get; set; }

        /// <summary>
        /// 企业描述-地区地址
        /// </summary>
        public string EnterpriseAddress { get; set; }

        /// <summary>
        /// 企业描述
        /// </summary>
        public string EnterpriseDescription { get; set; }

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

        /// <summary>
        /// 追溯路线
        /// </summary>
        public List<TrackRouteVo> TrackRouteList;
    }
}
