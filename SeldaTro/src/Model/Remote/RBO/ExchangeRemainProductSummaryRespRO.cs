namespace SeldaTro.Model.Remote.RBO
{
    /// <summary>
    /// 剩余产品汇总信息
    /// </summary>
    public class ExchangeRemainProductSummaryRespRO
    {
        /// <summary>
        /// 发货方数量
        /// </summary>
        public long? ShipperCount { get; set; }

        /// <summary>
        /// 产品分级数量
        /// </summary>
        public long? FeatureCount { get; set; }

        /// <summary>
        /// 剩余体积（单位：斤）
        /// </summary>
        public double? RemainVolume { get; set; }

        /// <summary>
        /// 剩余吨数（单位：吨）
        /// </summary>
        public double? RemainTonnage { get; set; }
    }
}
