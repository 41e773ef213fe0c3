/*
 * Confirms and performs deletion of payee records passed in as a List<TallyPayeeViewModel> through
 * DataContext. A single record goes to Remove with its id as a string; more go to RemoveBatch with
 * the id list. Both calls run on a background work item behind the busy indicator, and every UI
 * step is marshalled back through Dispatcher.Invoke. On success the dialog host is hidden and the
 * scan page given to the constructor reloads its data; on failure the dialog stays open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using SeldaTro;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using Valnetia.SDK.Future;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;
using Valnetia.ViewModels;
using Valnetia.ViewModels.MyApp.Tally;

namespace Valnetia.Pages.MyApp.Tally
{
    /// <summary>
    /// TallyPayeeDeleteDialog.xaml 的交互逻辑
    /// </summary>
    public partial class TallyPayeeDeleteDialog : Border
    {
        /// <summary>
        /// Page that opened the dialog; its RefreshData runs after a successful delete.
        /// </summary>
        private TallyPayeeScanPage tallyPayeeScanPage;

        public TallyPayeeDeleteDialog(TallyPayeeScanPage tallyPayeeScanPage)
        {
            InitializeComponent();
            this.tallyPayeeScanPage = tallyPayeeScanPage;
        }

        private void BtnDelete_OnClick(object sender, RoutedEventArgs e)
        {
            // Any other DataContext makes the click do nothing; an empty list takes the batch
            // branch with no ids.
            List<TallyPayeeViewModel> tallyPayeeViewModelList = this.DataContext as List<TallyPayeeViewModel>;
            if (tallyPayeeViewModelList != null)
            {
                if (tallyPayeeViewModelList.Count == 1)
                {
                    TallyPayeeViewModel tallyPayeeViewModel = tallyPayeeViewModelList[0];
                    // Captured before queuing so the background work reads a plain value instead
                    // of the view model.
                    long tallyPayeeId = tallyPayeeViewModel.Id;
                    BusyIndicator.Show();
                    FutureUtils.QueueWorkItem(() =>
                    {
                        BizVo bizVo = GBiz.TallyPayeeService.Remove(Convert.ToString(tallyPayeeId));
                        // Runs on a worker thread; the indicator is hidden before either outcome
                        // is reported.
                        this.Dispatcher.Invoke(() =>
                        {
                            BusyIndicator.Hide();
                        });
                        if (!bizVo.Flag)
                        {
                            this.Dispatcher.Invoke(() =>
                            {
                                // Server failure is reported and the dialog stays open for a retry
                                // or close.
                                return UIHelper.HandleRemoteResult(bizVo);
                            });
                        }
                        else
                        {
                            this.Dispatcher.Invoke(() =>
                            {
                                Growl.Success("删除成功");
                                // Closes the dialog, then reloads the owner's list, both on the UI
                                // thread.
                                DialogHost.Hide("MainDialogHost");
                                tallyPayeeScanPage.RefreshData();
                            });
                        }
                    }, WorkItemPriority.Highest);
                }
                else
                {
                    // Ids are projected on the UI thread so the worker only sees the finished
                    // list.
                    List<long> tallyPayeeIdList = tallyPayeeViewModelList.Select(x => x.Id).ToList();
                    BusyIndicator.Show();
                    FutureUtils.QueueWorkItem(() =>
                    {
                        BizVo bizVo = GBiz.TallyPayeeService.RemoveBatch(tallyPayeeIdList);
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
                        }
                        else
                        {
                            this.Dispatcher.Invoke(() =>
                            {
                                Growl.Success("删除成功");
                                DialogHost.Hide("MainDialogHost");
                                tallyPayeeScanPage.RefreshData();
                            });
                        }
                    }, WorkItemPriority.Highest);
                }
            }
        }

        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            // Closes without deleting anything.
            DialogHost.Hide("MainDialogHost");
        }
    }
}
