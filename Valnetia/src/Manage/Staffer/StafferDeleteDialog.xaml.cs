/*
 * Asks for confirmation and removes the staff member held by a StafferViewModel data context. The
 * remove call runs on a thread-pool task, and its continuation is scheduled on the UI
 * synchronization context captured at click time. Closing the dialog, showing the result and
 * refreshing StafferMainPage therefore all run on the UI thread. The dialog is closed before the
 * result is looked at.
 */
#pragma warning disable 1591

using System.Threading.Tasks;
using System.Windows;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;
using Valnetia.ViewModels;
using Valnetia.ViewModels.Manage.Staffer;

namespace Valnetia.Pages.Manage.Staffer
{
    /// <summary>
    ///     StafferDeleteDialog.xaml 的交互逻辑
    /// </summary>
    public partial class StafferDeleteDialog
    {
        private StafferMainPage stafferMainPage;

        public StafferDeleteDialog(StafferMainPage stafferMainPage)
        {
            InitializeComponent();

            this.stafferMainPage = stafferMainPage;
        }

        private void BtnDelete_Click(object sender, RoutedEventArgs e)
        {
            var viewModel = DataContext as StafferViewModel;

            // FromCurrentSynchronizationContext is evaluated here on the UI thread, which lets the
            // continuation touch the dialog and the page.
            Task.Run(() => GBiz.PurchaserStaffService.RemoveStaffer(viewModel.Id))
                .ContinueWith((task) =>
                {
                    DialogHost.Hide("MainDialogHost");

                    if (task.IsCompleted)
                    {
                        BizVo result = task.Result;
                        // A failed removal shows the service result and skips the refresh; a
                        // successful one shows a toast and reloads the list page.
                        if (!result.Flag)
                        {
                            UIHelper.HandleRemoteResult(result);
                            return;
                        }

                        Growl.Success("删除成功");

                        stafferMainPage.RefreshData();
                    }
                },
                    TaskScheduler.FromCurrentSynchronizationContext());
        }

        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            DialogHost.Hide("MainDialogHost");
        }
    }
}
