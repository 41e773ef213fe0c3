/*
 * Add-role request: a role name and a list of permission ids.
 */
using System.Collections.Generic;

namespace SeldaTro.Model.Remote.RDTO
{
    /// <summary>
    /// 新增角色入参
    /// </summary>
    public class RoleAddReqRO
    {
        public string RoleName { get; set; }
        public List<string> PermissionIdList { get; set; }
    }
}
