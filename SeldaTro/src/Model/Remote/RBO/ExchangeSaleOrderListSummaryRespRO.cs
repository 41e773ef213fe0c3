namespace SeldaTro.Model.Remote.RBO
{
    /// <summary>
    /// 交易记录-销售订单列表汇总
    /// </summary>
    public class ExchangeSaleOrderListSummaryRespRO
    {
        /// <summary>
        /// 总体积（单位：斤）
        /// </summary>
        public virtual double? TotalVolume { get; set; }

        /// <summary>
        /// 总价值（单位：元）
        /// </summary>
        public virtual decimal TotalPrice { get; set; }

        /// <summary>
        /// 平均总价（单位：元）
        /// </summary>
        public virtual decimal TotalAvgPrice { get; set; }

        /// <summary>
        /// 总吨重（单位：吨）
        /// </summary>
        public virtual double? TotalTonnage { get; set; }

        /// <summary>
        /// 总订单数量
        /// </summary>
        public virtual int? OrderCount { get; set; }

        /// <summary>
        /// 总记录数量
        /// </summary>
        public long? RecordCount { get; set; }
    }
}
