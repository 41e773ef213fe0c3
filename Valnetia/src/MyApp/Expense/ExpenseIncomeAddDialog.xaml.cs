/*
 * Creates a new expense record of a given type through a dialog. PrepareAdd clears the shared
 * ExpenseDetailViewModel and sets the Type. On load, two background work items fetch the expense
 * configurations for that type and the account list. A third item waits on both, then preselects a
 * configuration and an account. Save validates the input on the UI thread, sends the new record
 * from a background item, and on success closes the dialog and refreshes the owning
 * ExpenseMainPage.
 */
using Valnetia.ViewModels.MyApp.Expense;
using Valnetia.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Valnetia.SDK.Future;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using Valnetia.Support;
using Valnetia.Skin.Windows.Controls;

namespace Valnetia.Pages.MyApp.Expense
{
    /// <summary>
    /// ExpenseIncomeAddDialog.xaml 的交互逻辑
    /// </summary>
    public partial class ExpenseIncomeAddDialog : Border
    {
        private ExpenseMainPage expenseMainPage;
        /// <summary>
        /// Set while a save is pending so repeated clicks are ignored. It is cleared by a
        /// validation failure, a failed save or the next Loaded event, but not by a successful
        /// save.
        /// </summary>
        private bool saving = false;
        public ExpenseIncomeAddDialog(ExpenseMainPage expenseMainPage)
        {
            this.InitializeComponent();
            this.expenseMainPage = expenseMainPage;
        }

        private void ExpenseAddDialog_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Cleared on every load, so a flag left set by an earlier successful save does not
            // block this one.
            saving = false;
            ExpenseDetailViewModel expenseDetailViewModel = this.DataContext as ExpenseDetailViewModel;
            // Read on the UI thread before queueing, so the background query uses the type set by
            // PrepareAdd.
            int expenseType = expenseDetailViewModel.Type;

            //首先查询费用配置档案
            IWorkItemResult expenseConfigWir = FutureUtils.QueueWorkItem(new WorkItemCallback(state =>
            {
                BizVo<List<ExpenseConfigVo>> expenseConfigBizVo = GBiz.ExpenseConfigService.GetListSimple(expenseType);
                if (expenseConfigBizVo.Flag)
                {
                    List<ExpenseConfigVo> expenseConfigVoList = expenseConfigBizVo.Data;
                    // Invoke blocks until ExpenseConfigs is rebuilt, so the defaults chosen later
                    // already see the filled list. A failed query leaves the old list untouched.
                    this.Dispatcher.Invoke(() => {
                        expenseDetailViewModel.ExpenseConfigs.Clear();
                        if (expenseConfigVoList != null)
                        {
                            foreach (ExpenseConfigVo expenseConfigVo in expenseConfigVoList)
                            {
                                ExpenseConfigViewModel expenseConfigViewModel = new ExpenseConfigViewModel();
                                expenseConfigViewModel.Id = expenseConfigVo.Id;
                                expenseConfigViewModel.ExpenseName = expenseConfigVo.Name;
                                expenseConfigViewModel.IconPath = expenseConfigVo.Icon;
                                expenseConfigViewModel.Sequence = expenseConfigVo.Sort;
                                expenseDetailViewModel.ExpenseConfigs.Add(expenseConfigViewModel);
                            }
                        }
                    });

                }
                return expenseConfigBizVo;
            }));
            //然后查询账户档案
            IWorkItemResult accountWir = FutureUtils.QueueWorkItem(new WorkItemCallback(state =>
            {
                BizVo<List<AccountVo>> bizVo = GBiz.AccountService.GetSimpleList(1);
                if (bizVo.Flag)
                {
                    List<AccountVo> accountVoList = bizVo.Data;
                    // Accounts is also replaced synchronously on the UI thread before the result
                    // is returned, which the default-account lookup below relies on.
                    this.Dispatcher.Invoke(() => {
                        expenseDetailViewModel.Accounts.Clear();
                        if (accountVoList != null && accountVoList.Count > 0)
                        {
                            foreach (AccountVo accountVo in accountVoList)
                            {
                                AccountViewModel accountViewModel = new AccountViewModel();
                                accountViewModel.Id = accountVo.Id;
                                accountViewModel.Name = accountVo.Name;
                                expenseDetailViewModel.Accounts.Add(accountViewModel);
                            }
                        }
                    });
                }
                return bizVo;
            }));
            BusyIndicator.Show();
            // Queued at Immediate priority, this item blocks on both results before it hides the
            // busy indicator and chooses defaults.
            FutureUtils.QueueWorkItem(new SDK.Future.Action(() =>
            {
                BizVo<List<ExpenseConfigVo>> expenseConfigBizVo = expenseConfigWir.GetResult() as BizVo<List<ExpenseConfigVo>>;
                BizVo<List<AccountVo>> accountBizVo = accountWir.GetResult() as BizVo<List<AccountVo>>;
                this.Dispatcher.Invoke(() => {
                    BusyIndicator.Hide();
                });
                // Configurations are checked before accounts. Only the first failure is shown, and
                // no defaults are chosen.
                if (!expenseConfigBizVo.Flag)
                {
                    this.Dispatcher.Invoke(() => {
                        return UIHelper.HandleRemoteResult(expenseConfigBizVo);
                    });
                    return;
                }
                if (!accountBizVo.Flag)
                {
                    this.Dispatcher.Invoke(() => {
                        return UIHelper.HandleRemoteResult(accountBizVo);
                    });
                    return;
                }
                // Read on this background thread; an empty or whitespace value skips the lookup
                // and falls back to the first account.
                string defaultAccountId = GBiz.DataConfigService.GetExpenseIncomeAccountId();
                this.Dispatcher.Invoke(() => {
                    //费用预置类型默认选择第一个
                    ExpenseConfigViewModel firstExpenseConfigViewModel = expenseDetailViewModel.ExpenseConfigs.FirstOrDefault();
                    // Code holds the configuration Id, not its name. With no configurations Code
                    // stays empty, and save then refuses with the missing-type message.
                    if (firstExpenseConfigViewModel != null)
                    {
                        expenseDetailViewModel.Code = firstExpenseConfigViewModel.Id;
                    }
                    // Account choice: the configured default if it is among the loaded accounts,
                    // else the first account, else none. For example, default "A2" with accounts
                    // A1 and A2 selects A2, while default "A9" falls back to A1.
                    AccountViewModel accountViewModel = null;
                    if(!string.IsNullOrWhiteSpace(defaultAccountId))
                    {
                        accountViewModel = expenseDetailViewModel.Accounts.FirstOrDefault(x=>x.Id == defaultAccountId);
                    }
                    if(accountViewModel == null)
                    {
                        accountViewModel = expenseDetailViewModel.Accounts.FirstOrDefault();
                    }
                    if (accountViewModel != null)
                    {
                        expenseDetailViewModel.AccountId = accountViewModel.Id;
                    }
                });
            }), SDK.Future.WorkItemPriority.Immediate);
        }

