using Valnetia.Support;

namespace Valnetia.Pages.PurchaseSale
{
    /// <summary>
    /// 进销存页面用到的界面区域名称
    /// </summary>
    public static class ZoneDefine
    {
        /// <summary>
        /// 主窗体的对话框宿主
        /// </summary>
        public const string MainDialogHost = Constant.DialogHostName.MainDialogHost;
    }
}
