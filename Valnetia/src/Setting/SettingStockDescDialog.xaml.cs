/*
 * A dialog whose close button hides the "MainDialogHost" dialog host and whose more button fetches
 * the "help" document URL list off the UI thread and opens its first URL. The busy indicator is
 * shown before the work is queued and hidden once the remote call returns; every UI step inside
 * the work item goes through Dispatcher.Invoke.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using Valnetia.SDK.Future;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;

namespace Valnetia.Pages.Setting
{
    public partial class SettingStockDescDialog : Border
    {
        public SettingStockDescDialog()
        {
            this.InitializeComponent();
        }

        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            // This only closes the dialog if this control is shown in the host registered as
            // "MainDialogHost".
            DialogHost.Hide("MainDialogHost");
        }

        private void BtnMore_OnClick(object sender, RoutedEventArgs e)
        {
            BusyIndicator.Show();
            FutureUtils.QueueWorkItem(() =>
            {
                var bizVo = GBiz.CommonService.GetDocUrlList("help");
                // The indicator is hidden before the result is checked, so it clears on both the
                // failure and success paths.
                this.Dispatcher.Invoke(() =>
                {
                    BusyIndicator.Hide();
                });
                // On a failed result the UI helper reports it and nothing is opened.
                if (!bizVo.Flag)
                {
                    this.Dispatcher.Invoke(() =>
                    {
                        UIHelper.HandleRemoteResult(bizVo);
                    });
                    return;
                }
                List<DocUrlVO> docUrlVoList = bizVo.Data;
                // A null or empty list opens nothing; later entries are ignored.
                if (docUrlVoList != null && docUrlVoList.Count > 0)
                {
                    var goUrl = docUrlVoList[0].DocUrl;
                    this.Dispatcher.Invoke(() =>
                    {
                        try
                        {
                            Process.Start(goUrl);
                        }
                        catch (Win32Exception win32Ex)
                        {
                            // Only a Win32Exception with this code shows an error notice; other
                            // codes end silently.
                            if (win32Ex.ErrorCode == -2147467259)
                            {
                                Growl.Error("打开浏览器失败，原因：" + win32Ex.Message);
                            }
                        }
                        catch (Exception ex)
                        {
                            Growl.Error("打开浏览器失败，原因：" + ex.Message);
                        }
                    });
                }
            });
        }
    }
}
