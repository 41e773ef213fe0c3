/*
 * Code-behind for a notice dialog; its close button hides the dialog host named "MainDialogHost".
 */
using System.Windows;
using Valnetia.Skin.Windows.Controls;

namespace Valnetia.Pages.Manage.Stock
{
    /// <summary>
    /// 只剩一个仓库时不能删除的提示
    /// </summary>
    public partial class StockCheckOneDialog
    {
        public StockCheckOneDialog()
        {
            InitializeComponent();
        }

        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            DialogHost.Hide("MainDialogHost");
        }
    }
}
