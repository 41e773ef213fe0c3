/*
 * Base for handlers that each map one result code to a dialog on the main window. Support matches
 * only that code, and only while the main window is the current window. Handle shows the dialog
 * the first time and returns null to end the chain. Later results are passed on unchanged until
 * ResetState clears the flag.
 */
using SeldaTro.Model.Vo;
using Valnetia.Skin.Windows.Controls;

namespace Valnetia.Support.DialogHandler
{
    /// <summary>
    /// 按结果代码在主窗体弹出对话框的Handler：弹出后不再重复弹出，直到 ResetState
    /// </summary>
    public abstract class MainDialogHandler : IDialogHandler
    {
        private readonly int code;
        /// <summary>
        /// Shared by every result this handler instance sees. It stays true until UI resets it.
        /// </summary>
        private bool handled;

        protected MainDialogHandler(int code)
        {
            this.code = code;
        }

        public bool Support(BizRemoteVo bizRemoteVo)
        {
            return bizRemoteVo.Code == code && UI.MainFormActive;
        }

        public void ResetState()
        {
            handled = false;
        }

        public BizRemoteVo Handle(BizRemoteVo bizRemoteVo)
        {
            if (handled)
            {
                // 对话框已弹出过：往后传，由链的最后一个提示错误信息
                return bizRemoteVo;
            }
            handled = true;
            DialogHost.Show(CreateDialog(bizRemoteVo));
            // A null return makes UI.HandleRemoteResult stop the loop, so the error toast is not
            // shown on top of the dialog.
            return null;
        }

        /// <summary>
        /// 要弹出的对话框
        /// </summary>
        protected abstract object CreateDialog(BizRemoteVo bizRemoteVo);
    }
}
