namespace SeldaTro.Model.Remote.RBO
{
    /// <summary>
    /// 三十日价格走势实体
    /// </summary>
    public class ExchangeReportTrendThirtyAvgPriceRespRO
    {
        /// <summary>
        /// 日期，yyyy-MM-dd格式
        /// </summary>
        public string OrderTime { get; set; }

        /// <summary>
        /// 体积（单位：斤）
        /// </summary>
        public double? Volume { get; set; }

        /// <summary>
        /// 价格（单位：元）
        /// </summary>
        public decimal? Price { get; set; }

        /// <summary>
        /// 平均价格（单位：元）
        /// </summary>
        public decimal? AvgPrice { get; set; }
    }
}
