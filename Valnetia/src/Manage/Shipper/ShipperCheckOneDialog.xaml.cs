/*
 * Code-behind for a notice dialog whose only action closes it by hiding the dialog host named
 * "MainDialogHost".
 */
using System.Windows;
using Valnetia.Skin.Windows.Controls;

namespace Valnetia.Pages.Manage.Shipper
{
    /// <summary>
    /// 只剩一个货主时不能删除的提示
    /// </summary>
    public partial class ShipperCheckOneDialog
    {
        public ShipperCheckOneDialog()
        {
            InitializeComponent();
        }

        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            DialogHost.Hide("MainDialogHost");
        }
    }
}
