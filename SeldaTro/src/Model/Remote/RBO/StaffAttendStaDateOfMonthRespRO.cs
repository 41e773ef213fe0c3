/*
 * Holds one day's entry: the date and its weekday as strings, plus a nullable salary type and
 * price.
 */
using System;

namespace SeldaTro.Model.Remote.RBO
{
    public class StaffAttendStaDateOfMonthRespRO
    {
        public String RegTime { get; set; }
        public String RegTimeWeek { get; set; }
        public int? SalaryType { get; set; }
        public decimal? SalaryPrice { get; set; }
    }
}
