namespace SeldaTro.Model.Vo
{
    /// <summary>
    /// 子产品价格趋势视图实体
    /// </summary>
    public class ReportTrendFeaturePriceVo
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
        /// <summary>
        /// 平均价格
        /// </summary>
        public decimal AvgPrice { get; set; }

        /// <summary>
        /// 今日数量
        /// </summary>
        public double TodayVolume { get; set; }
        /// <summary>
        /// 今日价格
        /// </summary>
        public decimal ToDayPrice { get; set; }


        /// <summary>
        /// 昨日数量
        /// </summary>
        public double YesterdayVolume { get; set; }
        /// <summary>
        /// 昨日价格
        /// </summary>
        public decimal YesterdayPrice { get; set; }


        /// <summary>
        /// 上周今日数量
        /// </summary>
        public double LastTodayVolume { get; set; }
        /// <summary>
        /// 上周今日价格
        /// </summary>
        public decimal LastTodayPrice { get; set; }
    }
}
