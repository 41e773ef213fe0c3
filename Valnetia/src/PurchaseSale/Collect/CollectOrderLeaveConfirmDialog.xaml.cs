/*
 * Asks for confirmation before leaving a manual collect-order entry. The delete button hides the
 * shared host, then closes the owning add or edit dialog. The other button only hides the host.
 */
using System.Windows;
using System.Windows.Controls;
using Valnetia.Skin.Windows.Controls;
using Valnetia.ViewModels.PurchaseSale.Collect;

namespace Valnetia.Pages.PurchaseSale.Collect
{
    /// <summary>
    /// 收购开单手工录入过程中点击关闭窗口按钮时弹出的确认操作对话框
    /// </summary>
    public partial class CollectOrderLeaveConfirmDialog : Border
    {
        readonly object own;
        public CollectOrderLeaveConfirmDialog(object own)
        {
            this.own = own;
            InitializeComponent();
        }

        /// <summary>
        /// The host is hidden first, then only a CollectOrderDetailAddDialog or
        /// CollectOrderDetailEditDialog owner is closed; any other owner type is left open.
        /// </summary>
        private void BtnDelete_Click(object sender, RoutedEventArgs e)
        {
            DialogHost.Hide("MainDialogHost");
            if (own is CollectOrderDetailAddDialog)
            {
                ((CollectOrderDetailAddDialog) own).Close();
                return;
            }
            if (own is CollectOrderDetailEditDialog)
            {
                ((CollectOrderDetailEditDialog)own).Close();
                return;
            }
        }

        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            DialogHost.Hide("MainDialogHost");
        }
    }
}
