namespace SeldaTro.Model.Remote.RBO
{
    /// <summary>
    /// 聚合剩余发货方汇总信息
    /// </summary>
    public class ExchangeRemainShipperGatherSummaryRespRO
    {
        /// <summary>
        /// 收购体积（单位：斤）
        /// </summary>
        public double? CollectVolume { get; set; }

        /// <summary>
        /// 销售体积（单位：斤）
        /// </summary>
        public double? SaleVolume { get; set; }

        /// <summary>
        /// 剩余体积（单位：斤）
        /// </summary>
        public double? RemainVolume { get; set; }

        /// <summary>
        /// 剩余吨数（单位：吨）
        /// </summary>
        public double? RemainTonnage { get; set; }

        /// <summary>
        /// 总订单数量
        /// </summary>
        public long? OrderCount { get; set; }

        /// <summary>
        /// 总发货方数量
        /// </summary>
        public long? ShipperCount { get; set; }
    }
}
