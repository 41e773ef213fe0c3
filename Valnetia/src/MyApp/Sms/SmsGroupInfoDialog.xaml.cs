/*
 * Loads the details of one SMS group send into the dialog's view model each time the dialog is
 * shown. The loaded handler reads the Id that the caller already placed on the
 * SmsGroupInfoViewModel data context, shows a busy indicator, and fetches the detail on a queued
 * work item so the UI thread stays free. Every UI change goes back through the Dispatcher: hiding
 * the indicator, handling a failed result, or copying the fields and receivers into the view
 * model.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using SeldaTro.Support;
using Valnetia.SDK.Future;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;
using Valnetia.ViewModels.MyApp.Sms;

namespace Valnetia.Pages.MyApp.Sms {
    /// <summary>
    /// SmsGroupInfoDialog.xaml 的交互逻辑
    /// </summary>
    public partial class SmsGroupInfoDialog : Border {

        public SmsGroupInfoDialog() {
            this.InitializeComponent();
        }


        /// <summary>
        /// Runs on every load, so reopening the same dialog instance fetches again with whatever Id
        /// the caller set before showing it.
        /// </summary>
        private void SmsGroupInfoDialog_OnLoaded(object sender, RoutedEventArgs e) {
            var smsGroupInfoViewModel = this.DataContext as SmsGroupInfoViewModel;

            // 显示进度指示器
            BusyIndicator.Show();

            // The view model is captured here but written only inside Dispatcher.Invoke, because
            // bound properties must change on the UI thread.
            FutureUtils.QueueWorkItem(() => {
                // 执行远程服务
                var bizVo = GBiz.SmsGroupService.GetDetail(smsGroupInfoViewModel.Id);

                // 隐藏进度指示器
                this.Dispatcher.Invoke(() => {
                    BusyIndicator.Hide();
                });

                // On a failed result the view model is left as it was, so the dialog keeps the
                // values from the previous load.
                if (!bizVo.Flag) {
                    // 处理自定义错误结果
                    this.Dispatcher.Invoke(() => {
                        return UIHelper.HandleRemoteResult(bizVo);
                    });
                    return;
                }

                var data = bizVo.Data;

                // 显示成功
                this.Dispatcher.Invoke(() => {
                    // A null Id from the server becomes 0.
                    smsGroupInfoViewModel.Id = data.Id.GetValueOrDefault();
                    smsGroupInfoViewModel.Content = data.Content;
                    smsGroupInfoViewModel.SendTime = data.SendTime;
                    smsGroupInfoViewModel.WorkerId = data.WorkerId;
                    smsGroupInfoViewModel.WorkerName = data.WorkerName;

                    var smsGroupReceiverVoList = data.SmsGroupReceiverList;
                    // Clearing first keeps receivers of a previously viewed group out of the list.
                    smsGroupInfoViewModel.SmsGroupReceivers.Clear();
                    foreach (var smsGroupReceiverVo in smsGroupReceiverVoList) {
                        var smsGroupReceiverViewModel = new SmsGroupReceiverViewModel();
                        smsGroupReceiverViewModel.Id = smsGroupReceiverVo.Id;
                        smsGroupReceiverViewModel.ReceiverName = smsGroupReceiverVo.ReceiverName;
                        smsGroupReceiverViewModel.Phone = smsGroupReceiverVo.Phone;
                        smsGroupReceiverViewModel.FromType = smsGroupReceiverVo.FromType;

                        smsGroupInfoViewModel.SmsGroupReceivers.Add(smsGroupReceiverViewModel);
                    }

                    // Phones are joined in receiver order with a bare comma, e.g. "111" and "222"
                    // give "111,222"; no receivers give an empty string.
                    var phoneList = smsGroupInfoViewModel.SmsGroupReceivers.Select(x => x.Phone).ToList();
                    smsGroupInfoViewModel.ReceiverPhones = String.Join(",", phoneList);
                });
            });
        }

        private void BtnClose_OnClick(object sender, RoutedEventArgs e) {
            // Only hides the dialog; the view model keeps its data until the next load replaces
            // it.
            DialogHost.Hide("MainDialogHost");
        }
    }
}
