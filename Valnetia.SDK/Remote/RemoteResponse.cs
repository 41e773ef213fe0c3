namespace Valnetia.SDK.Remote
{
    /// <summary>
    /// 远程调用的应答：HTTP 状态码与按声明类型解析的正文
    /// </summary>
    public class RemoteResponse<T>
    {
        /// <summary>
        /// HTTP 状态码
        /// </summary>
        public HttpStatus StatusCode { get; set; }

        /// <summary>
        /// HTTP 状态说明
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// 正文
        /// </summary>
        public T Body { get; set; }
    }
}
