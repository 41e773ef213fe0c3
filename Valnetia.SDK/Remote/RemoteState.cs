namespace Valnetia.SDK.Remote
{
    /// <summary>
    /// 远程调用状态
    /// </summary>
    public static class RemoteState
    {
        /// <summary>
        /// 成功（HTTP 200）
        /// </summary>
        public const int Successed = HttpStatus.HTTP_OK;
    }
}
