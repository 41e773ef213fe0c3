/*
 * Collects the text and receivers for a new SMS group send and submits them. BtnSend_Click checks
 * that the content is not blank and that at least one receiver exists, copies the receiver view
 * models into SmsGroupReceiverVo objects, and calls the service on a work item, coming back to the
 * UI thread through the Dispatcher. The receiver dialog is created once with this dialog passed in
 * and is reused; on success the send dialog closes and the receiver dialog is asked to refresh.
 * The text handler keeps FontCount equal to the content length.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using Valnetia.SDK.Future;
using Valnetia.Skin.Helper;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;
using Valnetia.ViewModels.MyApp.Sms;

namespace Valnetia.Pages.MyApp.Sms {
    /// <summary>
    /// SmsGroupSendDialog.xaml 的交互逻辑
    /// </summary>
    public partial class SmsGroupSendDialog : Border {
        /// <summary>
        /// Created on first use in BtnReceiver_Click, with this dialog passed to its constructor,
        /// and kept for later openings.
        /// </summary>
        private SmsReceiverDialog smsReceiverDialog;

        public SmsGroupSendDialog() {
            this.InitializeComponent();
        }

        private void SmsGroupSendDialog_OnLoaded(object sender, RoutedEventArgs e) {
        }

        private void BtnClose_OnClick(object sender, RoutedEventArgs e) {
            DialogHost.Hide("MainDialogHost");
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e) {
            DialogHost.Hide("MainDialogHost");
        }

        private void BtnSend_Click(object sender, RoutedEventArgs e) {
            var smsGroupSendViewModel = this.DataContext as SmsGroupSendViewModel;
            var content = smsGroupSendViewModel.SmsContent;
            // Empty or whitespace-only content such as "   " stops here with an error, before any
            // receiver is read.
            if (string.IsNullOrWhiteSpace(content)) {
                Growl.Error("内容不能为空");
                return;
            }

            // ToList copies the receivers on the UI thread, so the loop and the background call
            // work on a snapshot.
            var list = smsGroupSendViewModel.SmsGroupReceivers.ToList();
            var smsGroupReceiverVoList = new List<SmsGroupReceiverVo>();
            foreach (var smsGroupReceiverViewModel in list) {
                var smsGroupReceiverVo = new SmsGroupReceiverVo();
                smsGroupReceiverVo.Id = smsGroupReceiverViewModel.Id;
                smsGroupReceiverVo.ReceiverName = smsGroupReceiverViewModel.ReceiverName;
                smsGroupReceiverVo.Phone = smsGroupReceiverViewModel.Phone;
                smsGroupReceiverVo.FromType = smsGroupReceiverViewModel.FromType;
                smsGroupReceiverVoList.Add(smsGroupReceiverVo);
            }

            // An empty receiver collection yields a count of 0 and stops here with an error, so
            // the service is never called without receivers.
            if (smsGroupReceiverVoList.Count == 0) {
                Growl.Error("接收人至少要有一个");
                return;
            }

            // 显示进度指示器
            BusyIndicator.Show();

            // Only the captured content and receiver list are read on the worker thread.
            FutureUtils.QueueWorkItem(() => {
                // 执行远程服务
                var bizVo = GBiz.SmsGroupService.SendSms(content, smsGroupReceiverVoList);

                // 隐藏进度指示器
                this.Dispatcher.Invoke(() => {
                    BusyIndicator.Hide();
                });

                if (!bizVo.Flag) {
                    // 处理自定义错误结果
                    this.Dispatcher.Invoke(() => {
                        return UIHelper.HandleRemoteResult(bizVo);
                    });
                    return;
                }

                // 显示成功
                this.Dispatcher.Invoke(() => {
                    // The dialog is closed first, then the success message is shown and the
                    // receiver dialog refreshed.
                    DialogHost.Hide("MainDialogHost");
                    Growl.Success("发送成功");

                    this.smsReceiverDialog.RefreshData();
                });
            });
        }

        /// <summary>
        /// 收件人设置
        /// </summary>
        private void BtnReceiver_Click(object sender, RoutedEventArgs e) {
            if (this.smsReceiverDialog == null) {
                this.smsReceiverDialog = new SmsReceiverDialog(this);
            }

            DialogHost.Show(this.smsReceiverDialog);
        }

        /// <summary>
        /// 内容变化
        /// </summary>
        private void TxtContent_OnTextChanged(object sender, TextChangedEventArgs e) {
            // FontCount counts UTF-16 characters, e.g. "你好" gives 2; a null Text gives 0.
            var txbContent = sender as TextBox;
            var smsGroupSendViewModel = this.DataContext as SmsGroupSendViewModel;
            if (txbContent.Text == null) {
                smsGroupSendViewModel.FontCount = 0;
            }
            else {
                smsGroupSendViewModel.FontCount = txbContent.Text.Length;
            }
        }
    }
}
