namespace SeldaTro.Model.Remote.RBO
{
    /// <summary>
    /// 产品分级汇总信息
    /// </summary>
    public class ExchangeStatisticsFeatureRespRO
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
        /// 数量，如果体积单位是箱，那么就是箱子数量；如果体积单位是斤，那么就是斤数量
        /// </summary>
        public long? Amount { get; set; }

        /// <summary>
        /// 剩余体积，斤
        /// </summary>
        public double? RemnantVolume { get; set; }

        /// <summary>
        /// 体积，单位：斤
        /// </summary>
        public double? Volume { get; set; }

        /// <summary>
        /// 价格，元
        /// </summary>
        public decimal? Price { get; set; }

        /// <summary>
        /// 平均价格，元
        /// </summary>
        public decimal? AvgPrice { get; set; }

        /// <summary>
        /// 吨数，单位：吨
        /// </summary>
        public double? Tonnage { get; set; }
    }
}
