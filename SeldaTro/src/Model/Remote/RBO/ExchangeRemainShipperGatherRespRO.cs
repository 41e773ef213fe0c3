namespace SeldaTro.Model.Remote.RBO
{
    /// <summary>
    /// 聚合剩余发货方信息
    /// </summary>
    public class ExchangeRemainShipperGatherRespRO
    {
        /// <summary>
        /// 发货方ID
        /// </summary>
        public string ShipperId { get; set; }

        /// <summary>
        /// 发货方名称
        /// </summary>
        public string ShipperName { get; set; }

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
    }
}
