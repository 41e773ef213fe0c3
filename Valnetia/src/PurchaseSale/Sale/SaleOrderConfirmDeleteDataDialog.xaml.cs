/*
 * Dialog body that lets the user choose between deleting a whole sale order and deleting one of
 * its items. LoadOrder must be called first to put the ids on the view model held in DataContext.
 * Confirming hands those ids to the owning page's ShowDeleteDialog, together with a callback that
 * closes this dialog only when the deletion succeeded.
 */
using System.Windows;
using System.Windows.Controls;
using Valnetia.Skin.Windows.Controls;
using Valnetia.ViewModels.PurchaseSale.Sale;

namespace Valnetia.Pages.PurchaseSale.Sale
{
    /// <summary>
    /// SaleOrderConfirmDeleteDataDialog.xaml 的交互逻辑
    /// </summary>
    public partial class SaleOrderConfirmDeleteDataDialog : Border
    {
        private readonly SaleOrderMainPage saleOrderMainPage;

        public SaleOrderConfirmDeleteDataDialog(SaleOrderMainPage saleOrderMainPage)
        {
            this.saleOrderMainPage = saleOrderMainPage;

            InitializeComponent();
        }

        public void LoadOrder(string orderId, string orderItemId)
        {
            var saleOrderConfirmDeleteDataViewModel = DataContext as SaleOrderConfirmDeleteDataViewModel;
            saleOrderConfirmDeleteDataViewModel.OrderId = orderId;
            saleOrderConfirmDeleteDataViewModel.OrderItemId = orderItemId;
        }



        private void BtnConfirm_Click(object sender, RoutedEventArgs e)
        {
            var saleOrderConfirmDeleteDataViewModel = DataContext as SaleOrderConfirmDeleteDataViewModel;

            // A null IsChecked is treated as unchecked, so the item-level call below is made with
            // both ids.
            if (RioBtnDeleteOrder.IsChecked != null )
            {
                if ((bool)RioBtnDeleteOrder.IsChecked)
                {

                    // When the whole-order option is chosen, null is passed in place of the item
                    // id.
                    saleOrderMainPage.ShowDeleteDialog(saleOrderConfirmDeleteDataViewModel.OrderId, null,

                        DeleteConfirmOrderAction
                        );
                    return;
                }
            }


            saleOrderMainPage.ShowDeleteDialog(saleOrderConfirmDeleteDataViewModel.OrderId, saleOrderConfirmDeleteDataViewModel.OrderItemId,
             
                DeleteConfirmOrderAction
                );

        }


        /// <summary>
        /// Called with the outcome of the delete attempt. On failure this dialog stays open, so the
        /// user can try again or close it.
        /// </summary>
        private void DeleteConfirmOrderAction(string orderId,  string orderItemId,bool result)
        {
            if (result)
            {
                DialogHost.Hide("MainDialogHost");
            }
        }

        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            DialogHost.Hide("MainDialogHost");
        }
    }
}
