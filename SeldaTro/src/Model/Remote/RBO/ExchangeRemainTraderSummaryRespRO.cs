namespace SeldaTro.Model.Remote.RBO
{
    /// <summary>
    /// 交易商信息汇总
    /// </summary>
    public class ExchangeRemainTraderSummaryRespRO
    {
        /// <summary>
        /// 发货方数量
        /// </summary>
        public virtual long? ShipperCount { get; set; }

        /// <summary>
        /// 产品数量
        /// </summary>
        public virtual long? ProductCount { get; set; }

        /// <summary>
        /// 收购订单数量
        /// </summary>
        public virtual long? CollectOrderCount { get; set; }

        /// <summary>
        /// 收购体积（单位：斤）
        /// </summary>
        public virtual double? CollectVolume { get; set; }

        /// <summary>
        /// 销售订单数量
        /// </summary>
        public virtual long? SaleOrderCount { get; set; }

        /// <summary>
        /// 销售体积（单位：斤）
        /// </summary>
        public virtual double? SaleVolume { get; set; }

        /// <summary>
        /// 剩余体积（单位：斤）
        /// </summary>
        public virtual double? RemainVolume { get; set; }

        /// <summary>
        /// 剩余吨数（单位：吨）
        /// </summary>
        public virtual double? RemainTonnage { get; set; }

        /// <summary>
        /// 总订单数量
        /// </summary>
        public virtual long? OrderCount { get; set; }
    }
}
