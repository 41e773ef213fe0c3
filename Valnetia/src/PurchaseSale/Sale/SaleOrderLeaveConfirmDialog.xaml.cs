/*
 * Confirmation shown when leaving a sale order detail add or edit dialog. Confirm hides
 * MainDialogHost and then closes the owner, if the owner is one of those two dialog types. Cancel
 * only hides MainDialogHost and leaves the owner open.
 */
using System.Windows;
using System.Windows.Controls;
using Valnetia.Skin.Windows.Controls;

namespace Valnetia.Pages.PurchaseSale.Sale
{
    /// <summary>
    /// SaleOrderLeaveConfirmDialog.xaml 的交互逻辑
    /// </summary>
    public partial class SaleOrderLeaveConfirmDialog : Border
    {
        /// <summary>
        /// Owner that confirm closes. It is checked as SaleOrderDetailAddDialog first, then as
        /// SaleOrderDetailEditDialog.
        /// </summary>
        private readonly object own;

        /// <summary>
        /// SaleOrderLeaveConfirmDialog 构造函数
        /// </summary>
        /// <param name="own">所属对象,确定离开时将其关闭</param>
        public SaleOrderLeaveConfirmDialog(object own)
        {
            this.own = own;
            InitializeComponent();
        }

        /// <summary>
        /// 确定按钮
        /// </summary>
        private void BtnDelete_Click(object sender, RoutedEventArgs e)
        {
            // The host dialog is hidden first, and only then is the owner closed.
            DialogHost.Hide("MainDialogHost");

            SaleOrderDetailAddDialog saleOrderDetailAddDialog = own as SaleOrderDetailAddDialog;
            if (saleOrderDetailAddDialog != null)
            {
                saleOrderDetailAddDialog.Close();
            }
            else
            {
                SaleOrderDetailEditDialog saleOrderDetailEditDialog = own as SaleOrderDetailEditDialog;
                if (saleOrderDetailEditDialog != null)
                {
                    saleOrderDetailEditDialog.Close();
                }
            }
        }

        /// <summary>
        /// 取消按钮
        /// </summary>
        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            DialogHost.Hide("MainDialogHost");
        }
    }
}
