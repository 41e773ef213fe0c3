namespace SeldaTro.Model.Remote.RBO
{
    /// <summary>
    /// 聚合剩余产品信息
    /// </summary>
    public class ExchangeRemainProductGatherRespRO
    {
        /// <summary>
        /// 产品ID
        /// </summary>
        public string ProductId { get; set; }

        /// <summary>
        /// 产品名称
        /// </summary>
        public string ProductName { get; set; }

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
