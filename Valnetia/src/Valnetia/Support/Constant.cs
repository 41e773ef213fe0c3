namespace Valnetia.Support
{
    /// <summary>
    /// 程序的常量
    /// </summary>
    public static class Constant
    {
        /// <summary>
        /// 对话框宿主的名称（窗体中 DialogHost 的 x:Name）
        /// </summary>
        public static class DialogHostName
        {
            /// <summary>
            /// 主窗体的对话框宿主
            /// </summary>
            public const string MainDialogHost = "MainDialogHost";
        }
    }
}
