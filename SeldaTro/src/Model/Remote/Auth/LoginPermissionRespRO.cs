/*
 * One permission entry. SysPermissionRespRO repeats its five strings and adds Selected and two
 * timestamps.
 */
namespace SeldaTro.Model.Remote.Auth
{
    public class LoginPermissionRespRO
    {
        public string Id { get; set; }

        public string PermsName { get; set; }

        public string PermsValue { get; set; }

        public string PermsCode { get; set; }

        public string PermsTypeId { get; set; }
    }
}
