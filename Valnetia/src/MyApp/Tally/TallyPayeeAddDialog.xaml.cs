/*
 * Dialog code for recording one received payment. On load it fetches the account list on a worker
 * thread and fills the view model's Accounts on the UI thread, preselecting the cached default
 * account or else the first one. Save checks the trader name, the optional phone and the amount
 * text, then sends a TallyPayeeVo from a worker thread; the saving flag blocks repeated clicks
 * while this runs. On success it hides MainDialogHost and asks the owning scan page to refresh.
 * Print builds a print object from the same view model fields without saving anything, and
 * PrepareAdd resets the view model before the next entry.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using SeldaTro.Utils;
using Valnetia.SDK.Future;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;
using Valnetia.ViewModels;
using Valnetia.ViewModels.MyApp.Tally;

namespace Valnetia.Pages.MyApp.Tally
{
    /// <summary>
    /// TallyPayeeAddDialog.xaml 的交互逻辑：记一笔收款
    /// </summary>
    public partial class TallyPayeeAddDialog : Border
    {
        /// <summary>
        /// Owning list page. It is used only after a successful save, to reload its data.
        /// </summary>
        private TallyPayeeScanPage tallyPayeeScanPage;
        /// <summary>
        /// Set once Save has passed validation and cleared when the remote call returns. While it
        /// is set, further Save clicks return at once.
        /// </summary>
        private bool saving = false;

        public TallyPayeeAddDialog(TallyPayeeScanPage tallyPayeeScanPage)
        {
            this.InitializeComponent();
            this.tallyPayeeScanPage = tallyPayeeScanPage;
        }

        #region Initialize

        private void TallyPayeeDetailDialog_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Cleared on every load, so an instance shown again after an earlier save starts with
            // Save enabled.
            this.saving = false;
            var vm = this.DataContext as TallyPayeeDetailViewModel;
            // The remote account query runs off the UI thread. Every change to the view model is
            // marshalled back through Dispatcher.Invoke.
            FutureUtils.QueueWorkItem(() =>
            {
                var accountBizVo = GBiz.AccountService.GetSimpleList(1);
                if (!accountBizVo.Flag)
                {
                    this.Dispatcher.Invoke(() =>
                    {
                        return UIHelper.HandleRemoteResult(accountBizVo);
                    });
                    // On failure the error is shown, Accounts keeps its previous contents and no
                    // default account is chosen.
                    return;
                }
                var accounts = accountBizVo.Data;
                // Read on the worker thread, so the UI callback only has to compare ids.
                var usedAccountId = GBiz.DataConfigService.GetTallyPayeeAccountId(); //缓存中默认账户Id
                this.Dispatcher.Invoke(() =>
                {
                    vm.Accounts.Clear();
                    foreach (var accountVo in accounts)
                    {
                        var account = new AccountViewModel();
                        account.Id = accountVo.Id;
                        account.Name = accountVo.Name;
                        vm.Accounts.Add(account);
                    }
                    //默认账户
                    var vmAccount = vm.Accounts.FirstOrDefault(x => x.Id == usedAccountId) ?? vm.Accounts.FirstOrDefault();
                    // Falls back to the first account when the cached id is not in the list. With
                    // an empty list nothing is selected and AccountId keeps its old value.
                    if (vmAccount != null)
                    {
                        vm.AccountId = vmAccount.Id;
                    }
                });
            });
            // Focus is set right away, without waiting for the accounts to arrive.
            this.TxtName.Focus();
        }

        #endregion

        #region Handlers

        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            // Only hides the dialog. The view model keeps what was typed until PrepareAdd resets
            // it.
            DialogHost.Hide("MainDialogHost");
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogHost.Hide("MainDialogHost");
        }

        private void BtnPrint_Click(object sender, RoutedEventArgs e)
        {
            var vm = this.DataContext as TallyPayeeDetailViewModel;
            var money = Decimal.Zero;
            // Only the amount is checked before printing; the name and phone may be empty.
            if (!Decimal.TryParse(vm.Money, out money))
            {
                Growl.Error("收款金额不是正确的数字");
                return;
            }
            var tallyPayeePrintVo = new TallyPayeePrintVo();
            tallyPayeePrintVo.TraderName = vm.TraderName;
            tallyPayeePrintVo.TraderPhone = vm.TraderPhone;
            tallyPayeePrintVo.Remark = vm.Remark;
            tallyPayeePrintVo.AccountId = vm.AccountId;
            // Looks up the display name among the loaded accounts. It is null when AccountId
            // matches none of them, for example after the account load failed.
            tallyPayeePrintVo.AccountName = vm.Accounts.FirstOrDefault(x => x.Id == vm.AccountId)?.Name;
            tallyPayeePrintVo.Money = money;
            // The time is passed as a value here, while Save sends it as yyyy-MM-dd text.
            tallyPayeePrintVo.TraderTime = vm.TraderTime;
            FutureUtils.QueueWorkItem(() =>
            {
                var bizVo = GBiz.TallyPayeeService.Print(tallyPayeePrintVo);
                // Only failures are reported; a successful print shows nothing.
                if (!bizVo.Flag)
                {
                    this.Dispatcher.Invoke(() =>
                    {
                        return UIHelper.HandleRemoteResult(bizVo);
                    });
                }
            });
        }

        private void BtnSave_Click(object sender, RoutedEventArgs e)
        {
            if (saving)
            {
                return;
            }
            var vm = this.DataContext as TallyPayeeDetailViewModel;
            if (String.IsNullOrWhiteSpace(vm.TraderName))
            {
                Growl.Error("客户名称不能为空");
                return;
            }
            // The phone is optional and is checked only when it holds non-blank text.
            if (!String.IsNullOrWhiteSpace(vm.TraderPhone) && !CheckUtils.CheckPhone(vm.TraderPhone))
            {
                Growl.Error("联系电话格式不正确");
                return;
            }
            var money = Decimal.Zero;
            // Parsed with the current culture. For example "12.50" gives 12.50, while "abc" or an
            // empty box stops the save with an error.
            if (!Decimal.TryParse(vm.Money, out money))
            {
                Growl.Error("收款金额不是正确的数字");
                return;
            }
            // Set only after every check passes, so a rejected attempt never blocks the next
            // click.
            saving = true;
            var tallyPayeeVo = new TallyPayeeVo();
            tallyPayeeVo.TraderName = vm.TraderName;
            tallyPayeeVo.TraderPhone = vm.TraderPhone;
            tallyPayeeVo.Remark = vm.Remark;
            tallyPayeeVo.AccountId = vm.AccountId;
            tallyPayeeVo.Money = money;
            // Only the date part is sent; any time of day is dropped.
            tallyPayeeVo.TraderTime = vm.TraderTime.ToString("yyyy-MM-dd");

            BusyIndicator.Show();
            FutureUtils.QueueWorkItem(() =>
            {
                var bizVo = GBiz.TallyPayeeService.Add(tallyPayeeVo);
                // The busy mask is removed before the result is checked, so it goes away on both
                // success and failure.
                this.Dispatcher.Invoke(() =>
                {
                    BusyIndicator.Hide();
                });
                // Cleared from the worker thread once the call returns, which enables Save again
                // whatever the result was.
                saving = false;
                if (!bizVo.Flag)
                {
                    this.Dispatcher.Invoke(() =>
                    {
                        return UIHelper.HandleRemoteResult(bizVo);
                    });
                    return;
                }
                // On success the dialog closes first, then a toast is shown and the owning page
                // reloads its list.
                this.Dispatcher.Invoke(() =>
                {
                    DialogHost.Hide("MainDialogHost");
                    Growl.Success("新增成功");
                    this.tallyPayeeScanPage.RefreshData();
                });
            });
        }

        /// <summary>
        /// 清空为一笔新收款
        /// </summary>
        public void PrepareAdd()
        {
            // Expects the DataContext to be a TallyPayeeDetailViewModel that is set before this
            // call.
            var vm = this.DataContext as TallyPayeeDetailViewModel;
            vm.Reset();
        }

        #endregion
    }
}
