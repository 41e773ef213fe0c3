namespace SeldaTro.Model.Vo
{
    /// <summary>
    /// 群发短信接收人
    /// </summary>
    public class SmsGroupReceiverVo
    {
        /// <summary>
        /// 编号
        /// </summary>
        public long Id { get; set; }

        /// <summary>
        /// 接收人编号
        /// </summary>
        public long ReceiverId { get; set; }

        /// <summary>
        /// 接收人名称
        /// </summary>
        public string ReceiverName { get; set; }

        /// <summary>
        /// 手机号
        /// </summary>
        public string Phone { get; set; }

        /// <summary>
        /// 来源类型(0:客户;1:供应商;2:通讯录)
        /// </summary>
        public int FromType { get; set; }

        /// <summary>
        /// 发送状态(0:未发送;1:已发送;2:发送失败)
        /// </summary>
        public int Status { get; set; }

        /// <summary>
        /// 发送时间
        /// </summary>
        public string SendTime { get; set; }
    }
}
