using System.Collections.Generic;

namespace SeldaTro.Model.Remote.RDTO
{
    public class TrackTemplateAddReqRO
    {

        /// <summary>
        /// 配置名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 产品名称
        /// </summary>
        public string ProductName { get; set; }

        /// <summary>
        /// 产地(省)code
        /// </summary>
        public string ProductProvinceCode { get; set; }

        /// <summary>
        /// 产地(省)名称
        /// </summary>
        public string ProductProvinceName { get; set; }

        /// <summary>
        /// 产地(市)code
        /// </summary>
        public string ProductCityCode { get; set; }

        /// <summary>
        /// 产地(市)名称
        /// </summary>
        public string ProductCityName { get; set; }

        /// <summary>
        /// 产地(区/县)code
        /// </summary>
        public string ProductDistrictCode { get; set; }

        /// <summary>
        /// 产地(区/县)名称
        /// </summary>
        public string ProductDistrictName { get; set; }

        /// <summary>
        /// 质保期（月）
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
        /// 企业(省)code
        /// </summary>
        public string EnterpriseProvinceCode { get; set; }

        /// <summary>
        /// 企业(省)名称
        /// </summary>
        public string EnterpriseProvinceName { get; set; }

        /// <summary>
        /// 企业(市)code
        /// </summary>
        public string EnterpriseCityCode { get; set; }

        /// <summary>
        /// 企业(市)名称
        /// </summary>
        public string EnterpriseCityName { get; set; }

        /// <summary>
        /// 企业(区/县)code
        /// </summary>
        public string EnterpriseDistrictCode { get; set; }

        /// <summary>
        /// 企业(区/县)名称
        /// </summary>
        public string EnterpriseDistrictName { get; set; }

        /// <summary>
        /// 企业详细地址
        /// </summary>
        public string EnterpriseAddress { get; set; }

        /// <summary>
        /// 企业简介
        /// </summary>
        public string EnterpriseDescription { get; set; }

        /// <summary>
        /// 跟踪路线数组
        /// </summary>
        public List<TrackRouteAddReqRO> TrackRouteList { get; set; }

    }
}
