/*
 * Holds one staff member's salary sheet: for each of three kinds a nullable salary, day count and
 * total salary, plus ActualSalary; no value is computed in this class.
 */
using System;

namespace SeldaTro.Model.Remote.RBO
{
    public class StaffSalaryRespRO
    {
        public String StaffId { get; set; }

        public String StaffName { get; set; }

        public String DeptId { get; set; }

        public String DeptName { get; set; }

        public decimal? AllTimeSalary { get; set; }

        public decimal? PartTimeSalary { get; set; }

        public decimal? EarlyTimeSalary { get; set; }

        public int? AllTImeDayCount { get; set; }

        public int? PartTimeDayCount { get; set; }

        public int? EarlyTimeDayCount { get; set; }

        public decimal? AllTimeTotalSalary { get; set; }

        public decimal? PartTimeTotalSalary { get; set; }

        public decimal? EarlyTimeTotalSalary { get; set; }

        /// <summary>
        /// Nothing here derives ActualSalary from the three totals; it holds whatever the response
        /// supplies.
        /// </summary>
        public decimal? ActualSalary { get; set; }

    }
}
