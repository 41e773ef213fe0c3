/*
 * Drives a dialog that adds or edits an account. A caller first runs PrepareAddAccount or
 * PrepareEditAccount: each resets the AccountDetailViewModel held in DataContext, sets ActionMode
 * and loads the enabled-state options through a service on a background task. Saving copies the
 * view-model fields into an AccountVo, checks the name, then calls the add or edit service off the
 * UI thread. A continuation on the UI context hides the dialog, shows a message and refreshes the
 * owning page. The saving flag blocks a second submit while a save is running.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.Eventing.Reader;
using System.Resources;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;
using Valnetia.ViewModels;
using Valnetia.ViewModels.Manage.Account;

namespace Valnetia.Pages.Manage.Account
{
    public partial class AccountDetailDialog
    {
        /// <summary>
        /// The owning page, whose RefreshData runs after a save succeeds.
        /// </summary>
        private AccountMainPage accountMainPage;
        /// <summary>
        /// True while a save is running. It is cleared on load, on a failed name check and in the
        /// save continuations.
        /// </summary>
        private bool saving;

        public AccountDetailDialog(AccountMainPage accountMainPage)
        {
            InitializeComponent();
            this.accountMainPage = accountMainPage;
        }

        private void AccountDetailDialog_OnLoaded(object sender, RoutedEventArgs e)
        {
            // The add path leaves the flag set after a success, so each load must clear it.
            saving = false;
            TxtName.Focus();
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Hides the dialog by host name. Save and close use the same name.
            DialogHost.Hide("MainDialogHost");
        }

        private void BtnSaveAccount_Click(object sender, RoutedEventArgs e)
        {
            if (saving)
            {
                return;
            }

            saving = true;

            // Everything below assumes DataContext is an AccountDetailViewModel, since the cast
            // uses as.
            AccountDetailViewModel accountDetailViewModel = this.DataContext as AccountDetailViewModel;

            AccountVo accountVo=new AccountVo();
            accountVo.Id = accountDetailViewModel.Id;
            accountVo.Name = accountDetailViewModel.Name;
            accountVo.Description = accountDetailViewModel.Description;
            // Enabled is a string in the view model, so "1" becomes 1 here.
            accountVo.Enabled = Convert.ToInt32(accountDetailViewModel.Enabled);

            // The name is checked before any service call. The flag is cleared so the user can fix
            // the name and save again.
            if (string.IsNullOrWhiteSpace(accountVo.Name))
            {
                Growl.Error("支付名称不能为空");
                saving = false;
                return;
            }

            BusyIndicator.Show();

            // PrepareAddAccount sets mode 0. Any other value, such as the 1 set by
            // PrepareEditAccount, runs an edit.
            if (accountDetailViewModel.ActionMode == 0)
            {
                // The service call runs off the UI thread. The continuation is scheduled on the
                // captured synchronization context, so it can touch controls and the view model.
                Task.Run(() => GBiz.AccountService.AddAccount(accountVo)).ContinueWith(task =>
                {
                    BusyIndicator.Hide();
                    if (task.IsCompleted)
                    {
                        var bizVo = task.Result;
                        if (!bizVo.Flag)
                        {
                            UIHelper.HandleRemoteResult(bizVo);
                            // A failed add clears the flag for a retry. A successful add hides the
                            // dialog with the flag still set.
                            saving = false;
                            return;
                        }

                        DialogHost.Hide("MainDialogHost");
                        Growl.Success("新增成功");

                        accountMainPage.RefreshData();
                    }
                }, TaskScheduler.FromCurrentSynchronizationContext());
            }
            else
            {
                Task.Run(() => GBiz.AccountService.EditAccount(accountVo)).ContinueWith(task =>
                {
                    BusyIndicator.Hide();
                    // The edit path clears the flag before the result is checked, so both outcomes
                    // allow another save.
                    saving = false;
                    if (task.IsCompleted)
                    {
                        var bizVo = task.Result;
                        if (!bizVo.Flag)
                        {
                            UIHelper.HandleRemoteResult(bizVo);
                            return;
                        }

                        DialogHost.Hide("MainDialogHost");
                        Growl.Success("修改支付方式成功");

                        accountMainPage.RefreshData();
                    }
                }, TaskScheduler.FromCurrentSynchronizationContext());
            }
        }


        /// <summary>
        /// Returns the service task itself, not the continuation that fills EnabledCollection.
        /// </summary>
        private Task<Dictionary<string, int>> LoadEnabledData()
        {
            AccountDetailViewModel  accountDetailViewModel = this.DataContext as AccountDetailViewModel;

            Task<Dictionary<string, int>> task = Task.Run(() => GBiz.DataConstantService.GetEnableDictionary());
            task.ContinueWith(t =>
            {
                if (t.IsCompleted)
                {
                    // The options are added only while the collection is empty, so later loads add
                    // no duplicates.
                    if (accountDetailViewModel.EnabledCollection.Count == 0)
                    {
                        foreach (var dict in t.Result)
                        {
                            DataValueViewModel dataValueViewModel = new DataValueViewModel();
                            dataValueViewModel.DataName = dict.Key;
                            // Integer values are stored as strings, for example 1 becomes "1", so
                            // they match the string Enabled property.
                            dataValueViewModel.DataValue = Convert.ToString(dict.Value);
                            accountDetailViewModel.EnabledCollection.Add(dataValueViewModel);
                        }
                    }
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());

            return task;
        }


        public void PrepareAddAccount()
        {
            TblTitle.Text = "新增支付账户";
            AccountDetailViewModel accountDetailViewModel = this.DataContext as AccountDetailViewModel;
            accountDetailViewModel.Reset();
            accountDetailViewModel.ActionMode = 0;

            LoadEnabledData().ContinueWith(t =>
            {
                // A new account defaults to "1" once the options load has finished.
                accountDetailViewModel.Enabled = "1";
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        public void PrepareEditAccount(string id)
        {
            TblTitle.Text = "编辑支付账户";
            AccountDetailViewModel accountDetailViewModel = this.DataContext as AccountDetailViewModel;
            accountDetailViewModel.Reset();
            accountDetailViewModel.ActionMode = 1;

            // The options load and the detail request both start before the wait, so they run at
            // the same time.
            Task<Dictionary<string, int>> loadEnabledDataTask = LoadEnabledData();

            Task<BizVo<AccountVo>> accountDetailTask = Task.Run(() => GBiz.AccountService.GetAccountDetail(id)); ;
            BusyIndicator.Show();

            // Waits for both tasks, so the options exist before Enabled is set from the loaded
            // account.
            Task.WhenAll(loadEnabledDataTask, accountDetailTask).ContinueWith(task =>
            {
                BusyIndicator.Hide();
                if (task.IsCompleted)
                {
                    var bizVo = accountDetailTask.Result;
                    if (!bizVo.Flag)
                    {
                        UIHelper.HandleRemoteResult(bizVo);
                        return;
                    }
                    var accountVo = bizVo.Data;
                    accountDetailViewModel.Id = accountVo.Id;
                    accountDetailViewModel.Name = accountVo.Name;
                    accountDetailViewModel.Description = accountVo.Description;
                    // The integer flag becomes a string, for example 0 becomes "0", to match the
                    // option values.
                    accountDetailViewModel.Enabled = Convert.ToString(accountVo.Enabled);

                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            DialogHost.Hide("MainDialogHost");
        }
    }
}
