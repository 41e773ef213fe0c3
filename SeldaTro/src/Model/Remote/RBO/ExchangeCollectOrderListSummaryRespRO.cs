namespace SeldaTro.Model.Remote.RBO
{
    /// <summary>
    /// 交易记录-收购订单列表汇总
    /// </summary>
    public class ExchangeCollectOrderListSummaryRespRO
    {
        /// <summary>
        /// 总体积（单位：斤）
        /// </summary>
        public decimal? TotalVolume { get; set; }

        /// <summary>
        /// 总价值（单位：元）
        /// </summary>
        public decimal TotalPrice { get; set; }

        /// <summary>
        /// 平均总价（单位：元）
        /// </summary>
        public decimal TotalAvgPrice { get; set; }

        /// <summary>
        /// 总吨重（单位：吨）
        /// </summary>
        public decimal? TotalTonnage { get; set; }

        /// <summary>
        /// 总订单数量
        /// </summary>
        public int? OrderCount { get; set; }

        /// <summary>
        /// 总记录数量
        /// </summary>
        public long? RecordCount { get; set; }
    }
}
