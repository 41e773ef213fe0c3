namespace SeldaTro.Model.Remote.RBO
{
    /// <summary>
    /// 剩余产品分级中的交易者信息
    /// </summary>
    public class ExchangeRemainTraderRespRO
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
        /// 订单类型：0-收购订单；1-销售订单
        /// </summary>
        public int? OrderType { get; set; }

        /// <summary>
        /// 来源：0-APP同步；1-PC端登记；2-本地登记；3-APP推送；
        /// </summary>
        public int? Source { get; set; }

        /// <summary>
        /// 发货方ID
        /// </summary>
        public string ShipperId { get; set; }

        /// <summary>
        /// 发货方名称
        /// </summary>
        public string ShipperName { get; set; }

        /// <summary>
        /// 产品ID
        /// </summary>
        public string ProductId { get; set; }

        /// <summary>
        /// 产品名称
        /// </summary>
        public string ProductName { get; set; }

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
        /// 剩余体积（单位：斤）
        /// </summary>
        public double? RemainVolume { get; set; }

        /// <summary>
        /// 剩余吨数（单位：吨）
        /// </summary>
        public double? RemainTonnage { get; set; }
    }
}
