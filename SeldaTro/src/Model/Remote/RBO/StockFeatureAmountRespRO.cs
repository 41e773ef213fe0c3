namespace SeldaTro.Model.Remote.RBO
{
    /// <summary>
    /// Total pieces per feature; FeatureSequence orders features for display.
    /// </summary>
    public class StockFeatureAmountRespRO
    {
        /// <summary>
        /// 规格ID
        /// </summary>
        public string FeatureId { get; set; }

        /// <summary>
        /// 规格名称
        /// </summary>
        public string FeatureName { get; set; }

        /// <summary>
        /// 规格排序
        /// </summary>
        public int? FeatureSequence { get; set; }

        /// <summary>
        /// 规格总数
        /// </summary>
        public long? TotalAmount { get; set; }
    }
}
