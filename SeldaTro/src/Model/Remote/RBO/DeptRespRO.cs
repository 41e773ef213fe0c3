/*
 * Holds one department record: id, name, staff count, three nullable salary amounts, a nullable
 * status, and timestamps kept as strings.
 */
using System;

namespace SeldaTro.Model.Remote.RBO
{
    public class DeptRespRO
    {

        public String Id { get; set; }

        public String Name { get; set; }

        /// <summary>
        /// StaffCount is a non-nullable int, so a missing value reads as 0.
        /// </summary>
        public int StaffCount { get; set; }

        public decimal? AllTimeSalary { get; set; }

        public decimal? PartTimeSalary { get; set; }

        public decimal? EarlyTimeSalary { get; set; }


        public int? Status { get; set; }

        public String Remark { get; set; }

        public String AddTime { get; set; }

        public String LastUpdateTime { get; set; }




    }
}
