namespace SeldaTro.Model.Remote.RBO
{
    /// <summary>
    /// 收购订单子项
    /// </summary>
    public class ExchangeCollectOrderItemRespRO
    {
        /// <summary>
        /// ID
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// 产品分级ID
        /// </summary>
        public string FeatureId { get; set; }

        /// <summary>
        /// 产品分级名称
        /// </summary>
        public string FeatureName { get; set; }

        /// <summary>
        /// 产品分级序号
        /// </summary>
        public int? FeatureSequence { get; set; }

        /// <summary>
        /// 订单ID,ExchangeCollectOrder的ID
        /// </summary>
        public string OrderId { get; set; }

        /// <summary>
        /// 订单流水号,ExchangeCollectOrder的Sn
        /// </summary>
        public string OrderSn { get; set; }

        /// <summary>
        /// 单价(如果体积单位是箱，那么就是箱单价；如果体积单位是斤，那么就是斤单价)
        /// </summary>
        public decimal UnitPrice { get; set; }

        /// <summary>
        /// 商品体积单位,1-箱；2-斤
        /// </summary>
        public long? Amount { get; set; }

        /// <summary>
        /// 箱子规格体积,单位（斤）
        /// </summary>
        public double? SingleVolume { get; set; }

        /// <summary>
        /// 体积，单位：斤
        /// </summary>
        public double? Volume { get; set; }

        /// <summary>
        /// 剩余体积，单位（斤）
        /// </summary>
        public double? RemnantVolume { get; set; }

        /// <summary>
        /// 价值(如果体积单位是箱，那么就是箱金额；如果体积单位是斤，那么就是斤金额)
        /// </summary>
        public decimal Price { get; set; }

        /// <summary>
        /// 状态，0-推送；1-登记
        /// </summary>
        public int? Status { get; set; }

        /// <summary>
        /// 订单子项添加时间
        /// </summary>
        public string AddTime { get; set; }

        /// <summary>
        /// 订单子项最后更新时间
        /// </summary>
        public string LastUpdateTime { get; set; }
    }
}
