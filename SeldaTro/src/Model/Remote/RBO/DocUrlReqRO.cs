namespace SeldaTro.Model.Remote.RBO
{
    /// <summary>
    /// 获取文书URL请求
    /// </summary>
    public class DocUrlReqRO
    {
        /// <summary>
        /// 文书节点名称
        /// </summary>
        public string DocName { get; set; }
    }
}
