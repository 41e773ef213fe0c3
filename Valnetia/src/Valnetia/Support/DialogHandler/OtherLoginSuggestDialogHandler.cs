/*
 * Maps code 8556 to an OtherLoginSuggestDialog and stamps it with the local time at which the
 * dialog is built.
 */
using System;
using SeldaTro.Model.Vo;
using Valnetia.Pages.Common;
using Valnetia.ViewModels.Common;

namespace Valnetia.Support.DialogHandler
{
    /// <summary>
    /// 账号在其他设备登录（代码8556）：弹出异地登录提示
    /// </summary>
    public class OtherLoginSuggestDialogHandler : MainDialogHandler
    {
        public OtherLoginSuggestDialogHandler() : base(8556)
        {
        }

        protected override object CreateDialog(BizRemoteVo bizRemoteVo)
        {
            var dialog = new OtherLoginSuggestDialog();
            ((OtherLoginSuggestViewModel) dialog.DataContext).LoginTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            return dialog;
        }
    }
}
