namespace SeldaTro.Model.Vo
{
    /// <summary>
    /// 追溯打印
    /// </summary>
    public class TrackPrintVo
    {
        /// <summary>
        /// 主键编号
        /// </summary>
        public long? Id { get; set; }

        /// <summary>
        /// 追溯模板编号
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
        /// 打印数
        /// </summary>
        public int? PrintCount { get; set; }

        /// <summary>
        /// 采购商编号
        /// </summary>
        public int? PurchaserId { get; set; }

        /// <summary>
        /// 添加时间
        /// </summary>
        public string AddTime { get; set; }

        /// <summary>
        /// 最后更新时间
        /// </summary>
        public string LastUpdateTime { get; set; }

        /// <summary>
        /// 删除标识
        /// </summary>
        public int? Deleted { get; set; }
    }
}
