/*
 * Describes a role with a nullable Status, a PurchaserId, string timestamps, and its permission
 * types as a nested list.
 */
using System.Collections.Generic;

namespace SeldaTro.Model.Remote
{
    public class PurchaserRoleRespRO
    {
        public string Id { get; set; }

        public string RoleName { get; set; }

        public string Description { get; set; }

        public int? Status { get; set; }

        public string PurchaserId { get; set; }

        public string AddTime { get; set; }

        public string LastUpdateTime { get; set; }

        public List<SysPermissionTypeRespRO> SysPermissionTypeList { get; set; }
    }
}
