/*
 * Holds one staff member's month summary: a nullable salary and a nullable number for each of
 * three kinds, plus a list of per-day StaffAttendStaDateOfMonthRespRO entries.
 */
using System;
using System.Collections.Generic;

namespace SeldaTro.Model.Remote.RBO
{
    public class StaffAttendStaMonthRespRO
    {
        public String StaffId { get; set; }

        public String StaffName { get; set; }

        public decimal? AllTimeSalary { get; set; }

        public decimal? PartTimeSalary { get; set; }

        public decimal? EarlyTimeSalary { get; set; }

        public int? AllTimeNumber { get; set; }

        public int? PartTimeNumber { get; set; }

        public int? EarlyTimeNumber { get; set; }



        /// <summary>
        /// Each element describes one date of the month; the list is null until assigned.
        /// </summary>
        public List<StaffAttendStaDateOfMonthRespRO> StaffAttendDateList { get; set; }
    }
}
