/*
 * Confirmation prompt raised when a value typed into a sale order detail grid is above its warning
 * level. The owner passed in is either an add or an edit detail dialog. Each handler casts it to
 * the add type first, then to the edit type, and does nothing for any other owner. While the
 * prompt is loaded, the owner is disabled so its grid cannot be edited. Confirm re-enables the
 * owner, restores focus and sets the owner's continue flag. Cancel returns to the flagged cell in
 * edit mode and clears the value entered there.
 */
using Valnetia.ViewModels.PurchaseSale.Sale;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Valnetia.Skin.Windows.Controls;

namespace Valnetia.Pages.PurchaseSale.Sale
{
    /// <summary>
    /// 出售单录入的值高于预警值时的确认对话框
    /// </summary>
    public partial class SaleWarningConfirmDialog : Border
    {
        private readonly object own;     //构造对象

        /// <summary>
        /// The grid cell whose entry raised the warning; Cancel reads its item and its column
        /// header, so it must be set before Cancel is pressed.
        /// </summary>
        public DataGridCellInfo DataGridCellInfo { get; set; }

        /// <summary>
        /// SaleWarningConfirmDialog 构造函数
        /// </summary>
        /// <param name="own">所属对象</param>
        public SaleWarningConfirmDialog(object own)
        {
            InitializeComponent();
            this.own = own;
        }

        public void setMessage(string workName, string workLocation)
        {
            TxtBlkWorkName.Text = "您输入的" + workName + "高于预警位，是否继续操作？";
        }

        private void BtnConfirm_Click(object sender, RoutedEventArgs e)
        {
            //关闭并等待第二次验证
            SaleOrderDetailAddDialog ownAddDialog = own as SaleOrderDetailAddDialog;
            if (ownAddDialog != null)
            {
                ownAddDialog.IsEnabled = true;
                if (ownAddDialog.DataGridSaleOrder != null && ownAddDialog.DataGridSaleOrder.SelectedCells.Count > 0)
                {
                    ownAddDialog.DataGridSaleOrder.Focus();
                    // Moves keyboard focus back into the grid and makes the first selected cell
                    // current, so editing resumes at the selection.
                    ownAddDialog.DataGridSaleOrder.CurrentCell = ownAddDialog.DataGridSaleOrder.SelectedCells.FirstOrDefault();
                }
                // Marks the add dialog as allowed to go on (the edit dialog uses CanExecuted
                // instead); hiding the host follows in both cases.
                ownAddDialog.CanSaveExecuted = true;
            }
            else
            {
                SaleOrderDetailEditDialog ownEditDialog = own as SaleOrderDetailEditDialog;
                if (ownEditDialog != null)
                {
                    ownEditDialog.IsEnabled = true;
                    if (ownEditDialog.DataGridSaleOrder != null && ownEditDialog.DataGridSaleOrder.SelectedCells.Count > 0)
                    {
                        ownEditDialog.DataGridSaleOrder.Focus();
                        ownEditDialog.DataGridSaleOrder.CurrentCell = ownEditDialog.DataGridSaleOrder.SelectedCells.FirstOrDefault();
                    }
                    ownEditDialog.CanExecuted = true;
                }
            }
            
            DialogHost.Hide("MainDialogHost");
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            //撤销
            SaleOrderDetailAddDialog ownAddDialog = own as SaleOrderDetailAddDialog;
            if (ownAddDialog != null)
            {
                ownAddDialog.IsEnabled = true;
                // Selection is cleared and the flagged cell made current before BeginEdit, then
                // reselected, so BeginEdit opens the flagged cell.
                ownAddDialog.DataGridSaleOrder.SelectedCells.Clear();
                ownAddDialog.DataGridSaleOrder.CurrentCell = DataGridCellInfo;
                ownAddDialog.DataGridSaleOrder.BeginEdit();
                ownAddDialog.DataGridSaleOrder.SelectedCells.Add(DataGridCellInfo);
            }
            else
            {
                SaleOrderDetailEditDialog ownEditDialog = own as SaleOrderDetailEditDialog;
                if (ownEditDialog != null)
                {
                    ownEditDialog.IsEnabled = true;
                    ownEditDialog.DataGridSaleOrder.SelectedCells.Clear();
                    ownEditDialog.DataGridSaleOrder.CurrentCell = DataGridCellInfo;
                    ownEditDialog.DataGridSaleOrder.BeginEdit();
                    ownEditDialog.DataGridSaleOrder.SelectedCells.Add(DataGridCellInfo);
                }
            }
            
            SaleOrderDetailItemViewModel saleOrderDetailItemViewModel = DataGridCellInfo.Item as SaleOrderDetailItemViewModel;
            // The column is identified by its header text, so the Chinese header strings below
            // must match the grid's headers exactly; a header not listed leaves the value
            // untouched.
            string cellHeader = Convert.ToString(DataGridCellInfo.Column.Header);
            if (cellHeader == "单价")
            {
                saleOrderDetailItemViewModel.UnitPrice = null;
            }
            else if (cellHeader == "件数")
            {
                saleOrderDetailItemViewModel.Amount = null;
            }
            else if (cellHeader == "每件重量")
            {
                saleOrderDetailItemViewModel.SingleVolume = null;
            }
            else if (cellHeader == "零头")
            {
                saleOrderDetailItemViewModel.RemnantVolume = null;
            }

            DialogHost.Hide("MainDialogHost");
        }

        private void SaleWarningConfirmDialog_OnLoaded(object sender, RoutedEventArgs e)
        {
            //关闭其它DataGrid编辑
            SaleOrderDetailAddDialog ownAddDialog = own as SaleOrderDetailAddDialog;
            if (ownAddDialog != null)
            {
                // Disables the whole owner dialog, not only its grid, while the prompt is shown.
                ownAddDialog.IsEnabled = false;
            }
            else
            {
                SaleOrderDetailEditDialog ownEditDialog = own as SaleOrderDetailEditDialog;
                if (ownEditDialog != null)
                {
                    ownEditDialog.IsEnabled = false;
                }
            }
        }

        /// <summary>
        /// Unloading re-enables the owner too, which covers the prompt being hidden by any path,
        /// not only by its two buttons.
        /// </summary>
        private void SaleWarningConfirmDialog_OnUnloaded(object sender, RoutedEventArgs e)
        {
            //开启其它DataGrid编辑
            SaleOrderDetailAddDialog ownAddDialog = own as SaleOrderDetailAddDialog;
            if (ownAddDialog != null)
            {
                ownAddDialog.IsEnabled = true;
            }
            else
            {
                SaleOrderDetailEditDialog ownEditDialog = own as SaleOrderDetailEditDialog;
                if (ownEditDialog != null)
                {
                    ownEditDialog.IsEnabled = true;
                }
            }
        }
    }
}
