namespace SeldaTro.Model.Remote.RBO.MyApp
{
    /// <summary>
    /// One printed tracking code. PurchaserId is a string here but int? on TrackPrintRespRO, so
    /// matching the two needs a conversion.
    /// </summary>
    public class TrackPrintItemRespRO
    {
        /// <summary>
        /// Nullable; null until assigned.
        /// </summary>
        public long? Id { get; set; }

        /// <summary>
        /// 物流码ID
        /// </summary>
        public long? TrackPrintId { get; set; }

        /// <summary>
        /// 物流码
        /// </summary>
        public string PrintCode { get; set; }

        /// <summary>
        /// 产地
        /// </summary>
        public string ProductAddress { get; set; }

        /// <summary>
        /// 保质期
        /// </summary>
        public int? QualityExpiration { get; set; }

        /// <summary>
        /// 防伪码
        /// </summary>
        public string AntiFakeNumber { get; set; }

        /// <summary>
        /// 购货机构ID
        /// </summary>
        public string PurchaserId { get; set; }

        /// <summary>
        /// 添加时间
        /// </summary>
        public string AddTime { get; set; }

        /// <summary>
        /// 修改时间
        /// </summary>
        public string LastUpdateTime { get; set; }

        /// <summary>
        /// Deletion flag, nullable.
        /// </summary>
        public int? Deleted { get; set; }

        /// <summary>
        /// Parent print batch, which may be null when not included.
        /// </summary>
        public TrackPrintRespRO TrackPrint { get; set; }
    }
}
