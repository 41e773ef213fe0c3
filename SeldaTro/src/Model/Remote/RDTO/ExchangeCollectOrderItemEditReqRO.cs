namespace SeldaTro.Model.Remote.RDTO
{
    public class ExchangeCollectOrderItemEditReqRO
    {

        /// <summary>
        /// ID
        /// </summary>
        public string Id { get; set; }


        /// <summary>
        /// 货物ID
        /// </summary>
        public string FeatureId { get; set; }


        /// <summary>
        /// 收购单价（每袋价格）
        /// </summary>
        public decimal UnitPrice { get; set; }


        /// <summary>
        /// 收购袋数
        /// </summary>
        public long? Amount { get; set; }


        /// <summary>
        /// 每袋单体体积（吨）
        /// </summary>
        public double? SingleVolume { get; set; }


        /// <summary>
        /// 营业额体积折扣（吨）
        /// </summary>
        public double? RemnantVolume { get; set; }


    }
}
