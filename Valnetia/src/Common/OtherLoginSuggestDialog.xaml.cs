/*
 * Suggestion content for the "MainDialogHost" host. The edit-password button hides the host and
 * calls UI.MainForm.RedirectProfile(1), while the OK button only hides it, with no logout or
 * dialog-state reset.
 */
using System.Windows;
using System.Windows.Controls;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;

namespace Valnetia.Pages.Common
{
    /// <summary>
    /// OtherLoginSuggestDialog.xaml 的交互逻辑
    /// </summary>
    public partial class OtherLoginSuggestDialog : Border
    {
        public OtherLoginSuggestDialog()
        {
            InitializeComponent();
        }

        private void BtnEditPassword_OnClick(object sender, RoutedEventArgs e)
        {
            DialogHost.Hide("MainDialogHost");
            UI.MainForm.RedirectProfile(1);
        }

        private void BtnOk_OnClick(object sender, RoutedEventArgs e)
        {
            DialogHost.Hide("MainDialogHost");
        }
    }
}
