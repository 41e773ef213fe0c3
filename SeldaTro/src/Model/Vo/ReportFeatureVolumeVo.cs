namespace SeldaTro.Model.Vo
{
    /// <summary>
    /// 品类总体积价格视图实体
    /// </summary>
    public class ReportFeatureVolumeVo
    {
        /// <summary>
        /// 子产品ID
        /// </summary>
        public string FeatureId { get; set; }
        /// <summary>
        /// 子产品名称
        /// </summary>
        public string FeatureName { get; set; }
        /// <summary>
        /// 体积
        /// </summary>
        public double Volume { get; set; }
        /// <summary>
        /// 价格
        /// </summary>
        public decimal Price { get; set; }
    }
}
