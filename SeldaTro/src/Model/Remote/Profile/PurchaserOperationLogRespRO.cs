/*
 * Holds one operation log entry: content text, module and action types given as display names, the
 * worker who acted, and string timestamps.
 */
namespace SeldaTro.Model.Remote.Profile
{
    public class PurchaserOperationLogRespRO
    {
        public string Id { get; set; }

        public string Content { get; set; }

        public string ModuleTypeName { get; set; }

        public string ActionTypeName { get; set; }

        public string WorkerId { get; set; }

        public string WorkerName { get; set; }

        public string AddTime { get; set; }

        public string LastUpdateTime { get; set; }
    }
}