        /// <summary>
        /// Must run before the dialog is shown. Reset clears values left from an earlier use, and
        /// the Type set here drives the configuration query and is sent with the new record.
        /// </summary>
        public void PrepareAdd(int expenseType)
        {
            ExpenseDetailViewModel expenseDetailViewModel = this.DataContext as ExpenseDetailViewModel;
            expenseDetailViewModel.Reset();
            expenseDetailViewModel.Type = expenseType;
        }


        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            DialogHost.Hide("MainDialogHost");
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogHost.Hide("MainDialogHost");
        }

        private void BtnSave_Click(object sender, RoutedEventArgs e)
        {
            // Ignores clicks while a save is pending. Each validation failure below clears the
            // flag again, so the user can fix the form and retry.
            if (saving)
            {
                return;
            }
            saving = true;
            ExpenseDetailViewModel expenseDetailViewModel = this.DataContext as ExpenseDetailViewModel;
            if (string.IsNullOrWhiteSpace(expenseDetailViewModel.Code))
            {
                Growl.Error("收入单类型不能为空");
                saving = false;
                return;
            }
            if (!expenseDetailViewModel.AddTime.HasValue)
            {
                Growl.Error("收入单业务时间不能为空");
                saving = false;
                return;
            }
            if (string.IsNullOrWhiteSpace(expenseDetailViewModel.Money))
            {
                Growl.Error("收入单金额不能为空");
                saving = false;
                return;
            }
            decimal money;
            // Validation only: under en-US, "12.50" passes and "abc" stops the save. The parsed
            // value itself is not used below.
            if (!decimal.TryParse(expenseDetailViewModel.Money, out money))
            {
                Growl.Error("收入单金额必须是数字");
                saving = false;
                return;
            }
            BusyIndicator.Show();
            FutureUtils.QueueWorkItem(new SDK.Future.Action(() =>
            {
                // No Id is set here, unlike the edit dialog, which copies the Id from the view
                // model.
                ExpenseVo expenseVo = new ExpenseVo();
                expenseVo.Code = expenseDetailViewModel.Code;
                expenseVo.Description = expenseDetailViewModel.Description;
                // Only the date part is sent; the time of day in AddTime is dropped by the
                // yyyy-MM-dd format.
                expenseVo.AddTime = expenseDetailViewModel.AddTime.Value.ToString("yyyy-MM-dd");
                expenseVo.Type = expenseDetailViewModel.Type;
                expenseVo.AccountId = expenseDetailViewModel.AccountId;
                expenseVo.AccountName = expenseDetailViewModel.AccountName;
                // Converts the Money text again with current-culture rules, the same text TryParse
                // already accepted.
                expenseVo.Money = Convert.ToDecimal(expenseDetailViewModel.Money);
                BizVo bizVo = GBiz.ExpenseService.AddExpense(expenseVo);
                this.Dispatcher.Invoke(() => {
                    BusyIndicator.Hide();
                });
                // On failure the dialog stays open with its input, and saving is cleared so the
                // user can retry.
                if (!bizVo.Flag)
                {
                    this.Dispatcher.Invoke(() => {
                        return UIHelper.HandleRemoteResult(bizVo);
                    });
                    saving = false;
                    return;
                }
                // On success saving stays set until the next load. The dialog closes and the main
                // page reloads so the new record appears.
                this.Dispatcher.Invoke(() => {
                    DialogHost.Hide("MainDialogHost");
                    Growl.Success("新增成功");
                    expenseMainPage.RefreshData();
                });

            }), SDK.Future.WorkItemPriority.Immediate);


        }
    }
}
