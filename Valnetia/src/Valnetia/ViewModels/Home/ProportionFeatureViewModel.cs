namespace Valnetia.ViewModels.Home
{
    /// <summary>
    /// 首页商品各等级占比视图模型
    /// </summary>
    public class ProportionFeatureViewModel : PropertyChangedBase
    {
        /// <summary>
        /// 等级名称
        /// </summary>
        public string FeatureName { get; set; }

        /// <summary>
        /// 收购重量
        /// </summary>
        public decimal Volume { get; set; }

        /// <summary>
        /// 占比（%）
        /// </summary>
        public decimal Proportion { get; set; }
    }
}
