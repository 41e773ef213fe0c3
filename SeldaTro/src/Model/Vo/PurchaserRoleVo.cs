using System.Collections.Generic;

namespace SeldaTro.Model.Vo
{
    /// <summary>
    /// 角色信息
    /// </summary>
    public class PurchaserRoleVo
    {
        public string Id { get; set; }

        /// <summary>
        /// 角色名称
        /// </summary>
        public string RoleName { get; set; }

        /// <summary>
        /// 描述
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// 状态
        /// </summary>
        public int Status { get; set; }

        /// <summary>
        /// 添加时间
        /// </summary>
        public string AddTime { get; set; }

        /// <summary>
        /// 最后更新时间
        /// </summary>
        public string LastUpdateTime { get; set; }

        /// <summary>
        /// 权限类型列表
        /// </summary>
        public List<SysPermissionTypeVo> SysPermissionTypeList { get; set; }
    }
}
