/*
 * Holds one staff record: contact details, department id and name, a nullable gender and status,
 * and string timestamps.
 */
using System;

namespace SeldaTro.Model.Remote.RBO
{
    public class StaffRespRO
    {
        public String Id { get; set; }

        public String Name { get; set; }

        public String Phone { get; set; }

        public int? Gender { get; set; }

        public String DeptId { get; set; }

        public String DeptName { get; set; }

        public String Address { get; set; }

        public String Remark { get; set; }

        public int? Status { get; set; }

        public String AddTime { get; set; }

        public String LastUpdateTime { get; set; }

        /// <summary>
        /// RegisterCount is a non-nullable long, so a missing value reads 0, unlike the nullable
        /// fields above.
        /// </summary>
        public long RegisterCount { get; set; }
    }
}
