namespace SeldaTro.Model.Remote.RBO
{
    /// <summary>
    /// 剩余产品信息
    /// </summary>
    public class ExchangeRemainProductRespRO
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
        /// 产品图片URL,多张图片，用;进行分割
        /// </summary>
        public string ProductImageUrl { get; set; }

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
        /// 发货方数量
        /// </summary>
        public long? ShipperCount { get; set; }

        /// <summary>
        /// 产品数量
        /// </summary>
        public long? ProductCount { get; set; }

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
