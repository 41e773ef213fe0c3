/*
 * Bundles a permission type list and a purchaser role list as public fields rather than
 * properties, both null until assigned.
 */
using System.Collections.Generic;

namespace SeldaTro.Model.Vo
{
    public class PurchaserRolePermissionVo
    {
        public List<SysPermissionTypeVo> SysPermissionTypeList;

        public List<PurchaserRoleVo> PurchaserRoleList;
    }
}
