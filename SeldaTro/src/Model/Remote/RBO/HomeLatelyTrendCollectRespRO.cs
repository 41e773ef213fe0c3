namespace SeldaTro.Model.Remote.RBO
{
    /// <summary>
    /// 首页最近一周的趋势折线图列表响应参数实体
    /// </summary>
    public class HomeLatelyTrendCollectRespRO
    {
        /// <summary>
        /// X轴坐标（yyyy-MM-dd）
        /// </summary>
        public string MonthDay { get; set; }

        /// <summary>
        /// 销售体积（单位斤）
        /// </summary>
        public double? Volume { get; set; }

        /// <summary>
        /// 销售价格（单位元）
        /// </summary>
        public decimal? Price { get; set; }

        /// <summary>
        /// 满足店返回，销售平均价格（单位元）,
        /// </summary>
        public decimal? AvgPrice { get; set; }
    }
}
