/*
 * Displays a sample small-receipt image in a dialog whose close button hides the dialog host named
 * "MainDialogHost".
 */
using System.Windows;
using Valnetia.Skin.Windows.Controls;

namespace Valnetia.Pages.Setting
{
    /// <summary>
    /// 小票样图对话框
    /// </summary>
    public partial class SettingPrinterSmallImgDialog
    {
        public SettingPrinterSmallImgDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Close button handler; the sender and event arguments are not used.
        /// </summary>
        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            DialogHost.Hide("MainDialogHost");
        }
    }
}
