/*
 * Warning dialog asking whether to keep a value entered into a collect order grid. Its owner is
 * either a CollectOrderDetailAddDialog or a CollectOrderDetailEditDialog. While the dialog is
 * loaded, the owner is disabled, and it is enabled again on unload. Confirm refocuses the owner's
 * grid and sets the owner's execute flag. Cancel puts the warned cell back into edit and clears
 * that cell's value in the row view model. Both buttons then hide MainDialogHost.
 */
using Valnetia.ViewModels.PurchaseSale.Collect;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Valnetia.Skin.Windows.Controls;

namespace Valnetia.Pages.PurchaseSale.Collect
{
    /// <summary>
    /// CollectWarningConfirmDialog.xaml 的交互逻辑
    /// </summary>
    public partial class CollectWarningConfirmDialog : Border
    {
        /// <summary>
        /// Owner dialog. With any other type, every handler here skips the owner and only hides the
        /// dialog.
        /// </summary>
        private readonly object own;     //构造对象

        /// <summary>
        /// The cell that triggered the warning. Cancel reads its Item and Column, so the caller
        /// must set it before Cancel can be clicked.
        /// </summary>
        public DataGridCellInfo DataGridCellInfo { get; set; }

        /// <summary>
        /// CollectWarningConfirmDialog 构造函数
        /// </summary>
        /// <param name="own">所属对象</param>
        public CollectWarningConfirmDialog(object own)
        {
            InitializeComponent();
            this.own = own;
        }

        /// <summary>
        /// Only workName goes into the text. For example, workName "单价" gives
        /// "您输入的单价高于预警位，是否继续操作？".
        /// </summary>
        public void setMessage(string workName, string workLocation)
        {
            TxtBlkWorkName.Text = "您输入的" + workName + "高于预警位，是否继续操作？";
        }

        private void BtnConfirm_Click(object sender, RoutedEventArgs e)
        {
            //关闭并等待第二次验证
            CollectOrderDetailAddDialog ownAddDialog = own as CollectOrderDetailAddDialog;
            // Add owner is tried first, then Edit. The two branches do the same work except for
            // which flag they set.
            if (ownAddDialog != null)
            {
                ownAddDialog.IsEnabled = true;
                // Focus returns to the grid, and its current cell becomes the first selected cell,
                // but only when a selection exists.
                if (ownAddDialog.DataGridCollectOrder != null && ownAddDialog.DataGridCollectOrder.SelectedCells.Count > 0)
                {
                    ownAddDialog.DataGridCollectOrder.Focus();
                    ownAddDialog.DataGridCollectOrder.CurrentCell = ownAddDialog.DataGridCollectOrder.SelectedCells.FirstOrDefault();
                }
                // The Add owner exposes CanSaveExecuted, while the Edit owner uses CanExecuted.
                ownAddDialog.CanSaveExecuted = true;
            }
            else
            {
                CollectOrderDetailEditDialog ownEditDialog = own as CollectOrderDetailEditDialog;
                if (ownEditDialog != null)
                {
                    ownEditDialog.IsEnabled = true;
                    if (ownEditDialog.DataGridCollectOrder != null && ownEditDialog.DataGridCollectOrder.SelectedCells.Count > 0)
                    {
                        ownEditDialog.DataGridCollectOrder.Focus();
                        ownEditDialog.DataGridCollectOrder.CurrentCell = ownEditDialog.DataGridCollectOrder.SelectedCells.FirstOrDefault();
                    }
                    ownEditDialog.CanExecuted = true;
                }
            }
            
            DialogHost.Hide("MainDialogHost");
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            //撤销
            CollectOrderDetailAddDialog ownAddDialog = own as CollectOrderDetailAddDialog;
            if (ownAddDialog != null)
            {
                ownAddDialog.IsEnabled = true;
                // The steps run in this order: clear the selection, make the stored cell current,
                // begin editing, then select it again. This leaves the warned cell as the only
                // selected cell, already in edit mode.
                ownAddDialog.DataGridCollectOrder.SelectedCells.Clear();
                ownAddDialog.DataGridCollectOrder.CurrentCell = DataGridCellInfo;
                ownAddDialog.DataGridCollectOrder.BeginEdit();
                ownAddDialog.DataGridCollectOrder.SelectedCells.Add(DataGridCellInfo);
            }
            else
            {
                CollectOrderDetailEditDialog ownEditDialog = own as CollectOrderDetailEditDialog;
                if (ownEditDialog != null)
                {
                    ownEditDialog.IsEnabled = true;
                    ownEditDialog.DataGridCollectOrder.SelectedCells.Clear();
                    ownEditDialog.DataGridCollectOrder.CurrentCell = DataGridCellInfo;
                    ownEditDialog.DataGridCollectOrder.BeginEdit();
                    ownEditDialog.DataGridCollectOrder.SelectedCells.Add(DataGridCellInfo);
                }
            }
            
            // The column header decides which property is reset to null: "单价" resets UnitPrice,
            // "件数" resets Amount, "每件重量" resets SingleVolume, and "零头" resets RemnantVolume. Any
            // other header leaves the row unchanged.
            CollectOrderDetailItemViewModel collectOrderDetailItemViewModel = DataGridCellInfo.Item as CollectOrderDetailItemViewModel;
            string cellHeader = Convert.ToString(DataGridCellInfo.Column.Header);
            if (cellHeader == "单价")
            {
                collectOrderDetailItemViewModel.UnitPrice = null;
            }
            else if (cellHeader == "件数")
            {
                collectOrderDetailItemViewModel.Amount = null;
            }
            else if (cellHeader == "每件重量")
            {
                collectOrderDetailItemViewModel.SingleVolume = null;
            }
            else if (cellHeader == "零头")
            {
                collectOrderDetailItemViewModel.RemnantVolume = null;
            }

            DialogHost.Hide("MainDialogHost");
        }

        /// <summary>
        /// Disabling the owner keeps its grid from being edited while this warning is open.
        /// </summary>
        private void CollectWarningConfirmDialog_OnLoaded(object sender, RoutedEventArgs e)
        {
            //关闭其它DataGrid编辑
            CollectOrderDetailAddDialog ownAddDialog = own as CollectOrderDetailAddDialog;
            if (ownAddDialog != null)
            {
                ownAddDialog.IsEnabled = false;
            }
            else
            {
                CollectOrderDetailEditDialog ownEditDialog = own as CollectOrderDetailEditDialog;
                if (ownEditDialog != null)
                {
                    ownEditDialog.IsEnabled = false;
                }
            }
        }

        /// <summary>
        /// The owner is enabled again whenever the dialog unloads, whichever way it was hidden.
        /// </summary>
        private void CollectWarningConfirmDialog_OnUnloaded(object sender, RoutedEventArgs e)
        {
            //开启其它DataGrid编辑
            CollectOrderDetailAddDialog ownAddDialog = own as CollectOrderDetailAddDialog;
            if (ownAddDialog != null)
            {
                ownAddDialog.IsEnabled = true;
            }
            else
            {
                CollectOrderDetailEditDialog ownEditDialog = own as CollectOrderDetailEditDialog;
                if (ownEditDialog != null)
                {
                    ownEditDialog.IsEnabled = true;
                }
            }
        }
    }
}
