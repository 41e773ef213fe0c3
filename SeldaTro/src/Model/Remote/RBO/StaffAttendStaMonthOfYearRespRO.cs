/*
 * Holds one entry of StaffAttendStaYearRespRO's month list: a month and a count.
 */
namespace SeldaTro.Model.Remote.RBO
{
    public class StaffAttendStaMonthOfYearRespRO
    {
        public int Month { get; set; }
        public int AttendCount;
    }
}
