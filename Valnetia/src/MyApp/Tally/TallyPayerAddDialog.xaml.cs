/*
 * Backs a dialog for entering a new payer record into a TallyPayerDetailViewModel and adding or
 * printing it through GBiz.TallyPayerService. On load it fills the account list from the custom
 * accounts and preselects a default account from data config, falling back to the first account.
 * Service calls run on FutureUtils work items, with view-model and UI updates sent back through
 * Dispatcher.Invoke. PrepareAdd resets the view model before the dialog is shown. After a
 * successful add the dialog closes, the owning scan page refreshes, and the chosen account id is
 * written to data config under "UsedTallyAccount".
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using SeldaTro.Model.Vo;
using SeldaTro.Service;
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
    /// TallyPayerAddDialog.xaml 的交互逻辑
    /// </summary>
    public partial class TallyPayerAddDialog : Border
    {
        /// <summary>
        /// Owning TallyPayerScanPage; its RefreshData is called after a successful add.
        /// </summary>
        private TallyPayerScanPage tallyPayeeScanPage;
        /// <summary>
        /// Set when a save starts. Validation failures, a failed Add call or the next load clear
        /// it. After a successful add it stays set, so further Save clicks before the next load are
        /// ignored.
        /// </summary>
        private bool saving = false;

        public TallyPayerAddDialog(TallyPayerScanPage tallyPayeeScanPage)
        {
            this.InitializeComponent();
            this.tallyPayeeScanPage = tallyPayeeScanPage;
        }
        #region Initialize

        /// <summary>
        /// Focus moves to the name box straight away, without waiting for the account list to
        /// arrive.
        /// </summary>
        private void TallyPayerDetailDialog_OnLoaded(object sender, RoutedEventArgs e)
        {
            this.saving = false;
            var vm = this.DataContext as TallyPayerDetailViewModel;
            FutureUtils.QueueWorkItem(() =>
            {
                var accountBizVo = GBiz.AccountService.GetSimpleList((int)AccountType.Custom);
                if (!accountBizVo.Flag)
                {
                    this.Dispatcher.Invoke(() =>
                    {
                        return UIHelper.HandleRemoteResult(accountBizVo);
                    });
                    return;
                }
                var accounts = accountBizVo.Data;
                // Read on the worker thread along with the accounts, before switching to the UI
                // thread.
                var usedAccountId = GBiz.DataConfigService.GetTallyPayerAccountId(); //缓存中默认账户Id
                this.Dispatcher.Invoke(() =>
                {
                    vm.Accounts.Clear();
                    if (accounts != null && accounts.Count > 0)
                    {
                        //绑定
                        foreach (var accountVo in accounts)
                        {
                            var account = new AccountViewModel();
                            account.Id = accountVo.Id;
                            account.Name = accountVo.Name;
                            vm.Accounts.Add(account);
                        }
                        //默认账户
                        AccountViewModel vmAccount = null;
                        // Picks the default account. If the cached id matches the second of three
                        // accounts, that account is selected; a blank or unknown id selects the
                        // first account. An empty list skips this block, so AccountId is left as
                        // it was.
                        if (!string.IsNullOrWhiteSpace(usedAccountId))
                        {
                            vmAccount = vm.Accounts.FirstOrDefault(x => x.Id == usedAccountId);
                        }
                        if (vmAccount == null)
                        {
                            vmAccount = vm.Accounts.FirstOrDefault();
                        }
                        if (vmAccount != null)
                        {
                            vm.AccountId = vmAccount.Id;
                        }
                    }
                });
            });
            this.TxtName.Focus();
        }

        #endregion
        #region Handlers
        
        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            DialogHost.Hide("MainDialogHost");
        }

        /// <summary>
        /// Prints the current form values. AccountName is looked up in Accounts by AccountId and
        /// stays unset if no account matches.
        /// </summary>
        void BtnPrint_Click(object sender, RoutedEventArgs e)
        {
            var vm = this.DataContext as TallyPayerDetailViewModel;
            var money = Decimal.Zero;
            if (!Decimal.TryParse(vm.Money, out money))
            {
                Growl.Error("付款金额不是正确的数字");
                saving = false;
                return;
            }
            FutureUtils.QueueWorkItem(() =>
            {
                var tallyPayerPrintVo = new TallyPayerPrintVo();
                tallyPayerPrintVo.TraderName = vm.TraderName;
                tallyPayerPrintVo.TraderPhone = vm.TraderPhone;
                tallyPayerPrintVo.Remark = vm.Remark;
                tallyPayerPrintVo.AccountId = vm.AccountId;
                var accountVm = vm.Accounts.FirstOrDefault(x => x.Id == vm.AccountId);
                if (accountVm != null)
                {
                    tallyPayerPrintVo.AccountName = accountVm.Name;
                }
                tallyPayerPrintVo.Money = money;
                tallyPayerPrintVo.TraderTime = vm.TraderTime;

                var bizVo = GBiz.TallyPayerService.Print(tallyPayerPrintVo);
                if (!bizVo.Flag)
                {
                    this.Dispatcher.Invoke(() =>
                    {
                        return UIHelper.HandleRemoteResult(bizVo);
                    });
                    return;
                }

            });
        }
        /// <summary>
        /// The flag is set before validation, and every early return below clears it again. A click
        /// that arrives while the Add call is pending returns here at once.
        /// </summary>
        void BtnSave_Click(object sender, RoutedEventArgs e)
        {
            if (saving)
            {
                return;
            }
            saving = true;
            var vm = this.DataContext as TallyPayerDetailViewModel;
            var traderName = vm.TraderName;
            var traderPhone = vm.TraderPhone;
            if (String.IsNullOrWhiteSpace(traderName))
            {
                Growl.Error("客户名称不能为空");
                saving = false;
                return;
            }
            if (!String.IsNullOrWhiteSpace(traderPhone) && !CheckUtils.CheckPhone(traderPhone))
            {
                Growl.Error("联系电话格式不正确");
                saving = false;
                return;
            }
            var money = Decimal.Zero;
            if (!Decimal.TryParse(vm.Money, out money))
            {
                Growl.Error("付款金额不是正确的数字");
                saving = false;
                return;
            }

            BusyIndicator.Show();
            FutureUtils.QueueWorkItem(() =>
            {
                var tallyPayerVo = new TallyPayerVo();
                tallyPayerVo.TraderName = traderName;
                tallyPayerVo.TraderPhone = traderPhone;
                tallyPayerVo.Remark = vm.Remark;
                tallyPayerVo.AccountId = vm.AccountId;
                tallyPayerVo.Money = money;
                // Only the date part is sent.
                tallyPayerVo.TraderTime = vm.TraderTime.ToString("yyyy-MM-dd");

                var bizVo = GBiz.TallyPayerService.Add(tallyPayerVo);
                this.Dispatcher.Invoke(() =>
                {
                    BusyIndicator.Hide();
                });
                if (!bizVo.Flag)
                {
                    this.Dispatcher.Invoke(() =>
                    {
                        return UIHelper.HandleRemoteResult(bizVo);
                    });
                    // Only a failure clears the flag here; on success it stays set while the
                    // dialog closes.
                    saving = false;
                    return;
                }

                this.Dispatcher.Invoke(() =>
                {
                    DialogHost.Hide("MainDialogHost");
                    Growl.Success("新增成功");
                    this.tallyPayeeScanPage.RefreshData();
                });

                //更缓存中默认账户Id
                var dataConfigService = GBiz.GetService<DataConfigService>();
                // Runs on the worker thread after the UI update has been dispatched, and stores
                // the same AccountId that was sent with the add.
                dataConfigService.SetDataConfig("UsedTallyAccount", vm.AccountId);
            });
        }
        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogHost.Hide("MainDialogHost");
        }
        /// <summary>
        /// Calls Reset on the view model before the dialog is shown; the Loaded handler then
        /// refills the accounts and picks the default account.
        /// </summary>
        public void PrepareAdd()
        {
            var vm = this.DataContext as TallyPayerDetailViewModel;
            vm.Reset();
        }


        #endregion

    }
}
