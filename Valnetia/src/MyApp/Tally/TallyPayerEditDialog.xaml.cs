/*
 * Edits one payer record bound through a TallyPayerDetailViewModel DataContext. PrepareEdit resets
 * that view model and sets its Id; the Loaded handler then queues two background jobs, one filling
 * Accounts and one fetching the record, which waits on the first before writing fields. Save
 * validates name, optional phone and money on the UI thread, sends the record to Edit, then closes
 * and refreshes the owning list. Print sends the current form values without saving them. The
 * saving flag blocks repeat save clicks until validation or the server rejects the data, or the
 * dialog loads again.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using SeldaTro;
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
    /// TallyPayerEditDialog.xaml 的交互逻辑
    /// </summary>
    public partial class TallyPayerEditDialog : Border
    {
        /// <summary>
        /// List page that opened the dialog; RefreshData is called on it after a successful save.
        /// </summary>
        private TallyPayerScanPage tallyPayeeScanPage;

        public TallyPayerEditDialog(TallyPayerScanPage tallyPayeeScanPage)
        {
            InitializeComponent();
            this.tallyPayeeScanPage = tallyPayeeScanPage;
        }

        private void TallyPayerDetailDialog_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Reset on each load so a flag left set by an earlier save does not block this one.
            saving = false;
            TallyPayerDetailViewModel tallyPayeeDetailViewModel = this.DataContext as TallyPayerDetailViewModel;
            // The Id must already be set, through PrepareEdit, before the dialog loads.
            long tallyPayeeId = tallyPayeeDetailViewModel.Id;
            // The account job starts first; its IWorkItemResult lets the detail job wait for it.
            IWorkItemResult accountWir = FutureUtils.QueueWorkItem(state =>
            {
                BizVo<List<AccountVo>> accountBizVo = GBiz.AccountService.GetSimpleList(1);
                if (accountBizVo.Flag)
                {
                    List<AccountVo> accountVoList = accountBizVo.Data;
                    this.Dispatcher.Invoke(() =>
                    {
                        // On success the list is cleared before refilling, so repeated loads do
                        // not stack entries; a null or empty result leaves it empty.
                        tallyPayeeDetailViewModel.Accounts.Clear();
                        if (accountVoList != null && accountVoList.Count > 0)
                        {
                            foreach (AccountVo accountVo in accountVoList)
                            {
                                AccountViewModel model = new AccountViewModel();
                                model.Id = accountVo.Id;
                                model.Name = accountVo.Name;
                                tallyPayeeDetailViewModel.Accounts.Add(model);
                            }
                        }
                    });
                }
                // Returned so the detail job can read Flag through GetResult.
                return accountBizVo;
            });
            BusyIndicator.Show();
            FutureUtils.QueueWorkItem(() =>
            {
                BizVo<TallyPayerVo> tallyPayeeBizVo = GBiz.TallyPayerService.GetDetail(Convert.ToString(tallyPayeeId));
                // Blocks this worker until the account job finishes, so detail fields are written
                // after Accounts has been refilled.
                object accountObj = accountWir.GetResult();
                BizVo<List<AccountVo>> accountBizVo = accountObj as BizVo<List<AccountVo>>;
                this.Dispatcher.Invoke(() =>
                {
                    BusyIndicator.Hide();
                });
                // An account failure is reported first; if both calls failed only that one is
                // shown and no field is filled.
                if (!accountBizVo.Flag)
                {
                    this.Dispatcher.Invoke(() =>
                    {
                        return UIHelper.HandleRemoteResult(accountBizVo);
                    });
                }
                else if (!tallyPayeeBizVo.Flag)
                {
                    this.Dispatcher.Invoke(() =>
                    {
                        return UIHelper.HandleRemoteResult(tallyPayeeBizVo);
                    });
                }
                else
                {
                    TallyPayerVo tallyPayeeVo = tallyPayeeBizVo.Data;
                    this.Dispatcher.Invoke(() =>
                    {
                        // Null TraderId and Money become 0; Money is kept as text for the edit box
                        // and parsed again on save or print.
                        tallyPayeeDetailViewModel.TraderId = tallyPayeeVo.TraderId ?? 0;
                        tallyPayeeDetailViewModel.TraderName = tallyPayeeVo.TraderName;
                        tallyPayeeDetailViewModel.TraderPhone = tallyPayeeVo.TraderPhone;
                        // TraderTime arrives as text and is parsed here; save writes it back as
                        // yyyy-MM-dd.
                        tallyPayeeDetailViewModel.TraderTime = DateTime.Parse(tallyPayeeVo.TraderTime);
                        tallyPayeeDetailViewModel.Money = Convert.ToString(tallyPayeeVo.Money ?? 0);
                        tallyPayeeDetailViewModel.AccountId = tallyPayeeVo.AccountId;
                        tallyPayeeDetailViewModel.AccountName = tallyPayeeVo.AccountName;
                        tallyPayeeDetailViewModel.Remark = tallyPayeeVo.Remark;
                        tallyPayeeDetailViewModel.AddTime = tallyPayeeVo.AddTime;
                        tallyPayeeDetailViewModel.LastUpdateTime = tallyPayeeVo.LastUpdateTime;
                        TxtName.Focus();
                    });
                }
            }, WorkItemPriority.Highest);
        }

        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            DialogHost.Hide("MainDialogHost");
        }

        /// <summary>
        /// True from a save click until validation fails, the server rejects the edit, or the
        /// dialog loads again; while true, save clicks return at once.
        /// </summary>
        private bool saving;

        /// <summary>
        /// Sends the form's current values to Print without saving; only the money is checked,
        /// there is no busy indicator and success shows nothing.
        /// </summary>
        private void BtnPrint_Click(object sender, RoutedEventArgs e)
        {
            TallyPayerDetailViewModel detailViewModel = this.DataContext as TallyPayerDetailViewModel;
            decimal money = 0m;
            if (!decimal.TryParse(detailViewModel.Money, out money))
            {
                Growl.Error("付款金额不是正确的数字");
                saving = false;
                return;
            }
            FutureUtils.QueueWorkItem(() =>
            {
                TallyPayerPrintVo printVo = new TallyPayerPrintVo();
                printVo.TraderName = detailViewModel.TraderName;
                printVo.TraderPhone = detailViewModel.TraderPhone;
                printVo.Remark = detailViewModel.Remark;
                printVo.AccountId = detailViewModel.AccountId;
                printVo.AccountName = detailViewModel.AccountName;
                printVo.Money = money;
                printVo.TraderTime = detailViewModel.TraderTime;
                BizVo bizVo = GBiz.TallyPayerService.Print(printVo);
                if (!bizVo.Flag)
                {
                    this.Dispatcher.Invoke(() =>
                    {
                        return UIHelper.HandleRemoteResult(bizVo);
                    });
                }
            }, WorkItemPriority.Highest);
        }

        private void BtnSave_Click(object sender, RoutedEventArgs e)
        {
            // Stops a second click from sending another Edit while one is in flight.
            if (saving)
            {
                return;
            }
            saving = true;
            TallyPayerDetailViewModel detailViewModel = this.DataContext as TallyPayerDetailViewModel;
            // Read on the UI thread before queuing; the worker uses these locals.
            string traderName = detailViewModel.TraderName;
            string traderPhone = detailViewModel.TraderPhone;
            if (string.IsNullOrWhiteSpace(traderName))
            {
                Growl.Error("客户名称不能为空");
                saving = false;
                return;
            }
            // Phone is optional; only a non-blank value is passed to CheckUtils.CheckPhone.
            if (!string.IsNullOrWhiteSpace(traderPhone) && !CheckUtils.CheckPhone(traderPhone))
            {
                Growl.Error("联系电话格式不正确");
                saving = false;
                return;
            }
            decimal money = 0m;
            // decimal.TryParse uses the current culture: "12.50" gives 12.50m, while "abc" or an
            // empty box stops the save here.
            if (!decimal.TryParse(detailViewModel.Money, out money))
            {
                Growl.Error("付款金额不是正确的数字");
                saving = false;
                return;
            }
            BusyIndicator.Show();
            FutureUtils.QueueWorkItem(() =>
            {
                TallyPayerVo tallyPayeeVo = new TallyPayerVo();
                // Id set by PrepareEdit tells Edit which record to update.
                tallyPayeeVo.Id = detailViewModel.Id;
                tallyPayeeVo.TraderName = traderName;
                tallyPayeeVo.TraderPhone = traderPhone;
                tallyPayeeVo.Remark = detailViewModel.Remark;
                tallyPayeeVo.AccountId = detailViewModel.AccountId;
                tallyPayeeVo.Money = money;
                // Only the date is sent; any time part of TraderTime is dropped.
                tallyPayeeVo.TraderTime = detailViewModel.TraderTime.ToString("yyyy-MM-dd");
                BizVo bizVo = GBiz.TallyPayerService.Edit(tallyPayeeVo);
                this.Dispatcher.Invoke(() =>
                {
                    BusyIndicator.Hide();
                });
                if (!bizVo.Flag)
                {
                    this.Dispatcher.Invoke(() =>
                    {
                        return UIHelper.HandleRemoteResult(bizVo);
                    });
                    // Cleared on the worker after the error is queued, so the user can correct the
                    // form and retry.
                    saving = false;
                }
                else
                {
                    this.Dispatcher.Invoke(() =>
                    {
                        // Closes before refreshing; saving stays true until the next load resets
                        // it.
                        DialogHost.Hide("MainDialogHost");
                        Growl.Success("修改成功");
                        tallyPayeeScanPage.RefreshData();
                    });
                }
            }, WorkItemPriority.Highest);
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogHost.Hide("MainDialogHost");
        }

        /// <summary>
        /// Call before the dialog is shown: clears the detail view model and sets the Id that the
        /// Loaded handler fetches; DataContext must already be a TallyPayerDetailViewModel.
        /// </summary>
        public void PrepareEdit(TallyPayerViewModel tallyPayeeViewModel)
        {
            TallyPayerDetailViewModel detailViewModel = this.DataContext as TallyPayerDetailViewModel;
            detailViewModel.Reset();
            detailViewModel.Id = tallyPayeeViewModel.Id;
        }
    }
}
