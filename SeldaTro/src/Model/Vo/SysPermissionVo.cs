namespace SeldaTro.Model.Vo
{
    /// <summary>
    /// Selected is 0 or 1 rather than a bool. PermsName, PermsValue and PermsCode are separate
    /// strings, so compare the one the check actually uses.
    /// </summary>
    public class SysPermissionVo
    {
        public string Id { get; set; }

        /// <summary>
        /// 权限名称
        /// </summary>
        public string PermsName { get; set; }

        /// <summary>
        /// 权限取值
        /// </summary>
        public string PermsValue { get; set; }

        /// <summary>
        /// 权限编号
        /// </summary>
        public string PermsCode { get; set; }

        /// <summary>
        /// 权限类型Id
        /// </summary>
        public string PermsTypeId { get; set; }

        /// <summary>
        /// 选中状态，0未选中，1选中
        /// </summary>
        public int Selected { get; set; }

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
    }
}
