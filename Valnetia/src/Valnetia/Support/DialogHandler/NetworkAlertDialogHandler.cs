/*
 * Maps code 1500 to a newly built NetworkAlertDialog. The show-once flag and the main-window check
 * come from MainDialogHandler.
 */
using SeldaTro.Model.Vo;
using Valnetia.Pages.Common;

namespace Valnetia.Support.DialogHandler
{
    /// <summary>
    /// 网络异常（代码1500）：弹出网络异常对话框
    /// </summary>
    public class NetworkAlertDialogHandler : MainDialogHandler
    {
        public NetworkAlertDialogHandler() : base(1500)
        {
        }

        protected override object CreateDialog(BizRemoteVo bizRemoteVo)
        {
            return new NetworkAlertDialog();
        }
    }
}
