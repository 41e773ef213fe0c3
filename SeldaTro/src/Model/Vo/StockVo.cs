namespace SeldaTro.Model.Vo
{
    /// <summary>
    /// Warehouse record. Volume is a decimal here, while other volume fields in this model are
    /// double. Enabled, Deleted and SyncStatus are int flags, not bool.
    /// </summary>
    public class StockVo
    {
        /// <summary>
        /// String Id, matched by SyncId and RefreshId as separate strings.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// 仓库名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 仓库客户数量
        /// </summary>
        public int CustomerCount { get; set; }

        /// <summary>
        /// 体积
        /// </summary>
        public decimal Volume { get; set; }

        /// <summary>
        /// 是否启用
        /// </summary>
        public int Enabled { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Description { get; set; }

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
        /// 同步id
        /// </summary>
        public string SyncId { get; set; }


        /// <summary>
        /// 同步状态（0:未同步 ,1已同步）
        /// </summary>
        public int SyncStatus { get; set; }

        /// <summary>
        /// 刷新id
        /// </summary>
        public string RefreshId { get; set; }
    }
}
