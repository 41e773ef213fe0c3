namespace SeldaTro.Model.Vo
{
    /// <summary>
    /// 农产品采收订单明细打印
    /// </summary>
    public class ExchangeCollectOrderItemPrintVo
    {
        /// <summary>
        /// 主键编号
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// 产品规格编号
        /// </summary>
        public string FeatureId { get; set; }

        /// <summary>
        /// 产品规格名称
        /// </summary>
        public string FeatureName { get; set; }

        /// <summary>
        /// 规格排序
        /// </summary>
        public int? FeatureSequence { get; set; }

        /// <summary>
        /// 农产品采收订单编号
        /// </summary>
        public string OrderId { get; set; }

        /// <summary>
        /// 农产品采收订单业务编码
        /// </summary>
        public string OrderSn { get; set; }

        /// <summary>
        /// 价格(元)
        /// </summary>
        public decimal? UnitPrice { get; set; }

        /// <summary>
        /// 箱数
        /// </summary>
        public long? Amount { get; set; }

        /// <summary>
        /// 每箱重量
        /// </summary>
        public double? SingleVolume { get; set; }

        /// <summary>
        /// 重量
        /// </summary>
        public double? Volume { get; set; }

        /// <summary>
        /// 剩余重量
        /// </summary>
        public double? RemnantVolume { get; set; }

        /// <summary>
        /// 金额(元)
        /// </summary>
        public decimal? Price { get; set; }

        /// <summary>
        /// 状态(0:正常;1:关闭;)
        /// </summary>
        public int? Status { get; set; }

        /// <summary>
        /// 添加时间
        /// </summary>
        public string AddTime { get; set; }

        /// <summary>
        /// 最后更新时间
        /// </summary>
        public string LastUpdateTime { get; set; }
    }
}
