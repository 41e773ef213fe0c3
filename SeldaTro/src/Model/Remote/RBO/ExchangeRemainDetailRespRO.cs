namespace SeldaTro.Model.Remote.RBO
{
    /// <summary>
    /// 库存汇总-剩余产品明细
    /// </summary>
    public class ExchangeRemainDetailRespRO
    {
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
        /// 收购价格（单位：元）
        /// </summary>
        public decimal? CollectPrice { get; set; }

        /// <summary>
        /// 收购平均价格（单位：元）
        /// </summary>
        public decimal? CollectAvgPrice { get; set; }

        /// <summary>
        /// 销售体积（单位：斤）
        /// </summary>
        public double? SaleVolume { get; set; }

        /// <summary>
        /// 销售价格（单位：元）
        /// </summary>
        public decimal? SalePrice { get; set; }

        /// <summary>
        /// 销售平均价格（单位：元）
        /// </summary>
        public decimal? SaleAvgPrice { get; set; }

        /// <summary>
        /// 剩余体积（单位：斤）
        /// </summary>
        public double? RemainVolume { get; set; }

        /// <summary>
        /// 剩余吨数（单位：吨）
        /// </summary>
        public double? RemainTonnage { get; set; }

        /// <summary>
        /// 剩余价格（单位：元）
        /// </summary>
        public decimal? RemainPrice { get; set; }

        /// <summary>
        /// 剩余平均价格（单位：元）
        /// </summary>
        public decimal? RemainAvgPrice { get; set; }
    }
}
