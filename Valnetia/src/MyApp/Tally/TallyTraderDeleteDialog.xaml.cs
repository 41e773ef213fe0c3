/*
 * Confirmation dialog that deletes a tally trader. The delete handler reads the Id from the bound
 * view model, shows a busy indicator and calls the remote remove service on a background work
 * item. Each UI update is marshalled back through the Dispatcher. A failed result goes to the
 * shared remote-result handler; a successful one shows a message, hides the main dialog host and
 * refreshes the owning scan page.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Valnetia.ViewModels.MyApp.Tally;
using Valnetia.Skin.Windows.Controls;
using Valnetia.SDK.Future;
using SeldaTro.Support;
using Valnetia.Support;

namespace Valnetia.Pages.MyApp.Tally
{
    public partial class TallyTraderDeleteDialog : Border
    {
        /// <summary>
        /// Kept so that a successful delete can ask the page that opened this dialog to reload its
        /// data.
        /// </summary>
        private TallyTraderScanPage tallyTraderScanPage;

        public TallyTraderDeleteDialog(TallyTraderScanPage tallyTraderScanPage)
        {
            this.InitializeComponent();
            this.tallyTraderScanPage = tallyTraderScanPage;
        }

        private void BtnDelete_OnClick(object sender, RoutedEventArgs e)
        {
            // DataContext must be a TallyTraderViewModel, or the next line throws a
            // NullReferenceException before any work is queued.
            var tallyTraderDeleteDialog = this.DataContext as TallyTraderViewModel;
            var tallyTraderId = tallyTraderDeleteDialog.Id;
            BusyIndicator.Show(null, null);
            FutureUtils.QueueWorkItem(() =>
            {
                var remoteVo = GBiz.TallyTraderService.Remove(Convert.ToString(tallyTraderId));
                // Hidden before branching, so the indicator clears on both failure and success.
                this.Dispatcher.Invoke(() =>
                {
                    BusyIndicator.Hide(null);
                });
                if (!(remoteVo.Flag))
                {
                    this.Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(remoteVo));
                    // On failure the dialog stays open, so the user can retry or close it.
                    return;
                }
                this.Dispatcher.Invoke(() =>
                {
                    Growl.Success("删除成功");
                    DialogHost.Hide("MainDialogHost");
                    this.tallyTraderScanPage.RefreshData();
                });
            });
        }

        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            DialogHost.Hide("MainDialogHost");
        }
    }
}
