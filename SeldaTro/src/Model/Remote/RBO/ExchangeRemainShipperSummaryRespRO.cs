namespace SeldaTro.Model.Remote.RBO
{
    /// <summary>
    /// 剩余发货方汇总信息
    /// </summary>
    public class ExchangeRemainShipperSummaryRespRO
    {
        /// <summary>
        /// 发货方数量
        /// </summary>
        public long? ShipperCount { get; set; }

        /// <summary>
        /// 产品数量
        /// </summary>
        public long? ProductCount { get; set; }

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
