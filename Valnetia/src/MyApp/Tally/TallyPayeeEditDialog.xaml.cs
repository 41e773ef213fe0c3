/*
 * Backs a dialog that loads one payee record by id into a TallyPayeeDetailViewModel, lets the user
 * edit it, and saves or prints it through GBiz.TallyPayeeService. PrepareEdit must run first,
 * because it resets the view model and sets the Id that the Loaded handler uses to fetch the
 * record. Service calls run on FutureUtils work items, and view-model and control updates are sent
 * back to the UI thread with Dispatcher.Invoke. A saving flag, checked and set under saveLock,
 * makes Save clicks return while an edit request is still in flight. On success the dialog closes
 * and the owning scan page refreshes.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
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
    /// TallyPayeeEditDialog.xaml 的交互逻辑
    /// </summary>
    public partial class TallyPayeeEditDialog : Border
    {
        /// <summary>
        /// Monitor for the check-and-set of saving in BtnSave_Click.
        /// </summary>
        private readonly object saveLock = new object();
        /// <summary>
        /// Owning list page; its RefreshData is called after a successful edit.
        /// </summary>
        private TallyPayeeScanPage tallyPayeeScanPage;
        /// <summary>
        /// True from the moment a save is queued until the Edit call returns; each load of the
        /// dialog clears it again.
        /// </summary>
        private bool saving = false;

        public TallyPayeeEditDialog(TallyPayeeScanPage tallyPayeeScanPage)
        {
            this.InitializeComponent();
            this.tallyPayeeScanPage = tallyPayeeScanPage;
        }
        #region Initialize

        /// <summary>
        /// Starts two background jobs: one fills vm.Accounts with the custom accounts, the other
        /// fetches the record by vm.Id. The second job waits for the first before copying fields
        /// into the view model, so the account list is already filled when AccountId is set.
        /// </summary>
        private void TallyPayeeDetailDialog_OnLoaded(object sender, RoutedEventArgs e)
        {
            this.saving = false;
            var vm = this.DataContext as TallyPayeeDetailViewModel;
            var tallyPayeeId = vm.Id;
            
            // Returns the BizVo so that the second job can read it through GetResult;
            // Dispatcher.Invoke is synchronous, so the list is filled before this result becomes
            // available.
            var accountWir = FutureUtils.QueueWorkItem((state) =>
            {
                var vo = GBiz.AccountService.GetSimpleList((int)AccountType.Custom);
                if (!vo.Flag)
                {
                    return vo;
                }
                var accountVoList = vo.Data;
                this.Dispatcher.Invoke(() =>
                {
                    vm.Accounts.Clear();
                    // A null or empty list leaves Accounts empty.
                    if (accountVoList != null && accountVoList.Count > 0)
                    {
                        foreach (var accountVo in accountVoList)
                        {
                            var account = new AccountViewModel();
                            account.Id = accountVo.Id;
                            account.Name = accountVo.Name;
                            vm.Accounts.Add(account);
                        }
                    }
                });
                return vo;
            });
            BusyIndicator.Show();
            FutureUtils.QueueWorkItem(() =>
            {
                var tallyPayeeBizVo = GBiz.TallyPayeeService.GetDetail(Convert.ToString(tallyPayeeId));
                // Blocks this worker until the account job has finished.
                var accountBizVo = accountWir.GetResult() as BizVo<List<AccountVo>>;
                this.Dispatcher.Invoke(() =>
                {
                    // Hidden before any result is checked, so the indicator also closes on
                    // failure.
                    BusyIndicator.Hide();
                });
                // The account error is reported first; if both calls fail, only that one is shown.
                if (!accountBizVo.Flag)
                {
                    this.Dispatcher.Invoke(() =>
                    {
                        return UIHelper.HandleRemoteResult(accountBizVo);
                    });
                    return;
                }
                if (!tallyPayeeBizVo.Flag)
                {
                    this.Dispatcher.Invoke(() =>
                    {
                        return UIHelper.HandleRemoteResult(tallyPayeeBizVo);
                    });
                    return;
                }

                var tallyPayeeVo = tallyPayeeBizVo.Data;
                this.Dispatcher.Invoke(() =>
                {
                    // A null trader id or money becomes 0, so Money shows "0". DateTime.Parse
                    // throws if TraderTime is null or not a date string.
                    vm.TraderId = tallyPayeeVo.TraderId ?? 0;
                    vm.TraderName = tallyPayeeVo.TraderName;
                    vm.TraderPhone = tallyPayeeVo.TraderPhone;
                    vm.TraderTime = DateTime.Parse(tallyPayeeVo.TraderTime);
                    vm.Money = Convert.ToString(tallyPayeeVo.Money ?? 0);
                    vm.AccountId = tallyPayeeVo.AccountId;
                    vm.AccountName = tallyPayeeVo.AccountName;
                    vm.Remark = tallyPayeeVo.Remark;
                    vm.AddTime = tallyPayeeVo.AddTime;
                    vm.LastUpdateTime = tallyPayeeVo.LastUpdateTime;

                    this.TxtName.Focus();
                });
            });
        }

        #endregion
        #region Handlers
        
        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            DialogHost.Hide("MainDialogHost");
        }

        /// <summary>
        /// Prints the values currently in the form, which may differ from the saved record; nothing
        /// is shown on success.
        /// </summary>
        void BtnPrint_Click(object sender, RoutedEventArgs e)
        {
            var vm = this.DataContext as TallyPayeeDetailViewModel;
            var money = Decimal.Zero;
            // Money is kept as text and parsed with the current culture: "12.50" becomes 12.50m,
            // and "abc" stops here with an error.
            if (!Decimal.TryParse(vm.Money, out money))
            {
                Growl.Error("收款金额不是正确的数字");
                saving = false;
                return;
            }
            FutureUtils.QueueWorkItem(() =>
            {
                var tallyPayeePrintVo = new TallyPayeePrintVo();
                tallyPayeePrintVo.TraderName = vm.TraderName;
                tallyPayeePrintVo.TraderPhone = vm.TraderPhone;
                tallyPayeePrintVo.Remark = vm.Remark;
                tallyPayeePrintVo.AccountId = vm.AccountId;
                tallyPayeePrintVo.AccountName = vm.AccountName;
                tallyPayeePrintVo.Money = money;
                tallyPayeePrintVo.TraderTime = vm.TraderTime;

                var bizVo = GBiz.TallyPayeeService.Print(tallyPayeePrintVo);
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
        /// Requires a name, requires any phone that was entered to pass CheckUtils.CheckPhone, and
        /// requires money to parse. It then sends the edit with vm.Id, so the existing record is
        /// the one updated.
        /// </summary>
        void BtnSave_Click(object sender, RoutedEventArgs e)
        {
            var vm = this.DataContext as TallyPayeeDetailViewModel;
            var traderName = vm.TraderName;
            var traderPhone = vm.TraderPhone;
            if (String.IsNullOrWhiteSpace(traderName))
            {
                Growl.Error("客户名称不能为空");
                return;
            }
            if (!String.IsNullOrWhiteSpace(traderPhone) && !CheckUtils.CheckPhone(traderPhone))
            {
                Growl.Error("联系电话格式不正确");
                return;
            }
            var money = Decimal.Zero;
            if (!Decimal.TryParse(vm.Money, out money))
            {
                Growl.Error("收款金额不是正确的数字");
                return;
            }

            // Quick test before taking the lock; the repeat inside the lock makes the test-and-set
            // atomic between callers.
            if (saving)
            {
                return;
            }
            lock (saveLock)
            {
                if (saving)
                {
                    return;
                }
                saving = true;
                BusyIndicator.Show();
                FutureUtils.QueueWorkItem(() =>
                {
                    var tallyPayeeVo = new TallyPayeeVo();
                    tallyPayeeVo.Id = vm.Id;
                    tallyPayeeVo.TraderName = traderName;
                    tallyPayeeVo.TraderPhone = traderPhone;
                    tallyPayeeVo.Remark = vm.Remark;
                    tallyPayeeVo.AccountId = vm.AccountId;
                    tallyPayeeVo.Money = money;
                    // Only the date part is sent, so the time of day is dropped.
                    tallyPayeeVo.TraderTime = vm.TraderTime.ToString("yyyy-MM-dd");

                    var bizVo = GBiz.TallyPayeeService.Edit(tallyPayeeVo);
                    this.Dispatcher.Invoke(() =>
                    {
                        BusyIndicator.Hide();
                    });
                    // Cleared before the flag is checked, so a failed save and a successful one
                    // both allow another attempt.
                    saving = false;
                    if (!bizVo.Flag)
                    {
                        this.Dispatcher.Invoke(() =>
                        {
                            return UIHelper.HandleRemoteResult(bizVo);
                        });
                        return;
                    }

                    // On success the dialog closes and the parent page reloads its list, all on
                    // the UI thread.
                    this.Dispatcher.Invoke(() =>
                    {
                        DialogHost.Hide("MainDialogHost");
                        Growl.Success("修改成功");
                        this.tallyPayeeScanPage.RefreshData();
                    });
                });
            }
        }
        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogHost.Hide("MainDialogHost");
        }
        /// <summary>
        /// Call before the dialog loads. It resets the view model and sets only the Id; the Loaded
        /// handler fills the other fields from the server using that Id.
        /// </summary>
        public void PrepareEdit(TallyPayeeViewModel tallyPayeeViewModel)
        {
            var vm = this.DataContext as TallyPayeeDetailViewModel;
            vm.Reset();
            vm.Id = tallyPayeeViewModel.Id;
        }


        #endregion

    }
}
