/*
 * Result of a member check: int type and exceed fields, a long day count, and string start and end
 * times.
 */
namespace SeldaTro.Model.Vo
{
    public class CheckMemberVo
    {
        public int MemberType { get; set; }
        public int Exceed { get; set; }
        public long RemainDay { get; set; }
        public string EffectiveStartTime { get; set; }
        public string EffectiveEndTime { get; set; }
    }
}
