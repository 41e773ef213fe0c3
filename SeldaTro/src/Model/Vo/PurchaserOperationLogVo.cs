namespace SeldaTro.Model.Vo
{
    /// <summary>
    /// 采购商操作日志
    /// </summary>
    public class PurchaserOperationLogVo
    {
        /// <summary>
        /// 主键编号
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// 模块类型名称
        /// </summary>
        public string ModuleTypeName { get; set; }

        /// <summary>
        /// 操作类型(0:新增;1:编辑;2:删除)
        /// </summary>
        public int ActionType { get; set; }

        /// <summary>
        /// 操作类型名称
        /// </summary>
        public string ActionTypeName { get; set; }

        /// <summary>
        /// 内容
        /// </summary>
        public string Content { get; set; }

        /// <summary>
        /// 操作员编号
        /// </summary>
        public string WorkerId { get; set; }

        /// <summary>
        /// 操作员名称
        /// </summary>
        public string WorkerName { get; set; }

        /// <summary>
        /// 添加时间
        /// </summary>
        public string AddTime { get; set; }

        /// <summary>
        /// 最后更新时间
        /// </summary>
        public string LastUpdateTime { get; set; }
    }
}
