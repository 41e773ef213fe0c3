namespace SeldaTro.Model.Remote.RBO
{
    /// <summary>
    /// Stock of one product feature without warehouse or customer. Amount, Volume and Tonnage are
    /// nullable, so missing values appear as null.
    /// </summary>
    public class StockProductRespRO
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
        /// 规格ID
        /// </summary>
        public string ProductFeatureId { get; set; }

        /// <summary>
        /// 规格名称
        /// </summary>
        public string ProductFeatureName { get; set; }

        /// <summary>
        /// 数量
        /// </summary>
        public long? Amount { get; set; }

        /// <summary>
        /// 单只体积
        /// </summary>
        public double? SingleVolume { get; set; }

        /// <summary>
        /// 体积
        /// </summary>
        public double? Volume { get; set; }

        /// <summary>
        /// 重量(吨)
        /// </summary>
        public double? Tonnage { get; set; }
    }
}
