namespace SeldaTro.Model.Remote.RDTO
{
    public class SmsGroupReceiverAddReqRO
    {

        /// <summary>
        /// 收件人ID
        /// </summary>
        public long ReceiverId { get; set; }

        /// <summary>
        /// 收件人名称
        /// </summary>
        public string ReceiverName { get; set; }

        /// <summary>
        /// 手机号
        /// </summary>
        public string Phone { get; set; }

        /// <summary>
        /// 收件人来自（1 供应商 2 购货商 3 通讯录）
        /// </summary>
        public int FromType { get; set; }

    }

}
