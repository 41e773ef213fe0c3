/*
 * Asks whether to delete a whole collect order or only one of its items. LoadOrder must run first,
 * because it stores both ids in the view model and the confirm handler reads them back from there.
 * Confirming passes the ids to the main page's ShowDeleteDialog. The main page calls back
 * DeleteConfirmOrderAction, which closes this dialog only when the deletion reports success.
 */
using System.Windows;
using System.Windows.Controls;
using SeldaTro.Support;
using Valnetia.ViewModels.PurchaseSale.Collect;
using Valnetia.Skin.Windows.Controls;

namespace Valnetia.Pages.PurchaseSale.Collect
{
    /// <summary>
    /// CollectOrderConfirmDeleteDataDialog.xaml 的交互逻辑
    /// </summary>
    public partial class CollectOrderConfirmDeleteDataDialog
    {
        private readonly CollectOrderMainPage collectOrderMainPage;
        #region 属性

        #endregion


        #region 构造方法

        public CollectOrderConfirmDeleteDataDialog(CollectOrderMainPage collectOrderMainPage)
        {
            this.collectOrderMainPage = collectOrderMainPage;
            InitializeComponent();
        }

        #endregion

        #region 辅助方法

        /// <summary>
        /// Casts DataContext to CollectOrderConfirmDeleteDataViewModel and overwrites its ids, so
        /// each call replaces the order shown before.
        /// </summary>
        public void LoadOrder(string orderId, string orderItemId)
        {
            CollectOrderConfirmDeleteDataViewModel rowModel =
                DataContext as CollectOrderConfirmDeleteDataViewModel;
            rowModel.OrderId = orderId;
            rowModel.OrderItemId = orderItemId;
        }

        #endregion

        #region 事件

        private void BtnConfirm_Click(object sender, RoutedEventArgs e)
        {

            CollectOrderConfirmDeleteDataViewModel rowModel =
                DataContext as CollectOrderConfirmDeleteDataViewModel;

            // IsChecked is a nullable bool. Both the unchecked state and the no-value state fall
            // through to deleting a single item.
            if (RioBtnDeleteOrder.IsChecked.HasValue)
            {
                if (RioBtnDeleteOrder.IsChecked.Value)
                {
                    // 删除真个收购单
                    this.collectOrderMainPage.ShowDeleteDialog(rowModel.OrderId, null, DeleteConfirmOrderAction);
                }
                else
                {
                    // Passing the item id narrows the delete to that one line; passing null for
                    // it, as in the branch above, targets the whole order.
                    this.collectOrderMainPage.ShowDeleteDialog(rowModel.OrderId, rowModel.OrderItemId, DeleteConfirmOrderAction);
                }
            }
            else
            {
                this.collectOrderMainPage.ShowDeleteDialog(rowModel.OrderId, rowModel.OrderItemId, DeleteConfirmOrderAction);
            }
        }

        /// <summary>
        /// Runs as the callback from ShowDeleteDialog. When result is false the dialog stays open,
        /// so the user can choose again or close it.
        /// </summary>
        private void DeleteConfirmOrderAction(string orderId, string orderItemId, bool result)
        {
            if (result)
            {
                DialogHost.Hide(ZoneDefine.MainDialogHost);
            }
        }


        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            DialogHost.Hide(ZoneDefine.MainDialogHost);
        }

        #endregion
    }
}
