/*
 * Maps code 8557 to a new OtherChangePasswordAlertDialog, built each time MainDialogHandler
 * decides to show it. It is reset together with the other login-related handlers.
 */
using SeldaTro.Model.Vo;
using Valnetia.Pages.Common;

namespace Valnetia.Support.DialogHandler
{
    /// <summary>
    /// 登录密码在其他地方被修改（代码8557）：弹出重新登录或找回密码的对话框
    /// </summary>
    public class OtherChangePasswordAlertDialogHandler : MainDialogHandler
    {
        public OtherChangePasswordAlertDialogHandler() : base(8557)
        {
        }

        protected override object CreateDialog(BizRemoteVo bizRemoteVo)
        {
            return new OtherChangePasswordAlertDialog();
        }
    }
}
