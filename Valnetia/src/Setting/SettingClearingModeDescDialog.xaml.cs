/*
 * A dialog that describes the clearing mode and offers a close button and a "more" button that
 * opens a help document. The more action shows a busy indicator and fetches the "help" document
 * URL list in a background work item. It then hides the indicator and either reports the failed
 * result or starts the first URL. Each UI step is sent through the Dispatcher.
 */
using SeldaTro.Support;
using Valnetia.SDK.Future;
using Valnetia.Skin.Windows.Controls;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace Valnetia.Pages.Setting {
    /// <summary>
    /// SettingClearingModeDescDialog.xaml 的交互逻辑
    /// </summary>
    public partial class SettingClearingModeDescDialog : Border {
        public SettingClearingModeDescDialog() {
            InitializeComponent();
        }

        private void BtnClose_OnClick(object sender, RoutedEventArgs e) {
            DialogHost.Hide("MainDialogHost");
        }

        private void BtnMore_OnClick(object sender, RoutedEventArgs e) {
            BusyIndicator.Show(null, null);
            FutureUtils.QueueWorkItem(() => {
                var result = GBiz.CommonService.GetDocUrlList("help");
                // The indicator is hidden before Flag is checked, so it is removed on both success
                // and failure.
                this.Dispatcher.Invoke(() => BusyIndicator.Hide(null));
                if (!result.Flag) {
                    this.Dispatcher.Invoke(() => Valnetia.Support.UIHelper.HandleRemoteResult(result));
                }
                else {
                    var list = result.Data;
                    // A null or empty list ends the action with no message shown.
                    if (list != null && list.Count > 0) {
                        string goUrl = list[0].DocUrl;
                        this.Dispatcher.Invoke(() => {
                            try {
                                System.Diagnostics.Process.Start(goUrl);
                            }
                            catch (System.ComponentModel.Win32Exception win32Exp) {
                                // Only a Win32Exception with this specific ErrorCode shows a
                                // notification. Other Win32 error codes end here without a
                                // message.
                                if (win32Exp.ErrorCode == -2147467259) {
                                    Growl.Error($"打开浏览器失败，原因：{win32Exp.Message}");
                                }
                            }
                            catch (Exception exp) {
                                Growl.Error($"打开浏览器失败，原因：{exp.Message}");
                            }
                        });
                    }
                }
            }, WorkItemPriority.High);
        }
    }
}
