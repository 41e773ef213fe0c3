namespace Valnetia.Pages.Login
{
    /// <summary>
    /// 服务器应答码
    /// </summary>
    public static class RemoteCode
    {
        /// <summary>
        /// 登录已失效（交给 UIHelper.HandleRemoteResult 处理）
        /// </summary>
        public const int InvalidAuthCode = 8555;
    }
}
