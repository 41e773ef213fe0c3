/*
 * Maps code 8558 to a new OtherChangePhoneAlertDialog, built each time MainDialogHandler decides
 * to show it. It is reset together with the other login-related handlers.
 */
using SeldaTro.Model.Vo;
using Valnetia.Pages.Common;

namespace Valnetia.Support.DialogHandler
{
    /// <summary>
    /// 登录手机号在其他地方被更换（代码8558）：弹出重新登录或找回账号的对话框
    /// </summary>
    public class OtherChangePhoneAlertDialogHandler : MainDialogHandler
    {
        public OtherChangePhoneAlertDialogHandler() : base(8558)
        {
        }

        protected override object CreateDialog(BizRemoteVo bizRemoteVo)
        {
            return new OtherChangePhoneAlertDialog();
        }
    }
}
