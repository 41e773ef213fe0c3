namespace SeldaTro.Model.Vo
{
    /// <summary>
    /// 流转报表详情汇总视图实体
    /// </summary>
    public class ExchangeOrderSummaryVo
    {
        /// <summary>
        /// 收货订单数量
        /// </summary>
        public long TotalCollectOrderNumber { get; set; }

        /// <summary>
        /// 收购体积
        /// </summary>
        public double TotalCollectVolume { get; set; }

        /// <summary>
        /// 涉及货主数量
        /// </summary>
        public long TotalShipperNumber { get; set; }

        /// <summary>
        /// 收购价格
        /// </summary>
        public decimal TotalCollectPrice { get; set; }

        /// <summary>
        /// 涉及产品数量
        /// </summary>
        public long TotalProductNumber { get; set; }

        /// <summary>
        /// 出货订单数量
        /// </summary>
        public long TotalSaleOrderNumber { get; set; }

        /// <summary>
        /// 出货体积
        /// </summary>
        public double TotalSaleVolume { get; set; }

        /// <summary>
        /// 出货价格
        /// </summary>
        public decimal TotalSalePrice { get; set; }

        /// <summary>
        /// 涉及产品子项数量
        /// </summary>
        public long TotalProductFeatureNumber { get; set; }

        /// <summary>
        /// 订单总数量
        /// </summary>
        public long TotalOrderNumber { get; set; }

        /// <summary>
        /// 结存体积
        /// </summary>
        public double TotalRemainVolume { get; set; }

        /// <summary>
        /// 结存吨位
        /// </summary>
        public double TotalRemainTunnage { get; set; }
    }
}
