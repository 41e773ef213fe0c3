/*
 * Starts the app by initialising business services and then showing the login window. A static
 * scan finds upgrade descriptor files in the main directory tree, deletes those no newer than the
 * running version, and passes the newest one to the main form's upgrade launcher. Remote track
 * results go to the open track window if there is one, otherwise to a shared UI helper.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows;
using NLog;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using SeldaTro.Utils;
using Valnetia.Pages.MyApp;
using Valnetia.Support;
using Valnetia.Upgrade.Core;
using Valnetia.Upgrade.Json;

namespace Valnetia
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class ValnetiaApp : Application
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 启动：初始化业务服务（注入容器、服务器地址），打开登录窗体
        /// </summary>
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            GBiz.Init();
            new LoginWindow().Show();
        }

        /// <summary>
        /// 检查 Main 目录下各版本的升级文件（upgrade.update.lem）：
        /// 有比当前版本新的就交给升级程序完成升级，已经用过的（不比当前版本新）删掉
        /// </summary>
        public static void CheckUpgradeLaunchFile()
        {
            try
            {
                var currentVersion = Assembly.GetEntryAssembly().GetName().Version;
                string launchFile = null;
                Version launchVersion = null;
                // Searches every subdirectory; each file holds Base64 text of UTF-8 JSON.
                foreach (var file in Directory.GetFiles(AppUtils.GetMainDir(), ProjectUtils.UPDATE_FILE_UPDATE_NAME, SearchOption.AllDirectories))
                {
                    var json = Encoding.UTF8.GetString(Convert.FromBase64String(File.ReadAllText(file)));
                    var version = new Version(JSON.ToObject<SoftwareVersionDto>(json).Version);
                    if (version <= currentVersion)
                    {
                        File.Delete(file);
                    }
                    else if (launchVersion == null || version > launchVersion)
                    {
                        launchFile = file;
                        launchVersion = version;
                    }
                }

                if (launchFile != null)
                {
                    // Quotes keep a path with spaces as one argument; Invoke runs the call on the
                    // main form's dispatcher and waits for it.
                    UI.MainForm.Dispatcher.Invoke(() => UI.MainForm.StartUpgradeWPF("\"" + launchFile + "\""));
                }
            }
            catch (Exception ex)
            {
                // Any bad Base64, JSON or version string stops the whole scan, and files handled
                // before it may already be deleted.
                log.Warn(ex, "检查升级文件失败");
            }
        }

        /// <summary>
        /// 溯源功能的远程结果：溯源窗口开着时在溯源窗口里提示，否则交给主窗体处理；失败时返回true
        /// </summary>
        public static bool HandleTrackRemoteResult(BizRemoteVo bizRemoteVo)
        {
            var trackMain = MyAppGuidePage.TrackMain;
            // Passes on the chosen handler's return value unchanged.
            return trackMain != null ? trackMain.HandleRemoteResult(bizRemoteVo) : UIHelper.HandleRemoteResult(bizRemoteVo);
        }
    }
}
