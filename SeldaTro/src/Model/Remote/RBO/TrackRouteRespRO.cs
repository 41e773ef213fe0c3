namespace SeldaTro.Model.Remote.RBO
{
    /// <summary>
    /// 追溯模板-追溯路线
    /// </summary>
    public class TrackRouteRespRO
    {
        /// <summary>
        /// 追溯路线ID
        /// </summary>
        public long? Id { get; set; }

        /// <summary>
        /// 追溯模板ID
        /// </summary>
        public long? TrackTemplateId { get; set; }

        /// <summary>
        /// 文书节点名称
        /// </summary>
        public string DocName { get; set; }

        /// <summary>
        /// 文档节点顺序
        /// </summary>
        public int? Sequence { get; set; }

        /// <summary>
        /// 交易时间
        /// </summary>
        public string TrackTime { get; set; }

        /// <summary>
        /// 采购商ID
        /// </summary>
        public string PurchaserId { get; set; }

        /// <summary>
        /// 记录添加时间(格式:yyyy-MM-dd hh:mm:ss)
        /// </summary>
        public string AddTime { get; set; }

        /// <summary>
        /// 记录最后修改时间(格式:yyyy-MM-dd hh:mm:ss)
        /// </summary>
        public string LastUpdateTime { get; set; }
    }
}
