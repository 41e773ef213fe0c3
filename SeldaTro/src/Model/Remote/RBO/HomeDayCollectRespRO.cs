namespace SeldaTro.Model.Remote.RBO
{
    /// <summary>
    /// 首页今日昨日统计
    /// </summary>
    public class HomeDayCollectRespRO
    {
        /// <summary>
        /// 今日交易总体积
        /// </summary>
        public double TodayCollectVolume { get; set; }

        /// <summary>
        /// 今日交易总价格
        /// </summary>
        public decimal TodayCollectPrice { get; set; }

        /// <summary>
        /// 今日总平均价格
        /// </summary>
        public decimal TodayCollectAvgPrice { get; set; }

        /// <summary>
        /// 今日交易总吨数
        /// </summary>
        public double TodayCollectTonnage { get; set; }

        /// <summary>
        /// 今日交易总条数
        /// </summary>
        public int TodayCollectOrderCount { get; set; }

        /// <summary>
        /// 昨日交易总体积
        /// </summary>
        public double YesterdayCollectVolume { get; set; }

        /// <summary>
        /// 昨日交易总价格
        /// </summary>
        public decimal YesterdayCollectPrice { get; set; }

        /// <summary>
        /// 昨日总平均价格
        /// </summary>
        public decimal YesterdayCollectAvgPrice { get; set; }

        /// <summary>
        /// 昨日交易总吨数
        /// </summary>
        public double YesterdayCollectTonnage { get; set; }

        /// <summary>
        /// 昨日交易总条数
        /// </summary>
        public int YesterdayCollectOrderCount { get; set; }
    }
}
