/*
 * Edits an existing expense or income record in a dialog whose DataContext is an
 * ExpenseDetailViewModel. PrepareEdit has to run first: it stores the Id and Type and sets the
 * type-specific labels. The Loaded handler then uses that Type and Id to fetch the config list,
 * the account list and the record detail concurrently, and applies the detail only when all three
 * succeed. BtnSave_Click validates the form on the UI thread, sends an ExpenseVo to EditExpense on
 * a worker, and on success closes MainDialogHost and reloads the ExpenseMainPage given at
 * construction. The saving flag blocks repeated saves while one is in flight.
 */
using System;
using System.Windows;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using Valnetia.SDK.Future;
using Valnetia.Skin.Windows.Attach;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;
using Valnetia.ViewModels;
using Valnetia.ViewModels.MyApp.Expense;

namespace Valnetia.Pages.MyApp.Expense
{
    public partial class ExpenseEditDialog
    {
        private readonly ExpenseMainPage expenseMainPage;

        public ExpenseEditDialog(ExpenseMainPage expenseMainPage)
        {
            InitializeComponent();
            this.expenseMainPage = expenseMainPage;
        }


        /// <summary>
        /// Cleared on each load and after each validation or remote failure. It stays set after a
        /// successful save, because the dialog closes and the next Loaded clears it.
        /// </summary>
        private bool saving; //是否正在保存

        private void ExpenseDetailDialog_OnLoaded(object sender, RoutedEventArgs e)
        {
            saving = false;
            var expenseDetailViewModel = DataContext as ExpenseDetailViewModel;
            // Type is read on the UI thread and captured, so the config query on the worker does
            // not read the view model.
            var expenseType = expenseDetailViewModel.Type;

            // The three loads are queued as separate work items so their requests overlap. Each
            // returns its BizVo, so the collector below can read it through GetResult.
            var expenseConfigWir = FutureUtils.QueueWorkItem(state =>
            {
                var bizVo = GBiz.ExpenseConfigService.GetListSimple(expenseType);
                if (bizVo.Flag)
                {
                    var expenseConfigVoList = bizVo.Data;
                    Dispatcher.Invoke(() =>
                    {
                        // Clearing before filling keeps a repeated load from duplicating entries.
                        // A null Data still leaves the list emptied.
                        expenseDetailViewModel.ExpenseConfigs.Clear();
                        if (expenseConfigVoList != null)
                        {
                            foreach (var expenseConfigVo in expenseConfigVoList)
                            {
                                var expenseConfigViewModel = new ExpenseConfigViewModel()
                                {
                                    Id = expenseConfigVo.Id,
                                    ExpenseName = expenseConfigVo.Name,
                                    IconPath = expenseConfigVo.Icon,
                                    Sequence = expenseConfigVo.Sort,
                                };
                                expenseDetailViewModel.ExpenseConfigs.Add(expenseConfigViewModel);
                            }
                        }
                    });
                }

                return bizVo;
            });

            var accountWir = FutureUtils.QueueWorkItem(state =>
            {
                var bizVo = GBiz.AccountService.GetSimpleList(-1);
                if (bizVo.Flag)
                {
                    var accountVoList = bizVo.Data;
                    Dispatcher.Invoke(() =>
                    {
                        // Cleared even when the service returns no accounts, so stale entries from
                        // a previous load never remain selectable.
                        expenseDetailViewModel.Accounts.Clear();
                        if (accountVoList != null && accountVoList.Count > 0)
                        {
                            foreach (var accountVo in accountVoList)
                            {
                                var accountViewModel = new AccountViewModel()
                                {
                                    Id = accountVo.Id,
                                    Name = accountVo.Name,
                                };
                                expenseDetailViewModel.Accounts.Add(accountViewModel);
                            }
                        }
                    });
                }

                return bizVo;
            });

            // The detail query uses the Id that PrepareEdit stored before the dialog loaded.
            var loadWir = FutureUtils.QueueWorkItem(state =>
            {
                return GBiz.ExpenseService.GetDetail(expenseDetailViewModel.Id);
            });

            BusyIndicator.Show();
            // GetResult blocks this worker until each load finishes. Because Dispatcher.Invoke is
            // synchronous, both lists are already in the view model when their results arrive, so
            // AccountId below is set after the accounts exist.
            FutureUtils.QueueWorkItem(() =>
            {
                var expenseConfigBizVo = expenseConfigWir.GetResult() as BizVo<System.Collections.Generic.List<ExpenseConfigVo>>;
                var accountBizVo = accountWir.GetResult() as BizVo<System.Collections.Generic.List<AccountVo>>;
                var loadBizVo = loadWir.GetResult() as BizVo<ExpenseVo>;

                Dispatcher.Invoke(() => { BusyIndicator.Hide(); });

                // Failures are checked in a fixed order and only the first is reported. A failed
                // list load stops the detail from being applied even if the detail itself loaded.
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

                var expenseVo = loadBizVo.Data;
                Dispatcher.Invoke(() =>
                {
                    expenseDetailViewModel.Code = expenseVo.Code;
                    expenseDetailViewModel.Name = expenseVo.Name;
                    expenseDetailViewModel.Icon = expenseVo.Icon;
                    expenseDetailViewModel.Code = expenseVo.Code;
                    expenseDetailViewModel.Type = expenseVo.Type;
                    expenseDetailViewModel.Description = expenseVo.Description;
                    expenseDetailViewModel.AccountId = expenseVo.AccountId;
                    expenseDetailViewModel.AccountName = expenseVo.AccountName;
                    // Money is held as text for the input box; for example, 12.5m becomes "12.5"
                    // under a culture that uses a dot.
                    expenseDetailViewModel.Money = Convert.ToString(expenseVo.Money);
                    // DateTime.Parse throws if the stored text is not a date. Save writes the
                    // value back as date-only text.
                    expenseDetailViewModel.AddTime = DateTime.Parse(expenseVo.AddTime);
                });
            });
        }


