/*
 * Shows a dialog that can be closed or can open a help page. The More button fetches document URLs
 * for the key "help" on a queued work item, then goes back to the UI thread through
 * Dispatcher.Invoke for three things: hiding the busy indicator, reporting a failed result, and
 * opening the first URL. The busy indicator is shown before the item is queued and hidden once the
 * call returns, whatever its outcome.
 */
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using Valnetia.SDK.Future;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace Valnetia.Pages.Setting
{
    /// <summary>
    /// SettingDefaultDataDescDialog.xaml 的交互逻辑
    /// </summary>
    public partial class SettingDefaultDataDescDialog : Border
    {
        public SettingDefaultDataDescDialog()
        {
            InitializeComponent();
        }

        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            // Hides the host by name rather than by this instance, so the dialog must be shown in
            // the host registered as "MainDialogHost".
            DialogHost.Hide("MainDialogHost");
        }

        private void BtnMore_OnClick(object sender, RoutedEventArgs e)
        {
            BusyIndicator.Show();
            FutureUtils.QueueWorkItem(new Valnetia.SDK.Future.Action(() =>
            {
                // This runs off the UI thread, so every use of controls below goes through
                // Dispatcher.Invoke.
                BizVo<System.Collections.Generic.List<SeldaTro.Model.Vo.DocUrlVO>> resultVo = GBiz.CommonService.GetDocUrlList("help");

                Dispatcher.Invoke(new System.Action(() =>
                {
                    BusyIndicator.Hide();
                }));

                if (resultVo.Flag == false)
                {
                    Dispatcher.Invoke(new System.Action(() =>
                    {
                        UIHelper.HandleRemoteResult(resultVo);
                    }));
                    return;
                }

                System.Collections.Generic.List<SeldaTro.Model.Vo.DocUrlVO> docUrlVoList = resultVo.Data;
                if (docUrlVoList != null && docUrlVoList.Count > 0)
                {
                    // Only the first entry is used; a null or empty list ends the click with no
                    // message.
                    string goUrl = docUrlVoList[0].DocUrl;

                    Dispatcher.Invoke(new System.Action(() =>
                    {
                        try
                        {
                            System.Diagnostics.Process.Start(goUrl);
                        }
                        catch (Win32Exception w)
                        {
                            // A Win32Exception produces a message only when its ErrorCode equals
                            // this value; with any other code it is caught and nothing is shown.
                            if (w.ErrorCode == -2147467259)
                            {
                                Growl.Error("打开浏览器失败，原因：" + w.Message);
                            }
                        }
                        catch (Exception exp)
                        {
                            Growl.Error("打开浏览器失败，原因：" + exp.Message);
                        }
                    }));
                }
            }));
        }
    }
}
