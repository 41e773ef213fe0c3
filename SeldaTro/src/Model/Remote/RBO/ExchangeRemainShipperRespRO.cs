namespace SeldaTro.Model.Remote.RBO
{
    /// <summary>
    /// 剩余发货方信息
    /// </summary>
    public class ExchangeRemainShipperRespRO
    {
        /// <summary>
        /// 发货方ID
        /// </summary>
        public string ShipperId { get; set; }

        /// <summary>
        /// 发货方名称
        /// </summary>
        public string ShipperName { get; set; }

        /// <summary>
        /// 发货方图片URL
        /// </summary>
        public string ShipperImgUrl { get; set; }

        /// <summary>
        /// 发货方联系方式，多个发货方联系方式使用/进行隔开
        /// </summary>
        public string ShipperPhone { get; set; }

        /// <summary>
        /// 产品数量
        /// </summary>
        public long? ProductCount { get; set; }

        /// <summary>
        /// 产品分级数量
        /// </summary>
        public long? FeatureCount { get; set; }

        /// <summary>
        /// 剩余体积（单位：斤）
        /// </summary>
        public double? RemainVolume { get; set; }

        /// <summary>
        /// 剩余吨数（单位：吨）
        /// </summary>
        public double? RemainTonnage { get; set; }
    }
}
