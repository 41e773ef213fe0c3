namespace SeldaTro.Model.Vo
{
    public class OrderTraceExchangeOrderItemRespVO
    {
        public string Id { get; set; }

        /// <summary>
        /// 货物Id
        /// </summary>
        public string FeatureId { get; set; }

        /// <summary>
        /// 货物名称
        /// </summary>
        public string FeatureName { get; set; }

        /// <summary>
        /// 货物名称是否发生变化（0 否 1 是）
        /// </summary>
        public int? FeatureNameChanged { get; set; }

        /// <summary>
        /// 货物顺序
        /// </summary>
        public int? FeatureSequence { get; set; }

        /// <summary>
        /// 卖出单价（每袋价格）
        /// </summary>
        public decimal? UnitPrice { get; set; }

        /// <summary>
        /// 卖出单价是否发生变化（0 否 1 是）
        /// </summary>
        public int? UnitPriceChanged { get; set; }

        /// <summary>
        /// 收购袋数
        /// </summary>
        public long? Amount { get; set; }

        /// <summary>
        /// 收购袋数发生变化（0 否 1 是）
        /// </summary>
        public int? AmountChanged { get; set; }

        /// <summary>
        /// 每袋单体体积（吨）
        /// </summary>
        public double? SingleVolume { get; set; }

        /// <summary>
        /// 每袋单体体积发生变化（0 否 1 是）
        /// </summary>
        public int? SingleVolumeChanged { get; set; }

        /// <summary>
        /// 营业额体积（吨）
        /// </summary>
        public double? Volume { get; set; }

        /// <summary>
        /// 营业额体积发生变化（0 否 1 是）
        /// </summary>
        public int? VolumeChanged { get; set; }

        /// <summary>
        /// 营业额体积折扣（吨）
        /// </summary>
        public double? RemnantVolume { get; set; }

        /// <summary>
        /// 营业额体积折扣发生变化（0 否 1 是）
        /// </summary>
        public int? RemnantVolumeChanged { get; set; }

        /// <summary>
        /// 营业额（卖出单价计算的金额）
        /// </summary>
        public decimal? Price { get; set; }

        /// <summary>
        /// 营业额发生变化（0 否 1 是）
        /// </summary>
        public int? PriceChanged { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public string AddTime { get; set; }

    }


}
