/*
 * Shows one reminder's details in the "MainDialogHost" dialog host and passes close, delete, edit
 * and mark-done actions back to the page that opened it. The owner given to the constructor is
 * tried first as a RemindMainListPage and then as a RemindMainCalendarPage; any other owner leaves
 * every page untouched. Marking done calls the service on a queued work item, and each UI update
 * goes back through the Dispatcher.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using SeldaTro.Support;
using Valnetia.SDK.Future;
using Valnetia.Skin.Windows.Controls;
using SeldaTro.Service;
using Valnetia.Support;
using Valnetia.ViewModels.MyApp.Remind;

namespace Valnetia.Pages.MyApp.Agenda
{
    /// <summary>
    /// RemindInfoDialog.xaml 的交互逻辑
    /// </summary>
    public partial class RemindInfoDialog
    {
        /// <summary>
        /// Held as object so either page type can own the dialog; each handler casts it again when
        /// it runs.
        /// </summary>
        private object owner;

        public RemindInfoDialog(object owner)
        {
            InitializeComponent();

            this.owner = owner;
        }

        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            Skin.Windows.Controls.DialogHost.Hide("MainDialogHost");
        }

        private void RemindInfoDialog_OnLoaded(object sender, RoutedEventArgs e)
        {
        }

        private void BtnDelete_Click(object sender, RoutedEventArgs e)
        {
            RemindInfoViewModel vm = DataContext as RemindInfoViewModel;

            var remindMainListPage = owner as RemindMainListPage;
            if (remindMainListPage != null)
            {
                // The dialog itself goes to the page with the reminder's view model, and the
                // dialog stays open here.
                remindMainListPage.Del(this, vm.RemainViewModel);
                return;
            }
            (owner as RemindMainCalendarPage)?.Del(this, vm.RemainViewModel);
        }

        public void Close()
        {
            Skin.Windows.Controls.DialogHost.Hide("MainDialogHost");
        }

        /// <summary>
        /// Public so the owner can hide the dialog and then reload its own data in one call.
        /// </summary>
        public void CloseAndMainRefresh()
        {
            Skin.Windows.Controls.DialogHost.Hide("MainDialogHost");

            var remindMainListPage = owner as RemindMainListPage;
            if (remindMainListPage != null)
            {
                remindMainListPage.RefreshData();
                return;
            }
            (owner as RemindMainCalendarPage)?.RefreshData();
        }

        private void BtnEdit_Click(object sender, RoutedEventArgs e)
        {
            RemindInfoViewModel vm = DataContext as RemindInfoViewModel;

            // Hidden before the owner is asked to edit, so editing starts with this dialog already
            // closed.
            DialogHost.Hide("MainDialogHost");

            {
                var remindMainListPage = owner as RemindMainListPage;
                if (remindMainListPage != null)
                {
                    remindMainListPage.Edit(vm.RemainViewModel);
                    return;
                }
            }

            {
                var remindMainCalendarPage = owner as RemindMainCalendarPage;
                if (remindMainCalendarPage != null)
                {
                    remindMainCalendarPage.Edit(vm.RemainViewModel);
                    return;
                }
            }

        }

        private void BtnDone_Click(object sender, RoutedEventArgs e)
        {
            RemindInfoViewModel vm = DataContext as RemindInfoViewModel;
            BusyIndicator.Show();

            // Runs the Done call off the UI thread; the busy indicator shown above stays up until
            // the call returns.
            FutureUtils.QueueWorkItem(new Valnetia.SDK.Future.Action(() =>
            {
                var bizVo = GBiz.RemindService.Done(vm.Id);

                Dispatcher.Invoke(() => BusyIndicator.Hide());

                // On failure the result goes to UIHelper, the dialog stays open and nothing is
                // refreshed.
                if (!bizVo.Flag)
                {
                    Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(bizVo));
                    return;
                }

                Dispatcher.Invoke(() =>
                {
                    Growl.Success("设置成功");

                    // No early return here, so both casts are tried before the dialog is hidden.
                    var remindMainListPage = owner as RemindMainListPage;
                    if (remindMainListPage != null)
                    {
                        remindMainListPage.RefreshData();
                    }
                    (owner as RemindMainCalendarPage)?.RefreshData();

                    DialogHost.Hide("MainDialogHost");
                });
            }), WorkItemPriority.High);
        }
    }
}
