/*
 * A permission type with its own name and timestamps that groups SysPermissionRespRO entries in a
 * nested list, which is null unless assigned.
 */
using System.Collections.Generic;

namespace SeldaTro.Model.Remote
{
    public class SysPermissionTypeRespRO
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public string AddTime { get; set; }

        public string LastUpdateTime { get; set; }

        public List<SysPermissionRespRO> SysPermissionList { get; set; }
    }
}
