/*
 * Holds one contact entry in which the group and the worker each appear as an id plus a name; the
 * numeric fields are nullable, so absent values stay null.
 */
using System;

namespace SeldaTro.Model.Remote.RBO
{
    public class PhoneBookRespRO
    {
        public long? Id { get; set; }

        public String ContactName { get; set; }

        public String ContactPhone { get; set; }

        public int? Gender { get; set; }


        public long? PhoneBookGroupId { get; set; }

        public String PhoneBookGroupName { get; set; }


        public String Address { get; set; }

        public String Remark { get; set; }


        public String WorkerId { get; set; }


        public String WorkerName { get; set; }


        /// <summary>
        /// PurchaserId is a nullable long here, while ExpenseAddReqRO carries its PurchaserId as a
        /// string.
        /// </summary>
        public long? PurchaserId { get; set; }

        public String AddTime { get; set; }

        public String LastUpdateTime { get; set; }
    }
}
