/*
 * Confirms and carries out the deletion of the expenses held in the DataContext list, then
 * refreshes whichever view opened the dialog. A one-item list goes through the single Remove call,
 * and a list of any other length goes through RemoveBatch. Both paths run the remote call on a
 * FutureUtils worker and send every UI change back through Dispatcher.Invoke. After a successful
 * delete, the shared MainDialogHost is closed and Own decides the follow-up: an ExpenseMainPage
 * reloads its data, and an ExpenseInfoDialog closes itself and refreshes its main page.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using Valnetia.SDK.Future;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;
using Valnetia.ViewModels.MyApp.Expense;

namespace Valnetia.Pages.MyApp.Expense
{
    public partial class ExpenseDeleteDialog
    {
        public ExpenseDeleteDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Holds the opener, used for the refresh after a delete. Only an ExpenseMainPage or an
        /// ExpenseInfoDialog value triggers a refresh; any other value, including null, just closes
        /// the dialog.
        /// </summary>
        public object Own { get; set; }

        private void BtnDelete_OnClick(object sender, RoutedEventArgs e)
        {
            var itemList = this.DataContext as List<ExpenseViewModel>;
            if (itemList != null && itemList.Count == 1)
            {
                // The id is read on the UI thread, so the worker lambda below only captures a
                // plain value and never touches the view model.
                var expenseId = itemList[0].Id;
                BusyIndicator.Show();
                FutureUtils.QueueWorkItem(() =>
                {
                    var removeBizVo = GBiz.ExpenseService.Remove(expenseId);
                    // The busy indicator is hidden before the outcome is checked, so it disappears
                    // on both failure and success.
                    Dispatcher.Invoke(() => { BusyIndicator.Hide(); });

                    if (!removeBizVo.Flag)
                    {
                        Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(removeBizVo));
                        return;
                    }

                    Dispatcher.Invoke(() =>
                    {
                        Growl.Success("删除成功");
                        DialogHost.Hide("MainDialogHost");

                        // The main page is checked first and returns, so at most one refresh path
                        // runs for a given owner.
                        var expenseMainPage = Own as ExpenseMainPage;
                        if (expenseMainPage != null)
                        {
                            expenseMainPage.RefreshData();
                            return;
                        }

                        var expenseInfoDialog = Own as ExpenseInfoDialog;
                        if (expenseInfoDialog != null)
                        {
                            expenseInfoDialog.RefreshMainAndClose();
                        }
                    });
                });
            }
            else
            {
                // Ids are collected on the UI thread before queueing, so the batch call works on a
                // fixed snapshot of the selection.
                var expenseIdList = itemList.Select(x => x.Id).ToList();
                BusyIndicator.Show();
                FutureUtils.QueueWorkItem(() =>
                {
                    var removeBizVo = GBiz.ExpenseService.RemoveBatch(expenseIdList);
                    Dispatcher.Invoke(() => { BusyIndicator.Hide(); });

                    if (!removeBizVo.Flag)
                    {
                        Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(removeBizVo));
                        return;
                    }

                    Dispatcher.Invoke(() =>
                    {
                        Growl.Success("删除成功");
                        DialogHost.Hide("MainDialogHost");

                        var expenseMainPage = Own as ExpenseMainPage;
                        if (expenseMainPage != null)
                        {
                            expenseMainPage.RefreshData();
                            return;
                        }

                        var expenseInfoDialog = Own as ExpenseInfoDialog;
                        if (expenseInfoDialog != null)
                        {
                            expenseInfoDialog.RefreshMainAndClose();
                        }
                    });
                });
            }
        }


        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            DialogHost.Hide("MainDialogHost");
        }
    }
}
