namespace SeldaTro.Model.Remote.RBO
{
    /// <summary>
    /// 销售分布详情
    /// </summary>
    public class ExchangeReportFeatureVolumeRespRO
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
        /// 体积（单位：斤）
        /// </summary>
        public double? Volume { get; set; }
    }
}
