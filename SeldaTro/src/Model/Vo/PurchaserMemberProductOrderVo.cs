namespace SeldaTro.Model.Vo
{
    /// <summary>
    /// 采购商会员产品订单
    /// </summary>
    public class PurchaserMemberProductOrderVo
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
        /// 实付金额(元)
        /// </summary>
        public decimal? PayPrice { get; set; }

        /// <summary>
        /// 交易时间
        /// </summary>
        public string PayTime { get; set; }

        /// <summary>
        /// 交易渠道
        /// </summary>
        public string PayChannel { get; set; }

        /// <summary>
        /// 支付状态(0:未支付;1:已支付)
        /// </summary>
        public int Status { get; set; }

        /// <summary>
        /// 添加时间
        /// </summary>
        public string AddTime { get; set; }

        /// <summary>
        /// 最后更新时间
        /// </summary>
        public string LastUpdateTime { get; set; }

        /// <summary>
        /// 删除标识
        /// </summary>
        public int Deleted { get; set; }
    }
}
