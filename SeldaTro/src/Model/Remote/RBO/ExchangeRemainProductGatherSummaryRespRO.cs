namespace SeldaTro.Model.Remote.RBO
{
    /// <summary>
    /// 聚合剩余产品汇总信息
    /// </summary>
    public class ExchangeRemainProductGatherSummaryRespRO
    {
        /// <summary>
        /// 产品数量
        /// </summary>
        public long? ProductCount { get; set; }

        /// <summary>
        /// 产品分级数量
        /// </summary>
        public long? FeatureCount { get; set; }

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
    }
}
