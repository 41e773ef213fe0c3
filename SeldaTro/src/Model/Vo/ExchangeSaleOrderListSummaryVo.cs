namespace SeldaTro.Model.Vo
{
    /// <summary>
    /// 产品出货信息列表视图实体
    /// </summary>
    public class ExchangeSaleOrderListSummaryVo
    {
        /// <summary>
        /// 总体积
        /// </summary>
        public double TotalVolume { get; set; }

        /// <summary>
        /// 总吨位
        /// </summary>
        public double TotalTonnage { get; set; }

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
