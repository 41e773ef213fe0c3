/*
 * Edits an account's opening amount. PrepareEditAccount fills the account choices from the service
 * and preselects an account from the caller's list, copying that account's OriginPrice. Saving
 * checks that the amount is not negative and sends the change on a background task. It then hides
 * the dialog, shows a success message and refreshes the owning AccountMainPage on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using SeldaTro.Support;
using Valnetia.SDK.Future;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;
using Valnetia.ViewModels;
using Valnetia.ViewModels.Manage.Account;

namespace Valnetia.Pages.Manage.Account{
    /// <summary>
    /// AccountOriginPriceDialog.xaml 的交互逻辑
    /// </summary>
    public partial class AccountOriginPriceDialog : Border
    {

        /// <summary>
        /// Page whose RefreshData runs after a successful save so its list shows the new amount.
        /// </summary>
        private AccountMainPage accountMainPage;
        public AccountOriginPriceDialog(AccountMainPage accountMainPage)
        {
            InitializeComponent();
            this.accountMainPage = accountMainPage;
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogHost.Hide("MainDialogHost");
        }

        /// <summary>
        /// A null OriginPrice is saved as 0, and a negative value is rejected with an error before
        /// any service call. For example, -5 stops here, while an empty field sends 0.
        /// </summary>
        private void BtnSaveAccount_Click(object sender, RoutedEventArgs e)
        {
            AccountOriginPriceViewModel vm = DataContext as AccountOriginPriceViewModel;

            string accountId = vm.AccountId;
            decimal originPrice = vm.OriginPrice.HasValue ? vm.OriginPrice.Value : 0M;
            if (originPrice < 0)
            {
                Growl.Error("期初金额必须大于等于0");
                return;
            }
            Task.Run(() =>
            {
                var bizVo = GBiz.AccountService.EditAccountOriginPrice(accountId, originPrice);
                return bizVo;
            }).ContinueWith(task =>
            {
                if (task.IsCompleted)
                {
                    var bizVo = task.Result;
                    if (!bizVo.Flag)
                    {
                        UIHelper.HandleRemoteResult(bizVo);
                        return;
                    }
                    DialogHost.Hide("MainDialogHost");
                    Growl.Success("修改期初金额成功");
                    accountMainPage.RefreshData();
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        private void AccountOriginPriceDialog_OnLoaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// AccountCollection comes from the service, but the selection and starting amount come
        /// from the caller's accountList. If the service result has Flag false, the view model is
        /// left unchanged.
        /// </summary>
        public void PrepareEditAccount(List<AccountViewModel> accountList, string accountId)
        {
            var vm = DataContext as AccountOriginPriceViewModel;
            FutureUtils.QueueWorkItem(new Valnetia.SDK.Future.Action(() =>
            {
                var bizVo = GBiz.AccountService.GetSimpleList(1);
                if (!bizVo.Flag)
                {
                    return;
                }
                List<SeldaTro.Model.Vo.AccountVo> accountVoList = bizVo.Data;
                Dispatcher.Invoke(() =>
                {
                    vm.AccountCollection.Clear();
                    if (accountVoList != null && accountVoList.Count > 0)
                    {
                        foreach (var accountVo in accountVoList)
                        {
                            AccountViewModel viewModel = new AccountViewModel();
                            viewModel.Id = accountVo.Id;
                            viewModel.Name = accountVo.Name;
                            vm.AccountCollection.Add(viewModel);
                        }
                    }

                    // If accountId is not in accountList, the first account in that list is
                    // chosen. With an empty list, AccountId and OriginPrice keep their previous
                    // values.
                    var first = accountList.FirstOrDefault(a => a.Id == accountId);
                    if (first == null && accountList.Any())
                    {
                        first = accountList.FirstOrDefault();
                    }
                    if (first != null)
                    {
                        vm.AccountId = first.Id;
                        vm.OriginPrice = first.OriginPrice;
                    }
                });
            }));
        }

        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            DialogHost.Hide("MainDialogHost");
        }
    }
}
