namespace SeldaTro.Model.Remote.RBO
{
    /// <summary>
    /// 剩余产品的收购和销售订单信息
    /// </summary>
    public class ExchangeRemainProductShipperTraderRespRO
    {
        /// <summary>
        /// ID
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// 流水号
        /// </summary>
        public string Sn { get; set; }

        /// <summary>
        /// 订单类型：Collect-收购订单；Sale-销售订单
        /// </summary>
        public int? OrderType { get; set; }

        /// <summary>
        /// 订单交易时间
        /// </summary>
        public string OrderTime { get; set; }

        /// <summary>
        /// 体积，单位：斤
        /// </summary>
        public double? Volume { get; set; }

        /// <summary>
        /// 吨数，单位：吨
        /// </summary>
        public double? Tonnage { get; set; }

        /// <summary>
        /// 金额，单位：元
        /// </summary>
        public decimal? Price { get; set; }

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
