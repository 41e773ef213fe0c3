/*
 * A permission entry with the same five strings as LoginPermissionRespRO, plus a nullable Selected
 * int and string timestamps. SysPermissionTypeRespRO nests a list of these.
 */
namespace SeldaTro.Model.Remote
{
    public class SysPermissionRespRO
    {
        public string Id { get; set; }

        public string PermsName { get; set; }

        public string PermsValue { get; set; }

        public string PermsCode { get; set; }

        public string PermsTypeId { get; set; }

        public int? Selected { get; set; }

        public string AddTime { get; set; }

        public string LastUpdateTime { get; set; }
    }
}
