/*
 * A confirmation dialog for data clearing that keeps a reference to the page that opened it.
 * Confirm calls that page's DataClear and then hides the shared "MainDialogHost". Cancel and close
 * only hide the host.
 */
using Valnetia.Skin.Windows.Controls;
using System.Windows;
using System.Windows.Controls;

namespace Valnetia.Pages.Setting {
    /// <summary>
    /// SettingDataClearConfirmDialog.xaml 的交互逻辑
    /// </summary>
    public partial class SettingDataClearConfirmDialog : Border {
        /// <summary>
        /// Set once by the constructor. Confirm assumes a non-null page was passed in.
        /// </summary>
        private SettingDataClearPage _settingDataClearPage;
        public SettingDataClearConfirmDialog(SettingDataClearPage settingDataClearPage) {
            InitializeComponent();

            this._settingDataClearPage = settingDataClearPage;
        }

        private void BtnConfirm_Click(object sender, RoutedEventArgs e) {
            // DataClear runs to completion before the host is hidden.
            this._settingDataClearPage.DataClear();
            DialogHost.Hide("MainDialogHost");
        }

        private void BtnCancel_OnClick(object sender, RoutedEventArgs e) {
            DialogHost.Hide("MainDialogHost");
        }

        private void BtnClose_OnClick(object sender, RoutedEventArgs e) {
            DialogHost.Hide("MainDialogHost");
        }
    }
}
