namespace SeldaTro.Model.Vo
{
    /// <summary>
    /// 产品批量收货信息视图实体
    /// </summary>
    public class ExchangeCollectOrderItemVo
    {
        /// <summary>
        /// Row ID of one line of a collect order, listed by ExchangeCollectOrderVo in
        /// ExchangeOrderItemList. Prices are decimal, volumes double and the piece count long, all
        /// nullable, so arithmetic across them needs casts and null checks.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// 子产品ID
        /// </summary>
        public string FeatureId { get; set; }

        /// <summary>
        /// 子产品名称
        /// </summary>
        public string FeatureName { get; set; }

        /// <summary>
        /// 子产品排序号
        /// </summary>
        public int? FeatureSequence { get; set; }

        /// <summary>
        /// 收货订单ID
        /// </summary>
        public string OrderId { get; set; }

        /// <summary>
        /// 收货订单编号
        /// </summary>
        public string OrderSn { get; set; }

        /// <summary>
        /// 单价
        /// </summary>
        public decimal? UnitPrice { get; set; }

        /// <summary>
        /// 件数
        /// </summary>
        public long? Amount { get; set; }

        /// <summary>
        /// 单件体积
        /// </summary>
        public double? SingleVolume { get; set; }

        /// <summary>
        /// 总体积
        /// </summary>
        public double? Volume { get; set; }

        /// <summary>
        /// 剩余体积
        /// </summary>
        public double? RemnantVolume { get; set; }

        /// <summary>
        /// 总价格
        /// </summary>
        public decimal? Price { get; set; }

        /// <summary>
        /// 状态
        /// </summary>
        public int? Status { get; set; }

        /// <summary>
        /// 添加时间
        /// </summary>
        public string AddTime { get; set; }

        /// <summary>
        /// 最后修改时间
        /// </summary>
        public string LastUpdateTime { get; set; }
    }
}
