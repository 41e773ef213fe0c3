namespace SeldaTro.Model.Vo
{
    /// <summary>
    /// 封账记录
    /// </summary>
    public class SealingAccountVo
    {
        public string Id { get; set; }

        /// <summary>
        /// 封账时间
        /// </summary>
        public string SealingTime { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// 操作人Id
        /// </summary>
        public string WorkerId { get; set; }

        /// <summary>
        /// 操作人名称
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
