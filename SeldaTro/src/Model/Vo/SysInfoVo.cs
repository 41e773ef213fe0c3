namespace SeldaTro.Model.Vo
{
    /// <summary>
    /// InfoType is a raw int with no values listed here. The times are strings.
    /// </summary>
    public class SysInfoVo
    {
        public string Id { get; set; }

        /// <summary>
        /// 信息类型
        /// </summary>
        public int InfoType { get; set; }

        /// <summary>
        /// 内容
        /// </summary>
        public string Content { get; set; }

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
