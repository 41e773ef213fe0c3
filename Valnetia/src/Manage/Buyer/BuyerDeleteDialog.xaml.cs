/*
 * Removes the buyer bound as DataContext: the delete button passes its Id to the buyer service on
 * a worker thread, then either reports the service's failure or closes MainDialogHost and
 * refreshes the owning buyer page.
 */
using System.Threading.Tasks;
using System.Windows;
using SeldaTro.Support;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;
using Valnetia.ViewModels;
using SeldaTro.Model.Vo;

namespace Valnetia.Pages.Manage.Buyer
{
    public partial class BuyerDeleteDialog
    {
        /// <summary>
        /// Page that opened the dialog; its list is reloaded after a successful delete.
        /// </summary>
        private readonly BuyerMainPage buyerMainPage;
        public BuyerDeleteDialog(BuyerMainPage buyerMainPage)
        {
            InitializeComponent();
            this.buyerMainPage = buyerMainPage;
        }

        private void BtnDeleteBuyer_Click(object sender, RoutedEventArgs e)
        {
            BuyerViewModel buyerViewModel = DataContext as BuyerViewModel;
            // The continuation is scheduled on the synchronization context current at click time,
            // so the dialog, toast and page refresh run on the UI thread.
            Task.Run(() => GBiz.BuyerService.RemoveBuyer(buyerViewModel.Id))
                .ContinueWith((task) =>
                {
                    if (task.IsCompleted)
                    {
                        BizVo result = task.Result;
                        if (!result.Flag)
                        {
                            UIHelper.HandleRemoteResult(result);
                            return;
                        }
                        DialogHost.Hide("MainDialogHost");
                        Growl.Success("删除成功");
                        buyerMainPage.RefreshData();
                    }
                }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            DialogHost.Hide("MainDialogHost");
        }
    }
}
