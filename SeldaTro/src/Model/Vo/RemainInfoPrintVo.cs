using System.Collections.Generic;

namespace SeldaTro.Model.Vo
{
    /// <summary>
    /// 结存详情打印实体视图
    /// </summary>
    public class RemainInfoPrintVo
    {
        /// <summary>
        /// 货主子产品列表
        /// </summary>
        public List<RemainInfoItemPrintVo> ShipperProductFeatures { get; set; }

        /// <summary>
        /// 货主子产品汇总
        /// </summary>
        public List<RemainInfoItemPrintVo> SumShipperProductFeatures { get; set; }

        /// <summary>
        /// 货主ID
        /// </summary>
        public string ShipperId { get; set; }

        /// <summary>
        /// 货主姓名
        /// </summary>
        public string ShipperName { get; set; }

        /// <summary>
        /// 货主联系方式
        /// </summary>
        public string ShipperPhone { get; set; }

        /// <summary>
        /// 产品ID
        /// </summary>
        public string ProductId { get; set; }

        /// <summary>
        /// 产品名称
        /// </summary>
        public string ProductName { get; set; }

        /// <summary>
        /// 订单的公司名称
        /// </summary>
        public string CompanyName { get; set; }

        /// <summary>
        /// 订单的公司联系方式
        /// </summary>
        public string ContactPhone { get; set; }

        /// <summary>
        /// 订单的公司联系人
        /// </summary>
        public string ContactName { get; set; }
    }
}
