/*
 * Holds the content of a dialog whose close button hides the dialog host registered as
 * "MainDialogHost"; nothing else here reads or changes any state.
 */
using System.Windows;
using System.Windows.Controls;
using Valnetia.Skin.Windows.Controls;

namespace Valnetia.Pages.Setting
{
    /// <summary>
    /// SettingPrinterMarkImgDialog.xaml 的交互逻辑
    /// </summary>
    public partial class SettingPrinterMarkImgDialog : Border
    {
        public SettingPrinterMarkImgDialog()
        {
            InitializeComponent();
        }

        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            DialogHost.Hide("MainDialogHost");
        }
    }
}
