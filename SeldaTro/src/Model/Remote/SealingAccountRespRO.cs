/*
 * Holds one sealing record: the sealing time, a description, the worker by id and name, and string
 * timestamps.
 */
namespace SeldaTro.Model.Remote
{
    public class SealingAccountRespRO
    {
        public string Id { get; set; }

        public string SealingTime { get; set; }

        public string Description { get; set; }

        public string WorkerId { get; set; }

        public string WorkerName { get; set; }

        public string AddTime { get; set; }

        public string LastUpdateTime { get; set; }
    }
}
