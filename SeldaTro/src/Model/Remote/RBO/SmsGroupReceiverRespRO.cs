/*
 * Holds one receiver row of a message batch; Id and ReceiverId are non-nullable and read 0 when
 * absent, while the int fields stay null.
 */
using System;

namespace SeldaTro.Model.Remote.RBO
{
    public class SmsGroupReceiverRespRO
    {
        public long Id { get; set; }

        public long ReceiverId { get; set; }
        
        public String ReceiverName { get; set; }

        public String Phone { get; set; }

        public int? FromType { get; set; }

        public int? Status { get; set; }

        public String SendTime { get; set; }
    }
}
