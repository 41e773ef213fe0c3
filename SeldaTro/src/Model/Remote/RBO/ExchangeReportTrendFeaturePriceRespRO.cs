namespace SeldaTro.Model.Remote.RBO
{
    /// <summary>
    /// 当年价格趋势
    /// </summary>
    public class ExchangeReportTrendFeaturePriceRespRO
    {
        /// <summary>
        /// 产品分级ID
        /// </summary>
        public string FeatureId { get; set; }

        /// <summary>
        /// 产品分级名称
        /// </summary>
        public string FeatureName { get; set; }

        /// <summary>
        /// 产品分级序号
        /// </summary>
        public int? FeatureSequence { get; set; }

        /// <summary>
        /// 今日体积（单位：斤）
        /// </summary>
        public double? Volume { get; set; }

        /// <summary>
        /// 今日价格（单位：元）
        /// </summary>
        public decimal? Price { get; set; }

        /// <summary>
        /// 今日平均价格（单位：元）
        /// </summary>
        public decimal? AvgPrice { get; set; }

        /// <summary>
        /// 本月体积（单位：斤）
        /// </summary>
        public double? TodayVolume { get; set; }

        /// <summary>
        /// 本月价格（单位：元）
        /// </summary>
        public decimal? ToDayPrice { get; set; }

        /// <summary>
        /// 今年体积（单位：斤）
        /// </summary>
        public double? YesterdayVolume { get; set; }

        /// <summary>
        /// 今年价格（单位：元）
        /// </summary>
        public decimal? YesterdayPrice { get; set; }

        /// <summary>
        /// 前一年体积（单位：斤）
        /// </summary>
        public double? LastTodayVolume { get; set; }

        /// <summary>
        /// 前一年价格（单位：元）
        /// </summary>
        public decimal? LastTodayPrice { get; set; }

    }
}
