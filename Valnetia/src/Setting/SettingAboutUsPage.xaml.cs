/*
 * About page showing the running assembly's version, with a button that checks the server for a
 * newer release. The check runs on a worker thread and returns to the UI thread through the
 * dispatcher for each UI step. It then reports a failure, shows an up-to-date notice, or fills and
 * shows the upgrade alert dialog.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using SeldaTro.Support;
using Valnetia.Pages.Upgrade;
using Valnetia.SDK.Future;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;
using Valnetia.ViewModels.Upgrade;

namespace Valnetia.Pages.Setting
{
    /// <summary>
    /// SettingAboutUsPage.xaml 的交互逻辑：关于我们（软件名称与当前版本）
    /// </summary>
    public partial class SettingAboutUsPage : Border
    {
        /// <summary>
        /// Created on the first newer-version result and reused for later checks.
        /// </summary>
        private UpgradeSoftwareAlertDialog upgradeSoftwareAlertDialog;

        public SettingAboutUsPage()
        {
            InitializeComponent();
        }

        private void SettingAboutUsPage_OnLoaded(object sender, RoutedEventArgs e)
        {
            TxtBlkVersion.Text = "当前版本：" + Assembly.GetExecutingAssembly().GetName().Version;
        }

        /// <summary>
        /// 检查新版本：与主窗口启动时的检查相同，有新版本时打开升级提示（已忽略的版本也提示）
        /// </summary>
        private void BtnUpgrade_OnClick(object sender, RoutedEventArgs e)
        {
            BusyIndicator.Show();
            FutureUtils.QueueWorkItem(() =>
            {
                var bizVo = GBiz.SoftwareService.GetLatest();
                Dispatcher.Invoke(() => BusyIndicator.Hide());
                if (!bizVo.Flag)
                {
                    Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(bizVo));
                    return;
                }
                var latest = bizVo.Data;
                Dispatcher.Invoke(() =>
                {
                    if (string.IsNullOrWhiteSpace(latest?.Version) || new Version(latest.Version) <= Assembly.GetExecutingAssembly().GetName().Version)
                    {
                        Growl.Success("当前已是最新版本");
                        return;
                    }
                    if (upgradeSoftwareAlertDialog == null)
                    {
                        upgradeSoftwareAlertDialog = new UpgradeSoftwareAlertDialog();
                    }
                    var upgradeSoftwareAlertViewModel = upgradeSoftwareAlertDialog.DataContext as UpgradeSoftwareAlertViewModel;
                    upgradeSoftwareAlertViewModel.LatestVersion = new Version(latest.Version);
                    upgradeSoftwareAlertViewModel.VersionText = upgradeSoftwareAlertViewModel.LatestVersion.ToString();
                    // Only the value 1 marks the release as forced.
                    upgradeSoftwareAlertViewModel.Forced = latest.Forced == 1;
                    upgradeSoftwareAlertViewModel.FileUrl = latest.FileUrl;
                    // The server text uses "&#13;" for line breaks, and each one becomes
                    // Environment.NewLine.
                    upgradeSoftwareAlertDialog.UpgradeContent.Text = latest.Description?.Replace("&#13;", Environment.NewLine);
                    DialogHost.Show(upgradeSoftwareAlertDialog);
                });
            });
        }
    }
}