        /// <summary>
        /// Id and Type are set here and read later by the Loaded handler. The label calls below
        /// read Type through the Get*Name helpers, so Type must be assigned before them.
        /// </summary>
        public void PrepareEdit(ExpenseViewModel expenseViewModel)
        {
            var expenseDetailViewModel = DataContext as ExpenseDetailViewModel;
            expenseDetailViewModel.Reset();
            expenseDetailViewModel.Type = expenseViewModel.Type;
            expenseDetailViewModel.Id = expenseViewModel.Id;

            TblTitle.Text = "编辑" + GetTitle();

            TxtBlkAccountType.Text = GetAccountShortName() + "方式：";
            CboAccount.SetValue(TextAttach.PlaceholderProperty, "请选择" + GetAccountShortName() + "方式");
            TxtBlkExpenseMoney.Text = GetTitleShortName() + "金额：";
            TxtExpenseMoney.SetValue(TextAttach.PlaceholderProperty, "请输入" + GetTitleShortName() + "金额");
        }


        /// <summary>
        /// Type 1 and Type 2 each get their own title, and any other value falls back to the
        /// generic title. GetTitleShortName follows the same three-way split.
        /// </summary>
        private string GetTitle()
        {
            var expenseDetailViewModel = DataContext as ExpenseDetailViewModel;
            if (expenseDetailViewModel.Type == 1)
            {
                return "支出单";
            }
            if (expenseDetailViewModel.Type == 2)
            {
                return "收入单";
            }

            return "记账单";
        }


        private string GetTitleShortName()
        {
            var expenseDetailViewModel = DataContext as ExpenseDetailViewModel;
            if (expenseDetailViewModel.Type == 1)
            {
                return "支出";
            }
            if (expenseDetailViewModel.Type == 2)
            {
                return "收入";
            }

            return "记账";
        }


        /// <summary>
        /// Only Type 2 gets the receiving wording; Type 1 and any other value share the paying
        /// wording.
        /// </summary>
        private string GetAccountShortName()
        {
            var expenseDetailViewModel = DataContext as ExpenseDetailViewModel;
            if (expenseDetailViewModel.Type == 1)
            {
                return "付款";
            }
            if (expenseDetailViewModel.Type == 2)
            {
                return "收款";
            }

            return "付款";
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
        /// Validation runs in order and stops at the first problem, clearing saving so the user can
        /// correct the field and retry.
        /// </summary>
        private void BtnSave_Click(object sender, RoutedEventArgs e)
        {
            if (saving)
            {
                return;
            }
            saving = true;

            var expenseDetailViewModel = DataContext as ExpenseDetailViewModel;
            if (string.IsNullOrWhiteSpace(expenseDetailViewModel.Code))
            {
                Growl.Error(GetTitle() + "类型不能为空");
                saving = false;
                return;
            }
            if (expenseDetailViewModel.AddTime == null)
            {
                Growl.Error(GetTitle() + "类型不能为空");
                saving = false;
                return;
            }
            if (string.IsNullOrWhiteSpace(expenseDetailViewModel.Money))
            {
                Growl.Error(GetTitle() + "金额不能为空");
                saving = false;
                return;
            }
            decimal money;
            // TryParse uses the current culture: "12.50" gives 12.50m and "abc" fails here. The
            // parsed value is captured by the worker below, so the text is not parsed twice.
            if (!decimal.TryParse(expenseDetailViewModel.Money, out money))
            {
                Growl.Error(GetTitle() + "金额必须是数字");
                saving = false;
                return;
            }

            BusyIndicator.Show();
            FutureUtils.QueueWorkItem(() =>
            {
                var expenseVo = new ExpenseVo();
                expenseVo.Id = expenseDetailViewModel.Id;

                expenseVo.Code = expenseDetailViewModel.Code;
                expenseVo.Description = expenseDetailViewModel.Description;
                // AddTime is non-null here because of the earlier check. It is sent as
                // year-month-day text, which drops the time of day.
                expenseVo.AddTime = expenseDetailViewModel.AddTime.Value.ToString("yyyy-MM-dd");

                expenseVo.Type = expenseDetailViewModel.Type;
                expenseVo.AccountId = expenseDetailViewModel.AccountId;
                expenseVo.AccountName = expenseDetailViewModel.AccountName;
                expenseVo.Money = money;

                var addBizVo = GBiz.ExpenseService.EditExpense(expenseVo);

                Dispatcher.Invoke(() => { BusyIndicator.Hide(); });

                if (!addBizVo.Flag)
                {
                    Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(addBizVo));
                    // Resetting here re-enables Save after a failed request; the rest of the form
                    // stays as the user left it.
                    saving = false;
                    return;
                }
                Dispatcher.Invoke(() =>
                {
                    DialogHost.Hide("MainDialogHost");
                    Growl.Success("修改成功");
                    expenseMainPage.RefreshData();
                });
            });
        }
    }
}
