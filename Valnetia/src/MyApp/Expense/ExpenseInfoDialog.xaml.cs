/*
 * Shows a read-only summary of one expense and lets the user delete or edit it. On Loaded, it
 * fetches the record by the view model's Id on a worker and copies the result into the
 * ExpenseInfoViewModel on the UI thread, choosing income or payment labels by Type. Delete and
 * edit are handed to the ExpenseMainPage given at construction. RefreshMainAndClose is what
 * ExpenseDeleteDialog calls when this dialog is its Own: it closes MainDialogHost and reloads the
 * page.
 */
using System.Collections.Generic;
using System.Windows;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using Valnetia.SDK.Future;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;
using Valnetia.ViewModels.MyApp.Expense;

namespace Valnetia.Pages.MyApp.Expense
{
    public partial class ExpenseInfoDialog
    {
        private readonly ExpenseMainPage expenseMainPage;

        public ExpenseInfoDialog(ExpenseMainPage expenseMainPage)
        {
            InitializeComponent();
            this.expenseMainPage = expenseMainPage;
        }


        private void ExpenseInfoDialog_OnLoaded(object sender, RoutedEventArgs e)
        {
            var expenseInfoViewModel = DataContext as ExpenseInfoViewModel;

            BusyIndicator.Show();
            FutureUtils.QueueWorkItem(() =>
            {
                var bizVo = GBiz.ExpenseService.GetDetail(expenseInfoViewModel.Id);
                // The busy indicator is hidden before the outcome is checked, so failure and
                // success both clear it.
                Dispatcher.Invoke(() => { BusyIndicator.Hide(); });

                if (!bizVo.Flag)
                {
                    // On failure the view model keeps whatever it held before, and the labels are
                    // not switched.
                    Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(bizVo));
                    return;
                }

                var expenseVo = bizVo.Data;
                Dispatcher.Invoke(() =>
                {
                    expenseInfoViewModel.Code = expenseVo.Code;
                    expenseInfoViewModel.Name = expenseVo.Name;
                    expenseInfoViewModel.Icon = expenseVo.Icon;
                    expenseInfoViewModel.Code = expenseVo.Code;
                    expenseInfoViewModel.Type = expenseVo.Type;
                    expenseInfoViewModel.Description = expenseVo.Description;
                    expenseInfoViewModel.Money = expenseVo.Money;
                    expenseInfoViewModel.UserName = expenseVo.UserName;
                    expenseInfoViewModel.AddTime = expenseVo.AddTime;
                    expenseInfoViewModel.AccountId = expenseVo.AccountId;
                    expenseInfoViewModel.AccountName = expenseVo.AccountName;

                    // Only Type 2 gets the receiving and income labels; every other Type shows the
                    // paying and expense labels.
                    if (expenseInfoViewModel.Type == 2)
                    {
                        TxtBlkAccountHintLabel.Text = "收款方式：";
                        TxtBlkMoneyHint.Text = "收入金额：";
                    }
                    else
                    {
                        TxtBlkAccountHintLabel.Text = "付款方式：";
                        TxtBlkMoneyHint.Text = "支出金额：";
                    }
                });
            });
        }


        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            DialogHost.Hide("MainDialogHost");
        }


        private void BtnDelete_Click(object sender, RoutedEventArgs e)
        {
            var expenseInfoViewModel = DataContext as ExpenseInfoViewModel;
            // The single record is wrapped in a one-item list, which routes ExpenseDeleteDialog to
            // its single Remove path.
            var list = new List<ExpenseViewModel>()
            {
                expenseInfoViewModel.ExpenseViewModel
            };
            // This dialog is passed as the owner, so a successful delete can come back through
            // RefreshMainAndClose.
            expenseMainPage.Delete(this, list);
        }


        private void BtnEdit_Click(object sender, RoutedEventArgs e)
        {
            var expenseInfoViewModel = DataContext as ExpenseInfoViewModel;
            DialogHost.Hide("MainDialogHost");
            expenseMainPage.Edit(expenseInfoViewModel.ExpenseViewModel);
        }


        /// <summary>
        /// Closes this dialog and reloads the main page list, so the deleted record no longer
        /// appears.
        /// </summary>
        public void RefreshMainAndClose()
        {
            DialogHost.Hide("MainDialogHost");
            expenseMainPage.RefreshData();
        }
    }
}
