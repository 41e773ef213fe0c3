/*
 * Shows a confirm-only dialog whose button hides whatever is open on the host named
 * LoginDialogHost.
 */
using Valnetia.Skin.Windows.Controls;
using System.Windows;
using System.Windows.Controls;

namespace Valnetia.Pages.Login
{
    /// <summary>
    /// NoCodeDialog.xaml 的交互逻辑
    /// </summary>
    public partial class NoCodeDialog : Border
    {
        public NoCodeDialog()
        {
            InitializeComponent();
        }

        private void BtnConfirm_Click(object sender, RoutedEventArgs e)
        {
            DialogHost.Hide("LoginDialogHost");
        }
    }
}
