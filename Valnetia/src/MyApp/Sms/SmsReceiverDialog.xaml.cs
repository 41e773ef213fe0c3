/*
 * Lets the user pick SMS receivers from the phone book for a group-send dialog, whose view model
 * holds the chosen receivers. RefreshData reloads the contacts for the current keyword and ticks
 * those already chosen; Confirm replaces the chosen list with the ticked contacts. Loading the
 * dialog and searching both run RefreshData.
 */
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
    /// 设置收件人：从通讯录选择短信接收人
    /// </summary>
    public partial class SmsReceiverDialog : Border {
        private readonly SmsGroupSendDialog smsGroupSendDialog;

        /// <summary>
        /// The send dialog is kept for its DataContext, whose SmsGroupReceivers list this dialog
        /// reads and rewrites.
        /// </summary>
        public SmsReceiverDialog(SmsGroupSendDialog smsGroupSendDialog) {
            this.InitializeComponent();
            this.smsGroupSendDialog = smsGroupSendDialog;
        }

        private void SmsReceiverDialog_OnLoaded(object sender, RoutedEventArgs e) {
            this.RefreshData();
        }

        private void BtnSearch_Click(object sender, RoutedEventArgs e) {
            this.RefreshData();
        }

        /// <summary>
        /// 读取通讯录，已选的接收人打勾
        /// </summary>
        public void RefreshData() {
            var smsReceiverViewModel = this.DataContext as SmsReceiverViewModel;
            var chosen = (this.smsGroupSendDialog.DataContext as SmsGroupSendViewModel).SmsGroupReceivers;
            // The keyword and the chosen list are read before queuing, and the work item uses
            // these captured values.
            var keyword = smsReceiverViewModel.Keyword;

            BusyIndicator.Show();
            FutureUtils.QueueWorkItem(() => {
                var bizVo = GBiz.PhoneBookService.GetSimpleList(keyword);
                this.Dispatcher.Invoke(() => {
                    // The busy indicator is cleared first, whatever the result.
                    BusyIndicator.Hide();
                });

                if (!bizVo.Flag) {
                    this.Dispatcher.Invoke(() => {
                        return UIHelper.HandleRemoteResult(bizVo);
                    });
                    return;
                }

                this.Dispatcher.Invoke(() => {
                    // Rows are rebuilt on each search, so ticks made before searching again are
                    // lost unless they were already confirmed.
                    smsReceiverViewModel.Receivers.Clear();
                    foreach (var phoneBookVo in bizVo.Data) {
                        var smsGroupReceiverViewModel = new SmsGroupReceiverViewModel();
                        // A missing contact Id becomes 0.
                        smsGroupReceiverViewModel.Id = phoneBookVo.Id.GetValueOrDefault();
                        smsGroupReceiverViewModel.ReceiverName = phoneBookVo.ContactName;
                        smsGroupReceiverViewModel.Phone = phoneBookVo.ContactPhone;
                        smsGroupReceiverViewModel.FromType = 1;
                        // Contacts are matched to chosen receivers by phone number, not by Id.
                        smsGroupReceiverViewModel.IsChecked = chosen.Any(x => x.Phone == phoneBookVo.ContactPhone);
                        smsReceiverViewModel.Receivers.Add(smsGroupReceiverViewModel);
                    }
                });
            });
        }

        /// <summary>
        /// 打勾的联系人作为接收人
        /// </summary>
        private void BtnConfirm_Click(object sender, RoutedEventArgs e) {
            var smsReceiverViewModel = this.DataContext as SmsReceiverViewModel;
            var chosen = (this.smsGroupSendDialog.DataContext as SmsGroupSendViewModel).SmsGroupReceivers;
            // Replaces rather than merges: a choice not among the listed ticked rows, such as one
            // hidden by the keyword, is dropped, and the added items are this dialog's own row
            // objects.
            chosen.Clear();
            foreach (var smsGroupReceiverViewModel in smsReceiverViewModel.Receivers.Where(x => x.IsChecked)) {
                chosen.Add(smsGroupReceiverViewModel);
            }
            DialogHost.Hide("MainDialogHost");
        }

        private void BtnClose_OnClick(object sender, RoutedEventArgs e) {
            DialogHost.Hide("MainDialogHost");
        }
    }
}
