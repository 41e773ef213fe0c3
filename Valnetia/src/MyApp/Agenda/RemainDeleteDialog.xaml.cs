/*
 * Deletes a reminder from a confirmation dialog. The click handler reads the Id from the
 * RemainViewModel data context, shows a busy indicator and calls RemindService.Remove on a queued
 * work item. Each UI step is sent back through Dispatcher.Invoke. On failure the remote result
 * handler runs. On success a toast is shown, the MainDialogHost dialog closes and the caller
 * stored in Own is refreshed.
 */
using System.Windows;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using Valnetia.SDK.Future;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;
using Valnetia.ViewModels.MyApp.Remind;

namespace Valnetia.Pages.MyApp.Agenda
{
    public partial class RemainDeleteDialog
    {
        public RemainDeleteDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Set by the opener. Only RemindMainListPage, RemindMainCalendarPage and RemindInfoDialog
        /// are acted on; any other value, including null, means nothing is refreshed.
        /// </summary>
        public object Own { get; set; }


        private void BtnDelete_OnClick(object sender, RoutedEventArgs e)
        {
            RemainViewModel viewModel = this.DataContext as RemainViewModel;
            // The Id is read here on the UI thread, and the worker lambda only uses this captured
            // string.
            string remindId = viewModel.Id;
            BusyIndicator.Show(null, null);
            FutureUtils.QueueWorkItem(() =>
            {
                BizVo bizVo = GBiz.RemindService.Remove(remindId);
                // Hidden before the Flag check, so the indicator clears on both success and
                // failure.
                this.Dispatcher.Invoke(() =>
                {
                    BusyIndicator.Hide(null);
                });
                if (!bizVo.Flag)
                {
                    this.Dispatcher.Invoke(() =>
                    {
                        return UIHelper.HandleRemoteResult(bizVo);
                    });
                    // On failure the dialog stays open and no owner is refreshed.
                    return;
                }
                this.Dispatcher.Invoke(() =>
                {
                    Growl.Success("删除成功");
                    DialogHost.Hide("MainDialogHost");

                    if (Own is RemindMainListPage page)
                    {
                        page.RefreshData();
                    }
                    else if (Own is RemindMainCalendarPage)
                    {
                        RemindMainCalendarPage remindMainCalendarPage = Own as RemindMainCalendarPage;
                        remindMainCalendarPage.RefreshData();
                    }
                    else if (Own is RemindInfoDialog)
                    {
                        // An info dialog is closed and its main view refreshed, rather than
                        // refreshed in place.
                        RemindInfoDialog remindInfoDialog = Own as RemindInfoDialog;
                        remindInfoDialog.CloseAndMainRefresh();
                    }
                });
            });
        }


        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            DialogHost.Hide("MainDialogHost");
        }
    }
}
