/*
 * Edit-role request: RoleAddReqRO's name and permission id list plus the RoleId to change.
 */
using System.Collections.Generic;

namespace SeldaTro.Model.Remote.RDTO
{
    /// <summary>
    /// 修改角色入参
    /// </summary>
    public class RoleEditReqRO
    {
        public string RoleId { get; set; }
        public string RoleName { get; set; }
        public List<string> PermissionIdList { get; set; }
    }
}
