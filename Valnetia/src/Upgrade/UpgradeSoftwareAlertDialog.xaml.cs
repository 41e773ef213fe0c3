/*
 * An upgrade prompt, driven by an UpgradeSoftwareAlertViewModel DataContext, that lets the user
 * install or ignore a new version. Accepting hides this dialog and reuses one lazily created
 * UpgradeSoftwareDialog. It copies the version text and file URL into that dialog's view model and
 * shows it. Ignoring stores the version text under the "IgnoreVersion" config key, hides the
 * dialog and shows a hint about upgrading later from settings.
 */
using SeldaTro.Support;
using Valnetia.Skin.Windows.Controls;
using Valnetia.ViewModels.Upgrade;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Valnetia.Pages.Upgrade {
    /// <summary>
    /// UpgradeSoftwareAlertDialog.xaml 的互动逻辑
    /// </summary>
    public partial class UpgradeSoftwareAlertDialog : Border {
        private UpgradeSoftwareDialog _upgradeSoftwareDialog;
        private UpgradeCompleteDialog _upgradeCompleteDialog;
        /// <summary>
        /// Set by the second constructor or the UpgradeInfo setter. Both pass the string through
        /// unchanged.
        /// </summary>
        private string base64UpgradeInfo;

        public string UpgradeInfo {
            get => base64UpgradeInfo;
            set => base64UpgradeInfo = value;
        }

        public UpgradeSoftwareAlertDialog() {
            this.InitializeComponent();
        }

        public UpgradeSoftwareAlertDialog(string base64UpgradeInfo) {
            this.InitializeComponent();
            this.base64UpgradeInfo = base64UpgradeInfo;
        }

        private void BtnOk_OnClick(object sender, RoutedEventArgs e) {
            // This dialog is hidden first, then the download dialog is shown through DialogHost.
            DialogHost.Hide("MainDialogHost");
            UpgradeSoftwareAlertViewModel upgradeSoftwareAlertViewModel = this.DataContext as UpgradeSoftwareAlertViewModel;

            // The download dialog is created on first use and kept in the field. Later clicks
            // reuse the same instance and its view model.
            if (_upgradeSoftwareDialog == null) {
                _upgradeSoftwareDialog = new UpgradeSoftwareDialog();
            }
            // This expects the dialog's DataContext to be an UpgradeSoftwareViewModel. If it is
            // null, the assignments below fail.
            UpgradeSoftwareViewModel upgradeSoftwareViewModel = _upgradeSoftwareDialog.DataContext as UpgradeSoftwareViewModel;
            upgradeSoftwareViewModel.Version = upgradeSoftwareAlertViewModel.VersionText;
            upgradeSoftwareViewModel.FileUrl = upgradeSoftwareAlertViewModel.FileUrl;
            DialogHost.Show(_upgradeSoftwareDialog);
        }

        private void BtnIgnore_OnClick(object sender, RoutedEventArgs e) {
            UpgradeSoftwareAlertViewModel upgradeSoftwareAlertViewModel = this.DataContext as UpgradeSoftwareAlertViewModel;
            // The version is saved before the dialog closes and before the hint is shown.
            GBiz.DataConfigService.SetDataConfig("IgnoreVersion", upgradeSoftwareAlertViewModel.VersionText);

            DialogHost.Hide("MainDialogHost");
            Growl.Success("忽略此版本后可在“设置-关于我们”中点升级");
        }
    }
}
