/*
 * Keeps the window references used across the app and sends failed remote results through an
 * ordered handler chain. HandleRemoteResult offers the result to each handler whose Support
 * accepts it. A handler returns the result to continue or null to stop, and MistakeDialogHandler
 * at the end accepts anything still left. The handler instances are static, so their shown-once
 * flags last across calls. The Refresh and Reset methods clear those flags so the dialogs can
 * appear again. MainFormActive compares MainForm with CurrentForm to decide whether main-window
 * dialogs may open.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using SeldaTro.Model.Vo;
using Valnetia.Pages.PurchaseSale.Collect;
using Valnetia.Pages.PurchaseSale.Remain;
using Valnetia.Pages.PurchaseSale.Report;
using Valnetia.Pages.PurchaseSale.Sale;
using Valnetia.Pages.PurchaseSale.Statistics;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support.DialogHandler;

namespace Valnetia.Support
{
    /// <summary>
    /// 界面全局：当前窗体、权限检查、远程结果的统一处理
    /// </summary>
    public static class UI
    {
        /// <summary>
        /// 按顺序处理失败结果的Handler链，最后一个显示错误信息
        /// </summary>
        private static readonly List<IDialogHandler> DialogHandlers = new List<IDialogHandler>
        {
            new NetworkAlertDialogHandler(),
            new OtherLoginSuggestDialogHandler(),
            new OtherChangePasswordAlertDialogHandler(),
            new OtherChangePhoneAlertDialogHandler(),
            new MistakeDialogHandler()
        };

        /// <summary>
        /// 当前显示的窗体（登录窗体或主窗体）
        /// </summary>
        public static Window CurrentForm { get; set; }

        /// <summary>
        /// 主窗体
        /// </summary>
        public static MainWindow MainForm { get; set; }

        /// <summary>
        /// 登录窗体
        /// </summary>
        public static LoginWindow LoginForm { get; set; }

        /// <summary>
        /// 主窗体是否是当前窗体（只有这时才弹出主窗体的对话框）
        /// </summary>
        internal static bool MainFormActive
        {
            // This is a reference comparison. While the login window is current,
            // MainDialogHandler.Support rejects every code, so failures fall through to the error
            // toast.
            get { return MainForm != null && CurrentForm == MainForm; }
        }

        /// <summary>
        /// 检查登录用户是否有全部这些权限，没有时提示并返回false
        /// </summary>
        public static bool CheckPerms(params string[] perms)
        {
            if (UIHelper.HasPerms(perms))
            {
                return true;
            }
            Growl.Error("您没有此功能的权限，请联系主账号开通");
            return false;
        }

        /// <summary>
        /// 失败的远程结果交给Handler链处理并返回true；成功时什么也不做，返回false
        /// </summary>
        public static bool HandleRemoteResult(BizRemoteVo bizRemoteVo)
        {
            // A null result returns false, the same as a success.
            if (bizRemoteVo == null || bizRemoteVo.Flag)
            {
                return false;
            }
            var vo = bizRemoteVo;
            foreach (var handler in DialogHandlers)
            {
                // Traced for code 1500: the first time, NetworkAlertDialogHandler shows its dialog
                // and returns null, and the loop ends here. On a repeat, it returns the result, no
                // other dialog handler matches 1500, and MistakeDialogHandler shows the toast.
                if (vo == null)
                {
                    break;
                }
                if (handler.Support(vo))
                {
                    vo = handler.Handle(vo);
                }
            }
            // This returns true for every failed result, whether the chain ended on a dialog or on
            // the toast.
            return true;
        }

        /// <summary>
        /// 重置指定Handler（类型全名）的状态，它的对话框可再次弹出
        /// </summary>
        public static void ResetDialogState(string handlerName)
        {
            // Matches the exact full type name, so an unknown name resets nothing. Each type
            // appears once in the list, so at most one handler is reset per call.
            foreach (var handler in DialogHandlers.Where(x => x.GetType().FullName == handlerName))
            {
                handler.ResetState();
            }
        }

        /// <summary>
        /// 网络异常对话框已处理，可再次弹出
        /// </summary>
        public static void RefreshDisableNetworkHandled()
        {
            ResetDialogState(typeof(NetworkAlertDialogHandler).FullName);
        }

        /// <summary>
        /// 异地登录、异地改密码、异地换手机号的对话框已处理，可再次弹出
        /// </summary>
        public static void RefreshOtherLoginHandled()
        {
            ResetDialogState(typeof(OtherLoginSuggestDialogHandler).FullName);
            ResetDialogState(typeof(OtherChangePasswordAlertDialogHandler).FullName);
            ResetDialogState(typeof(OtherChangePhoneAlertDialogHandler).FullName);
        }

        /// <summary>
        /// 新的登录窗体显示时，全部Handler回到未弹出的状态，各页面回到未初始化的状态
        /// </summary>
        public static void ResetFirstRendered()
        {
            // Resets every handler, including MistakeDialogHandler, whose ResetState does nothing.
            // It then clears the FirstRendered flag of each listed page.
            foreach (var handler in DialogHandlers)
            {
                handler.ResetState();
            }
            CollectOrderMainPage.FirstRendered = false;
            SaleOrderMainPage.FirstRendered = false;
            StatisticsMainPage.FirstRendered = false;
            RemainFormPage.FirstRendered = false;
            RemainDetailPage.FirstRendered = false;
            RemainOrderPage.FirstRendered = false;
            ReportMainPage.FirstRendered = false;
        }
    }
}
