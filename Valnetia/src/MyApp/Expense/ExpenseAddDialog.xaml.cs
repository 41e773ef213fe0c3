/*
 * Code-behind for a dialog that creates a new expense or income record in a shared
 * ExpenseDetailViewModel. PrepareAdd resets the view model, sets its Type and builds the labels.
 * The Loaded handler reads that Type, so PrepareAdd has to run before the dialog loads. Loaded
 * queues two parallel background loads (entry types for the Type, and accounts) plus a third work
 * item that waits for both, reports the first failure and preselects an entry type and an account.
 * Save validates on the UI thread, sends the record from a worker, remembers the chosen account
 * under "UsedExpenseAccount" for the next load, then closes the dialog and refreshes the owning
 * page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using SeldaTro.Model.Vo;
using SeldaTro.Service;
using SeldaTro.Support;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Skin.Windows.Attach;
using Valnetia.SDK.Future;
using Valnetia.Support;
using Valnetia.ViewModels;
using Valnetia.ViewModels.MyApp.Expense;

namespace Valnetia.Pages.MyApp.Expense
{
    /// <summary>
    /// ExpenseAddDialog.xaml 的互操作逻辑
    /// </summary>
    public partial class ExpenseAddDialog
    {
        /// <summary>
        /// Owning page, whose RefreshData is called after a successful save so its list shows the
        /// new record.
        /// </summary>
        private ExpenseMainPage expenseMainPage;
        /// <summary>
        /// Guards against a double submit: set at the start of BtnSave_Click and cleared after each
        /// validation failure or failed remote call.
        /// </summary>
        private bool saving;

        public ExpenseAddDialog(ExpenseMainPage expenseMainPage)
        {
            InitializeComponent();
            this.expenseMainPage = expenseMainPage;
        }

        private void ExpenseAddDialog_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Cleared on every load, so a dialog that is shown again accepts a save even if an
            // earlier one left the flag set.
            saving = false;
            ExpenseDetailViewModel viewModel = (ExpenseDetailViewModel) this.DataContext;
            // Captured on the UI thread; it chooses which entry types the first worker fetches.
            var expenseType = viewModel.Type;
            // Runs on a worker. The list is filled inside Dispatcher.Invoke because ExpenseConfigs
            // is bound to the UI. The BizVo is returned as the work item result so the waiting
            // item can check Flag. When Flag is false, the existing list is left untouched.
            var expenseConfigWir = FutureUtils.QueueWorkItem(state =>
            {
                var expenseConfigVosBizVo = GBiz.ExpenseConfigService.GetListSimple(expenseType);
                if (expenseConfigVosBizVo.Flag)
                {
                    var expenseConfigVoList = expenseConfigVosBizVo.Data;
                    Dispatcher.Invoke(() =>
                    {
                        // Clearing first keeps repeated loads from duplicating entries; a null
                        // Data leaves the list empty.
                        viewModel.ExpenseConfigs.Clear();
                        if (expenseConfigVoList != null)
                        {
                            foreach (var expenseConfigVo in expenseConfigVoList)
                            {
                                var expenseConfigViewModel = new ExpenseConfigViewModel();
                                expenseConfigViewModel.Id = expenseConfigVo.Id;
                                expenseConfigViewModel.ExpenseName = expenseConfigVo.Name;
                                expenseConfigViewModel.IconPath = expenseConfigVo.Icon;
                                expenseConfigViewModel.Sequence = expenseConfigVo.Sort;
                                viewModel.ExpenseConfigs.Add(expenseConfigViewModel);
                            }
                        }
                    });
                }

                return expenseConfigVosBizVo;
            });

            var accountWir = FutureUtils.QueueWorkItem(state =>
            {
                var accountsBizVo = GBiz.AccountService.GetSimpleList(-1);
                if (accountsBizVo.Flag)
                {
                    var accountVoList = accountsBizVo.Data;
                    Dispatcher.Invoke(() =>
                    {
                        viewModel.Accounts.Clear();
                        // A null or empty account list leaves Accounts empty, so no account is
                        // preselected below.
                        if (accountVoList != null && accountVoList.Count > 0)
                        {
                            foreach (var accountVo in accountVoList)
                            {
                                var categoryViewModel = new AccountViewModel();
                                categoryViewModel.Id = accountVo.Id;
                                categoryViewModel.Name = accountVo.Name;
                                viewModel.Accounts.Add(categoryViewModel);
                            }
                        }
                    });
                }

                return accountsBizVo;
            });

            // Shown before the waiting item is queued; that item hides it on every path, success
            // or failure.
            BusyIndicator.Show();
            // GetResult blocks until each load finishes, so the wait happens on a worker instead
            // of freezing the UI thread.
            FutureUtils.QueueWorkItem(() =>
            {
                var expenseConfigBizVo = expenseConfigWir.GetResult() as BizVo<List<ExpenseConfigVo>>;
                var accountBizVo = accountWir.GetResult() as BizVo<List<AccountVo>>;

                Dispatcher.Invoke(() =>
                {
                    BusyIndicator.Hide();
                });

                // Entry types are checked before accounts, so only the first failure is reported,
                // and returning skips the preselection.
                if (!expenseConfigBizVo.Flag)
                {
                    Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(expenseConfigBizVo));
                    return;
                }

                if (!accountBizVo.Flag)
                {
                    Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(accountBizVo));
                    return;
                }

                // Read on the worker before switching to the UI thread; it holds the account id
                // that a successful save stored.
                var lastAccountId =
                    GBiz.GetService<DataConfigService>().GetDataConfigValue("UsedExpenseAccount");
                
                Dispatcher.Invoke(() =>
                {
                    // Selects the first entry type in the order returned. With an empty list Code
                    // stays unset, and Save then rejects the form.
                    var first = viewModel.ExpenseConfigs.FirstOrDefault();
                    if (first != null)
                    {
                        viewModel.Code = first.Id;
                    }

                    // Example: if the stored id matches an account, that account is chosen. If the
                    // id is blank or matches none, the first account is used. With no accounts,
                    // AccountId is left as it was.
                    AccountViewModel firstAccount = null;
                    if (!string.IsNullOrWhiteSpace(lastAccountId))
                    {
                        firstAccount = viewModel.Accounts.FirstOrDefault(x => x.Id == lastAccountId);
                    }

                    if (firstAccount == null)
                    {
                        firstAccount = viewModel.Accounts.FirstOrDefault();
                    }
                    if (firstAccount != null)
                    {
                        viewModel.AccountId = firstAccount.Id;
                    }
                });
            }, WorkItemPriority.High);
        }

        /// <summary>
        /// Reset clears any values left from an earlier entry before Type is set; every label below
        /// is derived from that Type.
        /// </summary>
        public void PrepareAdd(int expenseType)
        {
            ExpenseDetailViewModel viewModel = (ExpenseDetailViewModel)this.DataContext;
            viewModel.Reset();
            viewModel.Type = expenseType;
            TblTitle.Text = "新增" + GetTitle();

            TxtBlkAccountType.Text = GetAccountShortName() + "方式：";
            CboAccount.SetValue(TextAttach.PlaceholderProperty, "请选择" + GetAccountShortName() + "方式");

            TxtBlkExpenseMoney.Text = GetTitleShortName() + "金额：";
            TxtExpenseMoney.SetValue(TextAttach.PlaceholderProperty, "请输入" + GetTitleShortName() + "金额");
        }

        /// <summary>
        /// Type 1 and Type 2 each have their own title, and any other value falls back to a generic
        /// one; the validation messages in BtnSave_Click reuse it.
        /// </summary>
        private string GetTitle()
        {
            ExpenseDetailViewModel viewModel = (ExpenseDetailViewModel)this.DataContext;
            if (viewModel.Type == 1)
            {
                return "支出单";
            }

            if (viewModel.Type == 2)
            {
                return "收入单";
            }

            return "记账单";
        }

        /// <summary>
        /// Same Type mapping as GetTitle, in the short form used for the amount label and
        /// placeholder.
        /// </summary>
        private string GetTitleShortName()
        {
            ExpenseDetailViewModel viewModel = (ExpenseDetailViewModel)this.DataContext;
            if (viewModel.Type == 1)
            {
                return "支出";
            }

            if (viewModel.Type == 2)
            {
                return "收入";
            }

            return "记账";
        }

        /// <summary>
        /// Only Type 2 gets the receiving wording; Type 1 and every other value share the paying
        /// wording.
        /// </summary>
        private string GetAccountShortName()
        {
            ExpenseDetailViewModel viewModel = (ExpenseDetailViewModel)this.DataContext;
            if (viewModel.Type == 1)
            {
                return "付款";
            }

            if (viewModel.Type == 2)
            {
                return "收款";
            }

            return "付款";
        }

        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            // Closes the dialog host named "MainDialogHost" without saving; BtnCancel_Click does
            // the same.
            DialogHost.Hide("MainDialogHost");
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogHost.Hide("MainDialogHost");
        }

        private void BtnSave_Click(object sender, RoutedEventArgs e)
        {
            // Ignores clicks while a save is still running.
            if (this.saving)
            {
                return;
            }

            this.saving = true;

            ExpenseDetailViewModel viewModel = (ExpenseDetailViewModel)this.DataContext;

            // Checks run in order and stop at the first failure, which shows an error and clears
            // saving so the user can correct the form and retry.
            if (string.IsNullOrWhiteSpace(viewModel.Code))
            {
                Growl.Error(this.GetTitle() + "类型不能为空");
                this.saving = false;
                return;
            }

            if (viewModel.AddTime == null)
            {
                Growl.Error(this.GetTitle() + "业务时间不能为空");
                this.saving = false;
                return;
            }

            if (string.IsNullOrWhiteSpace(viewModel.Money))
            {
                Growl.Error(this.GetTitle() + "金额不能为空");
                this.saving = false;
                return;
            }

            decimal money;
            // Parses with the current culture: "12.5" passes and "abc" fails.
            if (!decimal.TryParse(viewModel.Money, out money))
            {
                Growl.Error(this.GetTitle() + "金额必须是数字");
                this.saving = false;
                return;
            }

            BusyIndicator.Show();
            FutureUtils.QueueWorkItem(() =>
            {
                // AddTime is sent in "yyyy-MM-dd" form, so any time of day is dropped.
                var expenseVo = new ExpenseVo
                {
                    Code = viewModel.Code,
                    Description = viewModel.Description,
                    AddTime = viewModel.AddTime.Value.ToString("yyyy-MM-dd"),
                    Type = viewModel.Type,
                    AccountId = viewModel.AccountId,
                    AccountName = viewModel.AccountName,
                    Money = Convert.ToDecimal(viewModel.Money)
                };

                var bizVo = GBiz.ExpenseService.AddExpense(expenseVo);

                Dispatcher.Invoke(() =>
                {
                    BusyIndicator.Hide();
                });

                // On failure the dialog stays open and saving is cleared so the user can retry.
                if (!bizVo.Flag)
                {
                    Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(bizVo));
                    this.saving = false;
                    return;
                }

                // Stores the account so the next Loaded preselects it.
                var dataConfigService = GBiz.GetService<DataConfigService>();
                dataConfigService.SetDataConfig("UsedExpenseAccount", viewModel.AccountId);

                // Runs only after a successful add.
                Dispatcher.Invoke(() =>
                {
                    DialogHost.Hide("MainDialogHost");
                    Growl.Success("新增成功");
                    expenseMainPage.RefreshData();
                });
            }, WorkItemPriority.High);
        }
    }
}
