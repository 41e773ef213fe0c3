/*
 * Holds five nullable counts for one summary response; each stays null when the source gives no
 * value.
 */
namespace SeldaTro.Model.Remote.RBO
{
    public class HomeRegisterRespRO
    {
        public int? RegisterCount { get; set; }
        public int? StaffCount { get; set; }
        public int? AllTimeMonthCount { get; set; }
        public int? PartTimeMonthCount { get; set; }
        public int? EarlyTimeMonthCount { get; set; }
    }
}
