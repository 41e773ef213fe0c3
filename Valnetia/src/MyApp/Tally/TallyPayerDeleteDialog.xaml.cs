/*
 * Confirms deletion of one or more tally payers and asks the remote payer service to remove them.
 * The DataContext supplies the selected view models, and the delete click picks a single or batch
 * removal. The remote call runs on a worker thread, and its result is handed back to the UI
 * thread. On success the dialog host closes and the owning scan page reloads its data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using SeldaTro.Support;
using Valnetia.SDK.Future;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;
using Valnetia.ViewModels.MyApp.Tally;

namespace Valnetia.Pages.MyApp.Tally
{
    public partial class TallyPayerDeleteDialog : Border
    {
        /// <summary>
        /// Page that created this dialog; its RefreshData is called only after a successful
        /// removal.
        /// </summary>
        private TallyPayerScanPage tallyPayeeScanPage;


        public TallyPayerDeleteDialog(TallyPayerScanPage tallyPayeeScanPage)
        {
            InitializeComponent();
            this.tallyPayeeScanPage = tallyPayeeScanPage;
        }

        private void BtnDelete_OnClick(object sender, RoutedEventArgs e)
        {
            // The DataContext must be a List<TallyPayerViewModel>; with anything else the click
            // does nothing.
            var viewModelList = DataContext as List<TallyPayerViewModel>;
            if (viewModelList != null)
            {
                // Exactly one item uses Remove with the id converted to a string; a list of zero
                // or several items goes to RemoveBatch with the raw ids.
                if(viewModelList.Count == 1)
                {
                    var viewModel = viewModelList[0];
                    var id = viewModel.Id;

                    BusyIndicator.Show();
                    // Runs off the UI thread, so every UI change below is marshalled back through
                    // Dispatcher.Invoke.
                    FutureUtils.QueueWorkItem(() =>
                    {
                        var bizRemoteVo = GBiz.TallyPayerService.Remove(Convert.ToString(id));
                        // Hidden before the result is checked, so the busy indicator clears on
                        // both success and failure.
                        Dispatcher.Invoke(() =>
                        {
                            BusyIndicator.Hide();
                        });
                        if (bizRemoteVo.Flag == false)
                        {
                            Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(bizRemoteVo));
                        }
                        else
                        {
                            Dispatcher.Invoke(() =>
                            {
                                Growl.Success("删除成功");
                                DialogHost.Hide("MainDialogHost");
                                tallyPayeeScanPage.RefreshData();
                            });
                        }
                    });
                }
                else
                {
                    // The ids are captured into a list before queueing, so the worker does not
                    // read the view models.
                    var tallyPayeeIdList = viewModelList.Select(x => x.Id).ToList();
                    BusyIndicator.Show();
                    FutureUtils.QueueWorkItem(() =>
                    {
                        var bizRemoteVo = GBiz.TallyPayerService.RemoveBatch(tallyPayeeIdList);
                        this.Dispatcher.Invoke(() =>
                        {
                            BusyIndicator.Hide();
                        });
                        if (bizRemoteVo.Flag == false)
                        {
                            this.Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(bizRemoteVo));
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
                    });
                }
            }
        }

        /// <summary>
        /// Closes the shared host without calling the service, so nothing is removed.
        /// </summary>
        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            DialogHost.Hide("MainDialogHost");
        }
    }
}
