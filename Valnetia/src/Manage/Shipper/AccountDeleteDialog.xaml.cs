/*
 * Deletes the account bound to this dialog. The click handler reads the account id from the
 * DataContext and calls the account service on a thread-pool task. Back on the UI thread it closes
 * the shared dialog host, then either reports the failure or shows success and asks the parent
 * page to reload.
 */
using System.Threading.Tasks;
using SeldaTro.Support;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;
using Valnetia.ViewModels;

namespace Valnetia.Pages.Manage.Shipper
{
    /// <summary>
    /// AccountDeleteDialog.xaml 的交互逻辑
    /// </summary>
    public partial class AccountDeleteDialog
    {
        // 父页面
        private readonly Account.AccountMainPage accountMainPage;

        /// <summary>
        /// The parent page is kept so that a successful delete can make it reload its list.
        /// </summary>
        public AccountDeleteDialog(Account.AccountMainPage accountMainPage)
        {
            InitializeComponent();

            this.accountMainPage = accountMainPage;
        }

        private void BtnDeleteAccount_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            var accountViewModel = DataContext as AccountViewModel;
            // The continuation is scheduled with the synchronization context captured here, which
            // is the UI thread because this runs in a click handler.
            Task.Run(() =>
            {
                var result = GBiz.AccountService.RemoveAccount(accountViewModel.Id);
                return result;
            }).ContinueWith(task =>
            {
                // The dialog is hidden before the result is checked, so it closes on both success
                // and failure.
                DialogHost.Hide("MainDialogHost");
                if (task.IsCompleted)
                {
                    var result = task.Result;
                    if (!result.Flag)
                    {
                        UIHelper.HandleRemoteResult(result);
                        return;
                    }
                    Growl.Success("删除成功");
                    accountMainPage.RefreshData();
                }
            }, System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());   // UI线程
        }

        private void BtnClose_OnClick(object sender, System.Windows.RoutedEventArgs e)
        {
            DialogHost.Hide("MainDialogHost");
        }
    }
}
