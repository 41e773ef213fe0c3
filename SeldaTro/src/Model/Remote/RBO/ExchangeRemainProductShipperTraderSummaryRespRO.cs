namespace SeldaTro.Model.Remote.RBO
{
    /// <summary>
    /// 剩余产品的收购和销售订单汇总
    /// </summary>
    public class ExchangeRemainProductShipperTraderSummaryRespRO
    {
        /// <summary>
        /// 收购总体积（单位：斤）
        /// </summary>
        public double TotalCollectVolume { get; set; }

        /// <summary>
        /// 销售总体积（单位：斤）
        /// </summary>
        public double TotalSaleVolume { get; set; }

        /// <summary>
        /// 剩余总体积（单位：斤）
        /// </summary>
        public double TotalRemainVolume { get; set; }

        /// <summary>
        /// 总订单数量
        /// </summary>
        public long TotalOrderNumber { get; set; }
    }
}
