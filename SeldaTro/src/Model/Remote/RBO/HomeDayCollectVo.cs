namespace SeldaTro.Model.Remote.RBO
{
    /// <summary>
    /// Purchase figures for today beside yesterday for the home screen. All fields are
    /// non-nullable, so a value the server never set reads as 0. That 0 cannot be told apart from a
    /// real zero, for example a day with no orders.
    /// </summary>
    public class HomeDayCollectVo
    {
        /// <summary>
        /// 今日收购量(体积立方米)
        /// </summary>
        public double TodayCollectVolume { get; set; }

        /// <summary>
        /// 今日收购总价(金额元)
        /// </summary>
        public decimal TodayCollectPrice { get; set; }

        /// <summary>
        /// 今日均价(金额元)
        /// </summary>
        public decimal TodayCollectAvgPrice { get; set; }

        /// <summary>
        /// 今日收购吨数
        /// </summary>
        public double TodayCollectTonnage { get; set; }

        /// <summary>
        /// 今日单数
        /// </summary>
        public int TodayCollectOrderCount { get; set; }

        /// <summary>
        /// 昨日收购量(体积立方米)
        /// </summary>
        public double YesterdayCollectVolume { get; set; }

        /// <summary>
        /// 昨日收购总价(金额元)
        /// </summary>
        public decimal YesterdayCollectPrice { get; set; }

        /// <summary>
        /// 昨日均价(金额元)
        /// </summary>
        public decimal YesterdayCollectAvgPrice { get; set; }

        /// <summary>
        /// 昨日收购吨数
        /// </summary>
        public double YesterdayCollectTonnage { get; set; }

        /// <summary>
        /// 昨日单数
        /// </summary>
        public int YesterdayCollectOrderCount { get; set; }
    }
}
