namespace SeldaTro.Model.Vo
{
    /// <summary>
    /// 采购商会员产品统一下单
    /// </summary>
    public class PurchaserMemberProductPayOrderVo
    {
        /// <summary>
        /// 主键编号
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// 订单编号
        /// </summary>
        public string Sn { get; set; }

        /// <summary>
        /// 会员产品编号
        /// </summary>
        public string MemberProductId { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string MemberProductName { get; set; }

        /// <summary>
        /// 简称
        /// </summary>
        public string MemberProductShortName { get; set; }

        /// <summary>
        /// 销售价格(元)
        /// </summary>
        public decimal? SalePrice { get; set; }

        /// <summary>
        /// 优惠价格(元)
        /// </summary>
        public decimal? SavePrice { get; set; }

        /// <summary>
        /// 交易渠道
        /// </summary>
        public string PayChannel { get; set; }

        /// <summary>
        /// 第三方支付地址
        /// </summary>
        public string PayUrl { get; set; }
    }
}
