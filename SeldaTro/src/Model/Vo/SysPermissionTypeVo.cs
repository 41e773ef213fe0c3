using System.Collections.Generic;

namespace SeldaTro.Model.Vo
{
    /// <summary>
    /// Groups permissions. Each SysPermissionVo points back through PermsTypeId, and the list is
    /// for display on the client.
    /// </summary>
    public class SysPermissionTypeVo
    {
        public string Id { get; set; }

        /// <summary>
        /// 权限类型名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 添加时间
        /// </summary>
        public string AddTime { get; set; }

        /// <summary>
        /// 最后更新时间
        /// </summary>
        public string LastUpdateTime { get; set; }

        /// <summary>
        /// 是否删除（0未删除，1已删除）
        /// </summary>
        public int Deleted { get; set; }

        /// <summary>
        /// 权限列表，供客户端内部展示用
        /// </summary>
        public List<SysPermissionVo> SysPermissionList { get; set; }
    }
}
