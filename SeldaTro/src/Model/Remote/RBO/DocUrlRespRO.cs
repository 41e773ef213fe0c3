namespace SeldaTro.Model.Remote.RBO
{
    /// <summary>
    /// 获取文书URL返回
    /// </summary>
    public class DocUrlRespRO
    {
        /// <summary>
        /// 文书节点名称
        /// </summary>
        public string DocName { get; set; }

        /// <summary>
        /// 文书URL
        /// </summary>
        public string DocUrl { get; set; }
    }
}
