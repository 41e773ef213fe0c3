/*
 * Holds one message batch: content, the worker who sent it, a nullable sender total and Deleted
 * value, and string timestamps.
 */
using System;
using System.Collections.Generic;

namespace SeldaTro.Model.Remote.RBO
{
    public class SmsGroupRespRO
    {
        public long? Id { get; set; }

        public int? TotalSenderCount { get; set; }

        public String Content { get; set; }

        public String WorkerId { get; set; }

        public String WorkerName { get; set; }

        public String SendTime { get; set; }

        public String AddTime { get; set; }

        public String LastUpdateTime { get; set; }

        public int? Deleted { get; set; }

        /// <summary>
        /// Each element is an SmsGroupReceiverRespRO; the list stays null until it is assigned.
        /// </summary>
        public List<SmsGroupReceiverRespRO> SmsGroupReceiverList { get; set; }
    }
}
