namespace SeldaTro.Model.Vo
{
    /// <summary>
    /// 产品批量收货信息列表视图实体
    /// </summary>
    public class ExchangeCollectOrderListSummaryVo
    {
        /// <summary>
        /// 总体积
        /// </summary>
        public decimal TotalVolume { get; set; }

        /// <summary>
        /// 总吨位
        /// </summary>
        public decimal TotalTonnage { get; set; }

        /// <summary>
        /// 总价格
        /// </summary>
        public decimal TotalPrice { get; set; }

        /// <summary>
        /// 总平均价格
        /// </summary>
        public decimal TotalAvgPrice { get; set; }

        /// <summary>
        /// 订单数量
        /// </summary>
        public long OrderCount { get; set; }
    }
}
