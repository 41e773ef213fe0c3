/*
 * Describes one calendar day for a user. It holds the DateTime, a current-month flag, the month
 * number, and two index and name pairs for day labels.
 */
using System;

namespace SeldaTro.Model.Vo
{
    public class DayOfWeekAttendanceVo
    {
        public string UserName { get; set; }
        public DateTime DateTime { get; set; }
        public bool InThisMonth { get; set; }
        public int Month { get; set; }
        public int DayNewIndex { get; set; }
        public string DayNewName { get; set; }
        public string DayLunarName { get; set; }
        public int DayLunarIndex { get; set; }
    }
}
