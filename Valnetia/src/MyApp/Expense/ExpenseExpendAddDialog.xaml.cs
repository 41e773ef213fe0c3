/*
 * Runs the dialog for adding an expense record. On load it queues two background requests, one for
 * the expense categories of the current type and one for the account list, and fills the view
 * model's lists on the UI thread. A third work item collects both results, shows the first failure
 * or picks the default category and account. Saving validates the form on the UI thread, then
 * sends the new record in the background and, on success, hides the dialog and refreshes the
 * owning main page. A saving flag blocks duplicate submissions while a save is in flight.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using Valnetia.SDK.Future;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;
using Valnetia.ViewModels;
using Valnetia.ViewModels.MyApp.Expense;
using Border = System.Windows.Controls.Border;

namespace Valnetia.Pages.MyApp.Expense
{
    /// <summary>
    /// ExpenseExpendAddDialog.xaml 的交互逻辑
    /// </summary>
    public partial class ExpenseExpendAddDialog : Border
    {

        /// <summary>
        /// Owning page, refreshed after a successful save.
        /// </summary>
        private ExpenseMainPage expenseMainPage; 
        /// <summary>
        /// True while a save is being validated or sent. It is reset on every validation or remote
        /// failure and again on each load, so a reopened dialog can save again.
        /// </summary>
        private bool saving;

        public ExpenseExpendAddDialog(ExpenseMainPage expenseMainPage)
        {
            InitializeComponent();
            this.expenseMainPage = expenseMainPage;
        }

        /// <summary>
        /// The category list depends on the view model's Type, so PrepareAdd has to set Type before
        /// the dialog loads for the matching categories to be requested.
        /// </summary>
        private void ExpenseAddDialog_OnLoaded(Object sender, System.Windows.RoutedEventArgs e)
        {
            this.saving = false;
            ExpenseDetailViewModel expenseDetailViewModel = this.DataContext as ExpenseDetailViewModel;
            // Type is read here on the UI thread, and the captured value is what the background
            // request sends.
            int expenseType = expenseDetailViewModel.Type;

            //同时发出两个请求
            IWorkItemResult expenseConfigWir = FutureUtils.QueueWorkItem(new WorkItemCallback(state =>
            {
                BizVo<List<ExpenseConfigVo>> expenseConfigListBizVo = GBiz.ExpenseConfigService.GetListSimple(expenseType);
                if (expenseConfigListBizVo.Flag)
                {
                    List<ExpenseConfigVo> expenseConfigVoList = expenseConfigListBizVo.Data;
                    // Collection changes are marshalled to the UI thread through
                    // Dispatcher.Invoke, because the work item runs on a worker thread.
                    Dispatcher.Invoke(new System.Action(() =>
                    {
                        expenseDetailViewModel.ExpenseConfigs.Clear();
                        // A successful result with null data still clears the list, leaving it
                        // empty.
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
                    }));
                }

                // The result is returned whether or not it succeeded, so the combining work item
                // below can check its Flag.
                return expenseConfigListBizVo;
            }));

            IWorkItemResult accountWir = FutureUtils.QueueWorkItem(new WorkItemCallback(state =>
            {
                BizVo<List<AccountVo>> accountVoList = GBiz.AccountService.GetSimpleList(1);
                if (accountVoList.Flag)
                {
                    List<AccountVo> accountList = accountVoList.Data;
                    Dispatcher.Invoke(new System.Action(() =>
                    {
                        expenseDetailViewModel.Accounts.Clear();
                        if (accountList != null && accountList.Count > 0)
                        {
                            foreach (AccountVo accountVo in accountList)
                            {
                                AccountViewModel accountViewModel = new AccountViewModel();
                                accountViewModel.Id = accountVo.Id;
                                accountViewModel.Name = accountVo.Name;
                                expenseDetailViewModel.Accounts.Add(accountViewModel);
                            }
                        }
                    }));
                }
                return accountVoList;
            }));

            //同时给出结果

            BusyIndicator.Show();
            // This item combines the two queued results. It uses GetResult on each and only then
            // hides the busy indicator.
            FutureUtils.QueueWorkItem(new Valnetia.SDK.Future.Action(() =>
            {
                BizVo<List<ExpenseConfigVo>> expenseConfigBizVo = expenseConfigWir.GetResult() as BizVo<List<ExpenseConfigVo>>;
                BizVo<List<AccountVo>> accountBizVo = accountWir.GetResult() as BizVo<List<AccountVo>>;
                Dispatcher.Invoke(new System.Action(() =>
                {
                    BusyIndicator.Hide();
                }));

                // Only one failure is reported; if both requests fail, the category error is shown
                // and the account error is not.
                if (!expenseConfigBizVo.Flag)
                {
                    Dispatcher.Invoke(new Func<bool>(() => UIHelper.HandleRemoteResult(expenseConfigBizVo)));
                }
                else if (!accountBizVo.Flag)
                {
                    Dispatcher.Invoke(new Func<bool>(() => UIHelper.HandleRemoteResult(accountBizVo)));
                }
                else
                {
                    // The stored default account id is fetched here on the worker thread, before
                    // switching to the UI thread.
                    string defaultAccountId = GBiz.DataConfigService.GetExpenseExpendAccountId();
                    Dispatcher.Invoke(new System.Action(() =>
                    {
                        // The first category in the list becomes the default Code; with no
                        // categories, Code keeps its reset value.
                        ExpenseConfigViewModel defaultExpenseConfig = expenseDetailViewModel.ExpenseConfigs.FirstOrDefault();
                        if (defaultExpenseConfig != null)
                        {
                            expenseDetailViewModel.Code = defaultExpenseConfig.Id;
                        }
                        AccountViewModel defaultAccount = null;
                        // For a stored id "A2" and accounts A1, A2, A2 is chosen. A blank or
                        // unmatched id falls back to A1. An empty account list leaves AccountId
                        // unchanged.
                        if (!string.IsNullOrWhiteSpace(defaultAccountId))
                        {
                            defaultAccount = expenseDetailViewModel.Accounts.FirstOrDefault(x => x.Id == defaultAccountId);
                        }
                        if (defaultAccount==null)
                        {
                            defaultAccount = expenseDetailViewModel.Accounts.FirstOrDefault();
                        }
                        if (defaultAccount != null)
                        {
                            expenseDetailViewModel.AccountId = defaultAccount.Id;
                        } 
                    }));
                }

            }), WorkItemPriority.Normal);
        }

        //重置数据并设置支出类型
        public void PrepareAdd(int expenseType)
        {
            // Reset clears the previous entry before the new type is set, so Type is not wiped by
            // the reset.
            ExpenseDetailViewModel expenseDetailViewModel = this.DataContext as ExpenseDetailViewModel;
            expenseDetailViewModel.Reset();
            expenseDetailViewModel.Type = expenseType;
        }

        //点击关闭和取消，隐藏对话框
        private void BtnClose_OnClick(Object sender, System.Windows.RoutedEventArgs e)
        {
            DialogHost.Hide("MainDialogHost");
        }

        private void BtnCancel_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            DialogHost.Hide("MainDialogHost");
        }

        private void BtnSave_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // A click while a save is pending is ignored.
            if (this.saving)
            {
                return;
            }
            saving = true;
            ExpenseDetailViewModel expenseDetailViewModel = this.DataContext as ExpenseDetailViewModel;
            if (string.IsNullOrWhiteSpace(expenseDetailViewModel.Code))
            {
                Growl.Error("支出单类型不能为空");
                saving = false;
                return;
            }
            if (expenseDetailViewModel.AddTime == null)
            {
                Growl.Error("支出单业务时间不能为空");
                saving = false;
                return;
            }
            // The amount is kept as text, so it is checked for blank first and then parsed.
            if (string.IsNullOrWhiteSpace(expenseDetailViewModel.Money))
            {
                Growl.Error("支出单金额不能为空");
                saving = false;
                return;
            }
            decimal result;
            // TryParse uses the current culture: "12.5" passes and "abc" is rejected. The later
            // Convert.ToDecimal uses the same culture, so it accepts what passed here.
            if (!decimal.TryParse(expenseDetailViewModel.Money, out result))
            {
                Growl.Error("支出单金额必须是数字");
                saving = false;
                return;
            }
            BusyIndicator.Show();
            FutureUtils.QueueWorkItem(new Valnetia.SDK.Future.Action(() =>
            {
                ExpenseVo expenseVo = new ExpenseVo();
                expenseVo.Code = expenseDetailViewModel.Code;
                expenseVo.Description = expenseDetailViewModel.Description;
                // Only the date part is sent; the time of day is dropped by the format.
                expenseVo.AddTime = expenseDetailViewModel.AddTime.Value.ToString("yyyy-MM-dd");
                expenseVo.Type = expenseDetailViewModel.Type;
                expenseVo.AccountId = expenseDetailViewModel.AccountId;
                expenseVo.AccountName = expenseDetailViewModel.AccountName;
                expenseVo.Money = Convert.ToDecimal(expenseDetailViewModel.Money);
                BizVo saveResult = GBiz.ExpenseService.AddExpense(expenseVo);
                Dispatcher.Invoke(new System.Action(() =>
                {
                    BusyIndicator.Hide();
                }));

                if (!saveResult.Flag)
                {
                    Dispatcher.Invoke(new Func<bool>(() => UIHelper.HandleRemoteResult(saveResult)));
                    // The flag is reset after a failed save so the user can retry. On success it
                    // stays set until the next load.
                    this.saving = false;
                }
                else
                {
                    Dispatcher.Invoke(new System.Action(() =>
                    {
                        DialogHost.Hide("MainDialogHost");
                        Growl.Success("新增成功");
                        // Hiding, notifying and refreshing all run together on the UI thread once
                        // the server accepts the record.
                        expenseMainPage.RefreshData();
                    }));
                }
            }), WorkItemPriority.Normal);
        }
    }
}
