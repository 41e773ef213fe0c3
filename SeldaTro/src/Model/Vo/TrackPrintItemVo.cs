namespace SeldaTro.Model.Vo
{
    /// <summary>
    /// 追溯打印明细
    /// </summary>
    public class TrackPrintItemVo
    {
        /// <summary>
        /// 主键编号
        /// </summary>
        public long? Id { get; set; }

        /// <summary>
        /// 追溯打印编号
        /// </summary>
        public long? TrackPrintId { get; set; }

        /// <summary>
        /// 追溯打印代码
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
        /// 防伪号码
        /// </summary>
        public string AntiFakeNumber { get; set; }

        /// <summary>
        /// 采购商编号
        /// </summary>
        public string PurchaserId { get; set; }

        /// <summary>
        /// 添加时间
        /// </summary>
        public string AddTime { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Description { get; set; }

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
