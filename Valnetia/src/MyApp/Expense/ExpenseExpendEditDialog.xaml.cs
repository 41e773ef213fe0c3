/*
 * Loads an existing expense record into an edit dialog and saves changes back through
 * ExpenseService. PrepareEdit must run first: it clears the shared ExpenseDetailViewModel and sets
 * the Type and Id that the Loaded handler reads. On load, three background work items fetch the
 * expense configurations for that type, the account list and the record itself. A fourth item
 * waits on all three before filling the form on the UI thread. Save validates the form on the UI
 * thread, sends the edit from a background item, and on success closes the dialog and refreshes
 * the owning ExpenseMainPage.
 */
using Valnetia.ViewModels.MyApp.Expense;
using Valnetia.ViewModels;
using System;
using System.Collections.Generic;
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
    /// ExpenseExpendEditDialog.xaml 的交互逻辑
    /// </summary>
    public partial class ExpenseExpendEditDialog : Border
    {
        /// <summary>
        /// Page whose data is reloaded after a successful save; supplied once by the constructor.
        /// </summary>
        private ExpenseMainPage expenseMainPage;
        /// <summary>
        /// Set while a save is pending so repeated clicks are ignored. It is cleared by a
        /// validation failure, a failed save or the next Loaded event, but not by a successful
        /// save.
        /// </summary>
        private bool saving = false;
        public ExpenseExpendEditDialog(ExpenseMainPage expenseMainPage)
        {
            this.InitializeComponent();
            this.expenseMainPage = expenseMainPage;
        }

        /// <summary>
        /// Clears the saving flag first, so a save that succeeded before the dialog closed does not
        /// block saving when it loads again.
        /// </summary>
        private void ExpenseDetailDialog_OnLoaded(object sender, RoutedEventArgs e)
        {
            saving = false;
            ExpenseDetailViewModel expenseDetailViewModel = this.DataContext as ExpenseDetailViewModel;
            // Read on the UI thread before queueing, so the configuration query uses the type set
            // by PrepareEdit and not the Type later copied from the loaded record.
            int expenseType = expenseDetailViewModel.Type;

            //首先查询费用配置档案
            IWorkItemResult expenseConfigWir = FutureUtils.QueueWorkItem(new WorkItemCallback(state => {
                BizVo<List<ExpenseConfigVo>> expenseConfigBizVo = GBiz.ExpenseConfigService.GetListSimple(expenseType);
                if (expenseConfigBizVo.Flag)
                {
                    List<ExpenseConfigVo> expenseConfigVoList = expenseConfigBizVo.Data;
                    // Invoke blocks until the list is rebuilt on the UI thread, so ExpenseConfigs
                    // is already filled when this item returns its result. A failed query leaves
                    // the old list untouched, and a null Data just empties it.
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
                    // Same pattern as the configurations: Accounts is replaced synchronously on
                    // the UI thread before the result is returned, and a failed query leaves it as
                    // it was.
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
            //再查询损益单
            IWorkItemResult loadWir = FutureUtils.QueueWorkItem(new WorkItemCallback(state =>
            {
                // Returns the raw result without touching the view model; the waiting item below
                // checks its Flag.
                return GBiz.ExpenseService.GetDetail(expenseDetailViewModel.Id);
            }));
            BusyIndicator.Show();
            // Queued at Immediate priority, this item blocks on GetResult for each of the three
            // items, so the form is filled only after all three queries have finished.
            FutureUtils.QueueWorkItem(new SDK.Future.Action(() =>
            {
                BizVo<List<ExpenseConfigVo>> expenseConfigBizVo = expenseConfigWir.GetResult() as BizVo<List<ExpenseConfigVo>>;
                BizVo<List<AccountVo>> accountBizVo = accountWir.GetResult() as BizVo<List<AccountVo>>;
                BizVo<ExpenseVo> loadBizVo = loadWir.GetResult() as BizVo<ExpenseVo>;
                
                // The busy indicator is hidden whatever the outcome, before any error is shown.
                this.Dispatcher.Invoke(() => {
                    BusyIndicator.Hide();
                    
                });
                // Failures are checked in a fixed order: configurations, then accounts, then the
                // record. Only the first failing result is shown, and the form is left unfilled.
                if (!expenseConfigBizVo.Flag)
                {
                    this.Dispatcher.Invoke(()=> {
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
                if (!loadBizVo.Flag)
                {
                    this.Dispatcher.Invoke(() => {
                        return UIHelper.HandleRemoteResult(loadBizVo);
                    });
                    return;
                }
                ExpenseVo expenseVo = loadBizVo.Data;
                // Copies the record into the view model on the UI thread. Money becomes a string
                // again, the same form the save handler parses. DateTime.Parse throws if AddTime
                // is not a parseable date string.
                this.Dispatcher.Invoke(()=>{
                    expenseDetailViewModel.Code = expenseVo.Code;
                    expenseDetailViewModel.Name = expenseVo.Name;
                    expenseDetailViewModel.Icon = expenseVo.Icon;
                    expenseDetailViewModel.Code = expenseVo.Code;
                    expenseDetailViewModel.Type = expenseVo.Type;
                    expenseDetailViewModel.Description = expenseVo.Description;
                    expenseDetailViewModel.AccountId = expenseVo.AccountId;
                    expenseDetailViewModel.AccountName = expenseVo.AccountName;
                    expenseDetailViewModel.Money = Convert.ToString(expenseVo.Money);
                    expenseDetailViewModel.AddTime = DateTime.Parse(expenseVo.AddTime);
                });
            }), SDK.Future.WorkItemPriority.Immediate);

        }

          /// <summary>
          /// Must run before the dialog is shown. Reset clears values left from an earlier use, and
          /// the Type and Id set here drive all three loads.
          /// </summary>
          public void PrepareEdit(ExpenseViewModel expenseViewModel)
        {
            ExpenseDetailViewModel expenseDetailViewModel = this.DataContext as ExpenseDetailViewModel;
            expenseDetailViewModel.Reset();
            expenseDetailViewModel.Type = expenseViewModel.Type;
            expenseDetailViewModel.Id = expenseViewModel.Id;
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
            // Guards against a second click while a save is in progress. Every early return below
            // clears the flag again, so the user can correct the form and retry.
            if (saving)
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
            if (!expenseDetailViewModel.AddTime.HasValue)
            {
                Growl.Error("支出单业务时间不能为空");
                saving = false;
                return;
            }
            if (string.IsNullOrWhiteSpace(expenseDetailViewModel.Money))
            {
                Growl.Error("支出单金额不能为空");
                saving = false;
                return;
            }
            decimal money;
            // TryParse uses the current culture; under en-US, "12.50" gives 12.50m, while "abc"
            // stops the save with an error.
            if (!decimal.TryParse(expenseDetailViewModel.Money,out money))
            {
                Growl.Error("支出单金额必须是数字");
                saving = false;
                return;
            }
            BusyIndicator.Show();
            FutureUtils.QueueWorkItem(new SDK.Future.Action(() => {
                ExpenseVo expenseVo = new ExpenseVo();
                // The Id set by PrepareEdit tells EditExpense which record to update.
                expenseVo.Id = expenseDetailViewModel.Id;
                expenseVo.Code = expenseDetailViewModel.Code;
                expenseVo.Description = expenseDetailViewModel.Description;
                // Only the date part is sent; the time of day in AddTime is dropped by the
                // yyyy-MM-dd format.
                expenseVo.AddTime = expenseDetailViewModel.AddTime.Value.ToString("yyyy-MM-dd");
                expenseVo.Type = expenseDetailViewModel.Type;
                expenseVo.AccountId = expenseDetailViewModel.AccountId;
                expenseVo.AccountName = expenseDetailViewModel.AccountName;
                expenseVo.Money = money;
                BizVo bizVo = GBiz.ExpenseService.EditExpense(expenseVo);
                this.Dispatcher.Invoke(() => {
                    BusyIndicator.Hide();
                });
                // On failure the dialog stays open with its input, and saving is cleared so the
                // user can try again.
                if (!bizVo.Flag)
                {
                    this.Dispatcher.Invoke(() => {
                        return UIHelper.HandleRemoteResult(bizVo);
                    });
                    saving = false;
                    return;
                }
                // On success saving stays set, so later clicks are ignored until the next Loaded
                // event. The dialog closes and the main page reloads its list.
                this.Dispatcher.Invoke(() => {
                    DialogHost.Hide("MainDialogHost");
                    Growl.Success("修改成功");
                    expenseMainPage.RefreshData();
                });

            }), SDK.Future.WorkItemPriority.Immediate);
            
            
        }
    }
}
