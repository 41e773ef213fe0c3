/*
 * Holds two public list fields, not properties: permission types and roles. Both are null until
 * assigned.
 */
using System.Collections.Generic;

namespace SeldaTro.Model.Remote
{
    public class PurchaserRolePermissionRespRO
    {
        public  List<SysPermissionTypeRespRO> SysPermissionTypeList;

        public List<PurchaserRoleRespRO> PurchaserRoleList;
    }
}
