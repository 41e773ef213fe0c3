/*
 * Backs a dialog that moves an amount between two accounts chosen from a list.
 * PrepareTransferAccount fills that list from the account service on a queued work item. Save
 * checks the amount and runs the transfer on a task. On success, back on the UI context, it closes
 * the MainDialogHost dialog and refreshes the owning AccountMainPage. Amount and description are
 * reset on each load, while the chosen account ids are read from the view model as they stand.
 */
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using Valnetia.SDK.Future;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;
using Valnetia.ViewModels;
using Valnetia.ViewModels.Manage.Account;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Valnetia.Pages.Manage.Account
{
    /// <summary>
    /// AccountTransferPriceDialog.xaml 的交互逻辑
    /// </summary>
    public partial class AccountTransferPriceDialog : Border
    {
        /// <summary>
        /// Page refreshed after a successful transfer.
        /// </summary>
        private readonly AccountMainPage accountMainPage;

        public AccountTransferPriceDialog(AccountMainPage accountMainPage)
        {
            InitializeComponent();
            this.accountMainPage = accountMainPage;
        }

        private void AccountChangePriceDialog_OnLoaded(object sender, RoutedEventArgs e)
        {
            AccountTransferPriceViewModel accountTransferPriceViewModel = DataContext as AccountTransferPriceViewModel;
            accountTransferPriceViewModel.Price = null;
            accountTransferPriceViewModel.Description = null;
        }

        private void BtnSave_Click(object sender, RoutedEventArgs e)
        {
            AccountTransferPriceViewModel accountTransferPriceViewModel = DataContext as AccountTransferPriceViewModel;
            string fromAccountId = accountTransferPriceViewModel.FromAccountId;
            string toAccountId = accountTransferPriceViewModel.ToAccountId;
            string description = accountTransferPriceViewModel.Description;
            // A null amount becomes 0 and is rejected along with negative ones; for example, 0 or
            // -5 shows an error and nothing is sent.
            decimal price = accountTransferPriceViewModel.Price.GetValueOrDefault(0);
            if (price <= 0)
            {
                Growl.Error("期初金额必须大于0");
                return;
            }
            // The continuation runs on the synchronization context captured during the click, so
            // it can touch the dialog host and the page directly.
            Task.Run(() => GBiz.AccountService.TransferAccountPrice(fromAccountId, toAccountId, description, price)).ContinueWith(task =>
            {
                if (task.IsCompleted)
                {
                    BizVo result = task.Result;
                    if (!result.Flag)
                    {
                        // On a failed result the dialog stays open and the shared handler reports
                        // the problem.
                        UIHelper.HandleRemoteResult(result);
                        return;
                    }
                    DialogHost.Hide("MainDialogHost");
                    Growl.Success("账户互转成功");
                    accountMainPage.RefreshData();
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        public void PrepareTransferAccount()
        {
            AccountTransferPriceViewModel accountTransferPriceViewModel = DataContext as AccountTransferPriceViewModel;
            FutureUtils.QueueWorkItem(() =>
            {
                var response = GBiz.AccountService.GetSimpleList(1);
                // On failure the current list is left as it was.
                if (!response.Flag)
                {
                    return;
                }
                var accountVoList = response.Data;
                this.Dispatcher.Invoke(() =>
                {
                    // The list is cleared before refilling, so a null or empty result leaves it
                    // empty; each entry copies only Id and Name.
                    accountTransferPriceViewModel.AccountCollection.Clear();
                    if (accountVoList != null && accountVoList.Count > 0)
                    {
                        foreach (var accountVo in accountVoList)
                        {
                            var accountViewModel = new AccountViewModel();
                            accountViewModel.Id = accountVo.Id;
                            accountViewModel.Name = accountVo.Name;
                            accountTransferPriceViewModel.AccountCollection.Add(accountViewModel);
                        }
                    }
                });
            }, WorkItemPriority.Highest);
        }

        /// <summary>
        /// Close and Cancel both hide the dialog without saving anything.
        /// </summary>
        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            DialogHost.Hide("MainDialogHost");
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogHost.Hide("MainDialogHost");
        }
    }
}
