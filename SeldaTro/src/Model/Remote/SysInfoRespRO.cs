/*
 * One system info item: an Id, an int InfoType that reads 0 when unset, Content, and string
 * timestamps.
 */
namespace SeldaTro.Model.Remote
{
    public class SysInfoRespRO
    {
        public string Id { get; set; }

        public int InfoType { get; set; }

        public string Content { get; set; }

        public string AddTime { get; set; }

        public string LastUpdateTime { get; set; }

    }
}
