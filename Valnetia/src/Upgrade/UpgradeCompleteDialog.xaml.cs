/*
 * A post-upgrade dialog whose restart button launches the launcher executable from the application
 * root with the "upgrade_restart" argument. This process exits once the launcher is ready for
 * input.
 */
using SeldaTro.Utils;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;

namespace Valnetia.Pages.Upgrade {
    /// <summary>
    /// UpgradeCompleteDialog.xaml 的互动逻辑
    /// </summary>
    public partial class UpgradeCompleteDialog : Border {
        public UpgradeCompleteDialog() {
            this.InitializeComponent();
        }

        private void BtnRestart_OnClick(object sender, RoutedEventArgs e) {
            string appLaunch = System.IO.Path.Combine(AppUtils.GetRoot(), "Valnetia.Launcher.exe");
            // If the launcher file is missing, a message box is shown and the current app keeps
            // running.
            if (!System.IO.File.Exists(appLaunch)) {
                MessageBox.Show("应用启动程序被坏破或是找不到");
                return;
            }

            System.Diagnostics.Process process = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(appLaunch) { Arguments = "upgrade_restart", UseShellExecute = false });
            // Waits at most 3000 ms for the launcher to become idle. If that time passes first,
            // this process is not exited.
            if (process.WaitForInputIdle(3000)) {
                System.Environment.Exit(0);
            }
        }
    }
}
