using System.Collections.Generic;

namespace SeldaTro.Model.Vo
{
    /// <summary>
    /// 群发短信
    /// </summary>
    public class SmsGroupVo
    {
        /// <summary>
        /// 主键编号
        /// </summary>
        public long? Id { get; set; }

        /// <summary>
        /// 总接收人数
        /// </summary>
        public int? TotalSenderCount { get; set; }

        /// <summary>
        /// 短信内容
        /// </summary>
        public string Content { get; set; }

        /// <summary>
        /// 操作员编号
        /// </summary>
        public string WorkerId { get; set; }

        /// <summary>
        /// 操作员名称
        /// </summary>
        public string WorkerName { get; set; }

        /// <summary>
        /// 要发送时间
        /// </summary>
        public string SendTime { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public string AddTime { get; set; }

        /// <summary>
        /// 最后更新时间
        /// </summary>
        public string LastUpdateTime { get; set; }

        /// <summary>
        /// 删除标记
        /// </summary>
        public int? Deleted { get; set; }
        /// <summary>
        /// Receivers of this group message, each with its own send status. Declared as a field
        /// rather than a property, so tools that only read properties skip it; it stays null until
        /// assigned.
        /// </summary>
        public List<SmsGroupReceiverVo> SmsGroupReceiverList;
    }
}
