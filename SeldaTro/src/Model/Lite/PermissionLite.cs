namespace SeldaTro.Model.Lite
{
    /// <summary>
    /// 权限表
    /// </summary>
    public class PermissionLite
    {
        /// <summary>
        /// 权限id
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// 权限名称
        /// </summary>
        public string PermsName { get; set; }

        /// <summary>
        /// 权限值
        /// </summary>
        public string PermsValue { get; set; }

        /// <summary>
        /// 权限类型(工作任务-SYS001001,终端用户-SYS001002)
        /// </summary>
        public string PermsCode { get; set; }

        /// <summary>
        /// 权限类型名称(工作任务,终端用户...)
        /// </summary>
        public string PermsTypeId { get; set; }

        /// <summary>
        /// 是否默认勾选(0,未选中,1,选中), 根据接口返回的数据 0代表非默认值 1代表默认值
        /// </summary>
        public int Selected { get; set; }
    }
}
