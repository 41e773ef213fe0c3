namespace SeldaTro.Model.Remote.RBO.MyApp
{
    /// <summary>
    /// One print batch of tracking codes. All numeric fields are nullable, so summing PrintCount
    /// needs ?? 0: adding null yields null.
    /// </summary>
    public class TrackPrintRespRO
    {
        /// <summary>
        /// Nullable key.
        /// </summary>
        public long? Id { get; set; }

        /// <summary>
        /// 物流码模板Id
        /// </summary>
        public long? TrackTemplateId { get; set; }

        /// <summary>
        /// 产品名称
        /// </summary>
        public string ProductName { get; set; }

        /// <summary>
        /// 产品批次
        /// </summary>
        public string ProductBatchNumber { get; set; }

        /// <summary>
        /// 企业名称
        /// </summary>
        public string EnterpriseName { get; set; }

        /// <summary>
        /// 打印量
        /// </summary>
        public int? PrintCount { get; set; }

        /// <summary>
        /// 购货机构ID
        /// </summary>
        public int? PurchaserId { get; set; }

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
    }
}
