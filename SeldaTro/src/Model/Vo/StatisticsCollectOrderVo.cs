namespace SeldaTro.Model.Vo
{
    /// <summary>
    /// 统计结果实体视图
    /// </summary>
    public class StatisticsCollectOrderVo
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
        /// 子产品ID
        /// </summary>
        public string FeatureId { get; set; }
        /// <summary>
        /// 子产品名称
        /// </summary>
        public string FeatureName { get; set; }

        /// <summary>
        /// 单价
        /// </summary>
        public decimal AvgPrice { get; set; }
        /// <summary>
        /// 件数
        /// </summary>
        public long Amount { get; set; }

        /// <summary>
        /// 剩余体积
        /// </summary>
        public double RemnantVolume { get; set; }

        /// <summary>
        /// 体积
        /// </summary>
        public double Volume { get; set; }

        /// <summary>
        /// 总价格
        /// </summary>
        public decimal Price { get; set; }

        /// <summary>
        /// 公斤
        /// </summary>
        public double Tonnage { get; set; }
    }
}
