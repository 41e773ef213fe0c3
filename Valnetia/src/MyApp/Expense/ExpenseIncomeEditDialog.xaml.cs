/*
 * Code-behind for a dialog that edits an existing income or expense record. PrepareEdit resets the
 * shared view model and copies in the Type and Id of the chosen row; the Loaded handler depends on
 * both. Loaded queues three parallel loads (entry types for the Type, accounts, and the record's
 * detail by Id). A fourth work item waits on all three, reports the first failed result in that
 * order, and otherwise copies the stored record into the view model. Save validates the form,
 * sends the record with its Id from a worker, then closes the dialog and refreshes the owning
 * page.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using Valnetia.Skin.Windows.Controls;
using Valnetia.SDK.Future;
using Valnetia.Support;
using Valnetia.ViewModels;
using Valnetia.ViewModels.MyApp.Expense;

namespace Valnetia.Pages.MyApp.Expense
{
    /// <summary>
    /// ExpenseIncomeEditDialog.xaml 的互操作逻辑
    /// </summary>
    public partial class ExpenseIncomeEditDialog
    {
        /// <summary>
        /// Owning page, refreshed after a successful edit.
        /// </summary>
        private ExpenseMainPage expenseMainPage;
        /// <summary>
        /// Guards against a double submit: set when a save starts and cleared after each validation
        /// failure or failed remote call.
        /// </summary>
        private bool saving;

        public ExpenseIncomeEditDialog(ExpenseMainPage expenseMainPage)
        {
            InitializeComponent();
            this.expenseMainPage = expenseMainPage;
        }

        private void ExpenseDetailDialog_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Cleared on every load so a reopened dialog can save again.
            saving = false;

            ExpenseDetailViewModel viewModel = (ExpenseDetailViewModel)this.DataContext;
            var expenseType = viewModel.Type;
            // Fills ExpenseConfigs through the UI dispatcher and returns the BizVo so the waiting
            // item can check Flag; on failure the list is left as it was.
            var expenseConfigWir = FutureUtils.QueueWorkItem(state =>
            {
                var expenseConfigVosBizVo = GBiz.ExpenseConfigService.GetListSimple(expenseType);
                if (expenseConfigVosBizVo.Flag)
                {
                    var expenseConfigVoList = expenseConfigVosBizVo.Data;
                    Dispatcher.Invoke(() =>
                    {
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
                // Passes 1 here, where the add dialog passes -1.
                var accountsBizVo = GBiz.AccountService.GetSimpleList(1);
                if (accountsBizVo.Flag)
                {
                    var accountVoList = accountsBizVo.Data;
                    Dispatcher.Invoke(() =>
                    {
                        viewModel.Accounts.Clear();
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

            // Fetches the record by the Id that PrepareEdit set, in parallel with the other two
            // loads.
            var loadWir = FutureUtils.QueueWorkItem(state =>
            {
                return GBiz.ExpenseService.GetDetail(viewModel.Id);
            });

            BusyIndicator.Show();
            // GetResult blocks this worker until all three loads finish, keeping the UI thread
            // free while the busy indicator shows.
            FutureUtils.QueueWorkItem(() =>
            {
                var expenseConfigBizVo = expenseConfigWir.GetResult() as BizVo<List<ExpenseConfigVo>>;
                var accountBizVo = accountWir.GetResult() as BizVo<List<AccountVo>>;
                var loadBizVo = loadWir.GetResult() as BizVo<ExpenseVo>;

                Dispatcher.Invoke(() =>
                {
                    BusyIndicator.Hide();
                });

                // Checks run as entry types, then accounts, then detail; only the first failure is
                // shown, and the form is not filled.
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

                if (!loadBizVo.Flag)
                {
                    Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(loadBizVo));
                    return;
                }

                // Copied on the UI thread. Money becomes a string for the text box, AddTime is
                // parsed back from its stored string, and Type is overwritten from the record.
                var expenseVo = loadBizVo.Data;
                Dispatcher.Invoke(() =>
                {
                    viewModel.Code = expenseVo.Code;
                    viewModel.Name = expenseVo.Name;
                    viewModel.Icon = expenseVo.Icon;
                    viewModel.Code = expenseVo.Code;
                    viewModel.Type = expenseVo.Type;
                    viewModel.Description = expenseVo.Description;
                    viewModel.AccountId = expenseVo.AccountId;
                    viewModel.AccountName = expenseVo.AccountName;

                    viewModel.Money = Convert.ToString(expenseVo.Money);
                    viewModel.AddTime = DateTime.Parse(expenseVo.AddTime);
                });
            }, WorkItemPriority.High);
        }

        /// <summary>
        /// Must run before the dialog loads, since Loaded reads the Type and Id set here.
        /// </summary>
        public void PrepareEdit(ExpenseViewModel expenseViewModel)
        {
            ExpenseDetailViewModel viewModel = (ExpenseDetailViewModel)this.DataContext;
            viewModel.Reset();
            viewModel.Type = expenseViewModel.Type;
            viewModel.Id = expenseViewModel.Id;
        }

        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            DialogHost.Hide("MainDialogHost");
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogHost.Hide("MainDialogHost");
        }

        /// <summary>
        /// Ignores clicks while a save is in flight.
        /// </summary>
        private void BtnSave_Click(object sender, RoutedEventArgs e)
        {
            if (this.saving)
            {
                return;
            }

            this.saving = true;

            ExpenseDetailViewModel viewModel = (ExpenseDetailViewModel) this.DataContext;
            // The checks stop at the first failure and clear saving; their messages use fixed
            // income wording whatever the Type.
            if (string.IsNullOrWhiteSpace(viewModel.Code))
            {
                Growl.Error("收入单类型不能为空");
                this.saving = false;
                return;
            }

            if (viewModel.AddTime == null)
            {
                Growl.Error("收入单业务时间不能为空");
                this.saving = false;
                return;
            }

            if (string.IsNullOrWhiteSpace(viewModel.Money))
            {
                Growl.Error("收入单金额不能为空");
                this.saving = false;
                return;
            }

            decimal money;
            // The parsed value is reused below as the amount sent.
            if (!decimal.TryParse(viewModel.Money, out money))
            {
                Growl.Error("收入单金额必须是数字");
                this.saving = false;
                return;
            }

            BusyIndicator.Show();
            FutureUtils.QueueWorkItem(() =>
            {
                // Id selects the record to update; AddTime is sent in "yyyy-MM-dd" form, so any
                // time of day is dropped.
                var expenseVo = new ExpenseVo
                {
                    Id = viewModel.Id,
                    Code = viewModel.Code,
                    Description = viewModel.Description,
                    AddTime = viewModel.AddTime.Value.ToString("yyyy-MM-dd"),
                    Type = viewModel.Type,
                    AccountId = viewModel.AccountId,
                    AccountName = viewModel.AccountName,
                    Money = money
                };

                var bizVo = GBiz.ExpenseService.EditExpense(expenseVo);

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

                // Runs only after a successful edit; unlike the add dialog, no account choice is
                // stored.
                Dispatcher.Invoke(() =>
                {
                    DialogHost.Hide("MainDialogHost");
                    Growl.Success("修改成功");
                    expenseMainPage.RefreshData();
                });
            }, WorkItemPriority.High);
        }
    }
}
