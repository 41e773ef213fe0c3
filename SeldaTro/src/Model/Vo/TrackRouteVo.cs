namespace SeldaTro.Model.Vo
{
    /// <summary>
    /// 追溯路线
    /// </summary>
    public class TrackRouteVo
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
        /// 流转环节
        /// </summary>
        public string DocName { get; set; }

        /// <summary>
        /// 序号
        /// </summary>
        public int? Sequence { get; set; }

        /// <summary>
        /// 时间
        /// </summary>
        public string TrackTime { get; set; }

        /// <summary>
        /// 采购商编号
        /// </summary>
        public string PurchaserId { get; set; }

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
