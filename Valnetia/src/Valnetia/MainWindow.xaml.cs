/*
 * Hosts the signed-in main screen and coordinates its navigation, dialogs and background checks.
 * The left menu raises MenuClick, which maps a menu id to a Redirect method; most of these check a
 * permission before loading a page into MainPageFrame. When the window loads it starts an
 * idle-time lock-screen timer and four background threads (launch-file check, single-login check,
 * version check and membership check). Each thread marshals its UI work back through
 * Dispatcher.Invoke. Closing is two-stage: a plain close only shows a confirmation dialog, and the
 * window really closes once actualClosed has been set, either by ActualClose or by the Logout
 * paths that swap in a new LoginWindow.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Documents;
using SeldaTro.Model.Remote.RBO;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using SeldaTro.Utils;
using Valnetia.Pages.Common;
using Valnetia.Pages.Home;
using Valnetia.Pages.Main;
using Valnetia.Pages.Profile;
using Valnetia.Pages.Stock;
using Valnetia.Pages.Upgrade;
using Valnetia.SDK.Future;
using Valnetia.Support;
using Valnetia.ViewModels.Common;
using Valnetia.ViewModels.Main;
using Valnetia.ViewModels.Profile;
using Valnetia.ViewModels.Upgrade;
using Valnetia.Skin.Windows.Controls;
using Newtonsoft.Json;
using NLog;
using Action = Valnetia.SDK.Future.Action;

namespace Valnetia
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// File name of the upgrade executable; StartUpgradeWPF looks for it in the application
        /// root directory.
        /// </summary>
        private const string UPGRADE_PROCESS_NAME = "Valnetia.Upgrade.exe";

        /// <summary>
        /// Created lazily by CheckSoftVersion on the UI thread and reused after that.
        /// </summary>
        private UpgradeSoftwareAlertDialog _upgradeSoftwareAlertDialog;
        /// <summary>
        /// Polls idle time through CheckLockScreen on a thread-pool thread. It is created in
        /// MainWindow_OnLoaded or UnLockScreen, paused while a check runs or while the screen is
        /// locked, and stopped for good when the window really closes.
        /// </summary>
        private Timer lockScreenTimer;
        /// <summary>
        /// Guards lockScreenStatus and the timer re-arming in UnLockScreen, so a lock and an unlock
        /// cannot interleave.
        /// </summary>
        private readonly object lockScreenObject = new object();
        private LockScreenDialog lockScreenDialog;
        /// <summary>
        /// True while the lock dialog is showing; set by LockScreen and cleared by UnLockScreen.
        /// </summary>
        private bool lockScreenStatus;

        /// <summary>
        /// Lazily created dialogs, each built once and shown again through DialogHost whenever it
        /// is needed.
        /// </summary>
        private DestroyConfirmDialog destroyConfirmDialog;
        private MemberExpireDialog memberExpireDialog;
        private ProfileOpenMemberDialog profileOpenMemberDialog;
        private ProfilePayQrCodeDialog profilePayQrCodeDialog;
        private ProfilePrivilegeDialog profilePrivilegeDialog;
        private OtherLoginSuggestDialog otherLoginSuggestDialog;
        /// <summary>
        /// Set only by ActualClose. While it is false, WindowX_Closing cancels the close and asks
        /// for confirmation instead, and CheckLockScreen and LockScreen do nothing.
        /// </summary>
        private bool actualClosed;
        /// <summary>
        /// Set by both logout paths before ActualClose, so WindowX_Closing skips the hotkey
        /// cleanup, the server logout and the application shutdown.
        /// </summary>
        private bool isLogout;

        /// <summary>
        /// Win32 call that fills LastInputInfo with the tick count of the last keyboard or mouse
        /// input; GetIdleTick uses it.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern bool GetLastInputInfo(ref LastInputInfo lastInputInfo);

        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        public MainWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The window handle exists by this point, so the window is registered in UI as both the
        /// current and the main form for code that reaches it through UI.
        /// </summary>
        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            UI.CurrentForm = this;
            UI.MainForm = this;
        }

        /// <summary>
        /// Exposes the left menu control so other code can drive menu selection, for example with
        /// Redirect(menuId, subMenuId, reload).
        /// </summary>
        public LeftMenuContent LeftMenuContent
        {
            get { return CtlLeftMenuContent; }
        }

        /// <summary>
        /// Timer callback on a pool thread. The timer is stopped first so a slow remote call cannot
        /// overlap the next tick. It is re-armed at 3 s only when no lock happens. When the screen
        /// locks, the timer stays stopped until UnLockScreen restarts it.
        /// </summary>
        private void CheckLockScreen(object state)
        {
            lockScreenTimer.Change(Timeout.Infinite, Timeout.Infinite);
            if (actualClosed) return;
            var lockScreenVoResp = GBiz.PurchaserConfigService.GetLockScreen();
            if (lockScreenVoResp.Flag)
            {
                var lockScreenVo = lockScreenVoResp.Data;
                if (lockScreenVo != null)
                {
                    var lockScreenTimeout = lockScreenVo.Timeout;
                    // Timeout is in minutes and idle time is in milliseconds. For example, a
                    // timeout of 5 gives 5*60*1000 = 300000 ms, so 300000 ms or more without input
                    // locks the screen. A timeout of 0 or less disables locking.
                    if (lockScreenTimeout > 0 && GetIdleTick() >= lockScreenTimeout*60*1000)
                    {
                        // The dialog must be shown on the UI thread. The return skips re-arming
                        // the timer while the screen is locked.
                        Dispatcher.Invoke(() => { LockScreen(); });
                        return;
                    }
                }
            }

            lockScreenTimer.Change(3000, 3000);
        }

        /// <summary>
        /// The check outside the lock cheaply skips repeat calls. The check inside it stops a
        /// second caller that waited on the lock from showing the dialog twice.
        /// </summary>
        public void LockScreen()
        {
            if (lockScreenStatus || actualClosed) return;

            lock (lockScreenObject)
            {
                if (lockScreenStatus) return;

                lockScreenStatus = true;
                if (lockScreenDialog == null)
                {
                    lockScreenDialog = new LockScreenDialog(this);
                }
                DialogHost.Show(lockScreenDialog);
            }
        }

        /// <summary>
        /// Re-arms polling with a 10 s first delay and a 3 s period after that, so the screen is
        /// not locked again straight away. If the timer was never created, one is created here with
        /// the same schedule.
        /// </summary>
        public void UnLockScreen()
        {
            lock (lockScreenObject)
            {
                if (lockScreenTimer == null)
                {
                    lockScreenTimer = new Timer(CheckLockScreen, null, 10000, 3000);
                }
                else
                {
                    lockScreenTimer.Change(10000, 3000);
                }

                lockScreenStatus = false;
            }
        }

        /// <summary>
        /// Logs out on the server from a worker thread, then returns to the login window on the UI
        /// thread. A page of 1 opens find-password, 2 opens find-username, and any other value
        /// shows the plain login form.
        /// </summary>
        public void Logout(int page = 0)
        {
            FutureUtils.QueueWorkItem(new Action(() =>
            {
                GBiz.AuthorityService.Logout();

                Dispatcher.Invoke(() =>
                {
                    UI.LoginForm = new LoginWindow();
                    // The login window becomes the application's main window before this one
                    // closes, so closing this window is not treated as closing the main window.
                    Application.Current.MainWindow = UI.LoginForm;

                    // isLogout must be set before ActualClose, because ActualClose triggers
                    // WindowX_Closing synchronously and that handler reads it.
                    isLogout = true;
                    ActualClose();

                    UI.LoginForm.Show();

                    if (page == 1)
                    {
                        UI.LoginForm.RedirectFindPasswordPage(false);
                    }
                    else if (page == 2)
                    {
                        UI.LoginForm.RedirectFindUsernamePage(false);
                    }
                });
            }), WorkItemPriority.Normal);
        }

        /// <summary>
        /// Same hand-over to a new login window as Logout, but without the server logout call.
        /// </summary>
        public void LogoutWithoutServer()
        {
            FutureUtils.QueueWorkItem(new Action(() =>
            {
                Dispatcher.Invoke(() =>
                {
                    UI.LoginForm = new LoginWindow();
                    Application.Current.MainWindow = UI.LoginForm;

                    isLogout = true;
                    ActualClose();

                    UI.LoginForm.Show();
                });
            }), WorkItemPriority.Normal);
        }

        /// <summary>
        /// A close request that did not come through ActualClose is cancelled and a confirmation
        /// dialog is shown. Only when actualClosed is true does the real shutdown below run.
        /// </summary>
        private void WindowX_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!actualClosed)
            {
                if (destroyConfirmDialog == null)
                {
                    destroyConfirmDialog = new DestroyConfirmDialog(this);
                }
                DialogHost.Show(destroyConfirmDialog);

                e.Cancel = true;
                return;
            }

            // 退出登录或关闭后不再检查锁屏
            lockScreenTimer?.Change(Timeout.Infinite, Timeout.Infinite);

            // On a normal exit (not a logout), the F1 and F12 hotkeys are released and the server
            // logout is waited on for at most 800 ms before the application shuts down, so a slow
            // server cannot hold up the exit for long.
            if (!isLogout)
            {
                UIHotKey.UnRegisterF1();
                UIHotKey.UnRegisterF12();
                FutureUtils.QueueWorkItem(new Action(() => { GBiz.AuthorityService.Logout(); }), WorkItemPriority.Normal)
                    .GetResult(800, false);
                Application.Current.Shutdown();
            }
        }

        public void Minimize()
        {
            WindowState = WindowState.Minimized;
        }

        public void Maximize()
        {
            WindowState = WindowState.Maximized;
        }

        /// <summary>
        /// Goes through Close, so WindowX_Closing still shows the confirmation dialog.
        /// </summary>
        public void Shutdown()
        {
            Close();
        }

        /// <summary>
        /// Maps a menu id to its page. A null item or an id with no branch does nothing. For
        /// example, Id 8 opens the stock page and Id 107 opens profit.
        /// </summary>
        private void LeftMenuContent_MenuClick(LeftMenuContent leftMenuContent, MenuDataViewModel menuDataViewModel)
        {
            if (menuDataViewModel != null)
            {
                if (menuDataViewModel.Id == 0)
                {
                    RedirectHome();
                }
                else if (menuDataViewModel.Id == 2)
                {
                    RedirectCollectOrder();
                }
                else if (menuDataViewModel.Id == 3)
                {
                    RedirectSaleOrder();
                }
                else if (menuDataViewModel.Id == 4)
                {
                    RedirectRemain();
                }
                else if (menuDataViewModel.Id == 5)
                {
                    RedirectStatistics();
                }
                else if (menuDataViewModel.Id == 107)
                {
                    RedirectProfit();
                }
                else if (menuDataViewModel.Id == 7)
                {
                    RedirectReport();
                }
                else if (menuDataViewModel.Id == 8)
                {
                    RedirectStock();
                }
                else if (menuDataViewModel.Id == 10)
                {
                    RedirectManageStaffer();
                }
                else if (menuDataViewModel.Id == 11)
                {
                    RedirectManagePermission();
                }
                else if (menuDataViewModel.Id == 12)
                {
                    RedirectManageStock();
                }
                else if (menuDataViewModel.Id == 13)
                {
                    RedirectManageProduct();
                }
                else if (menuDataViewModel.Id == 14)
                {
                    RedirectManageAccount();
                }
                else if (menuDataViewModel.Id == 16)
                {
                    RedirectManageShipper();
                }
                else if (menuDataViewModel.Id == 15)
                {
                    RedirectManageFarmer();
                }
                else if (menuDataViewModel.Id == 17)
                {
                    RedirectManageBuyer();
                }
                else if (menuDataViewModel.Id == 19)
                {
                    RedirectMyApp();
                }
                else if (menuDataViewModel.Id == 20)
                {
                    RedirectSetting();
                }
            }
        }

        /// <summary>
        /// Each guarded Redirect method below follows the same pattern: when UI.CheckPerms returns
        /// false for its permission key, it returns without navigating.
        /// </summary>
        private void RedirectManagePermission()
        {
            if (!UI.CheckPerms("manage:permission"))
            {
                return;
            }
            MainPageFrame.GoToPage("/Pages/Manage/Permission/PermissionMainPage.xaml");
        }

        public void RedirectProfit()
        {
            if (!UI.CheckPerms("report:profit"))
            {
                return;
            }
            MainPageFrame.GoToPage("/Pages/PurchaseSale/Profit/ProfitMainPage.xaml");
        }

        /// <summary>
        /// All five report permissions are required, so lacking any one of them blocks the page.
        /// </summary>
        public void RedirectReport()
        {
            if (!UI.CheckPerms("report:shipperRank")
                || !UI.CheckPerms("report:trendAnalysis")
                || !UI.CheckPerms("report:purchaseVolume")
                || !UI.CheckPerms("report:productAnalysis")
                || !UI.CheckPerms("report:volumeComparison"))
            {
                return;
            }
            MainPageFrame.GoToPage("/Pages/PurchaseSale/Report/ReportMainPage.xaml");
        }

        public void RedirectRemain()
        {
            if (!UI.CheckPerms("report:remain"))
            {
                return;
            }
            MainPageFrame.GoToPage("/Pages/PurchaseSale/Remain/RemainMasterPage.xaml");
        }

        public void RedirectManageStaffer()
        {
            if (!UI.CheckPerms("manage:staff"))
            {
                return;
            }
            MainPageFrame.GoToPage("/Pages/Manage/Staffer/StafferMainPage.xaml");
        }

        public void RedirectManageStock()
        {
            if (!UI.CheckPerms("manage:stock"))
            {
                return;
            }
            MainPageFrame.GoToPage("/Pages/Manage/Stock/StockMainPage.xaml");
        }

        public void RedirectManageFarmer()
        {
            if (!UI.CheckPerms("manage:farmer"))
            {
                return;
            }
            MainPageFrame.GoToPage("/Pages/Manage/Farmer/FarmerMainPage.xaml");
        }

        public void RedirectManageBuyer()
        {
            if (!UI.CheckPerms("manage:buyer"))
            {
                return;
            }
            MainPageFrame.GoToPage("/Pages/Manage/Buyer/BuyerMainPage.xaml");
        }

        public void RedirectManageAccount()
        {
            if (!UI.CheckPerms("manage:account"))
            {
                return;
            }
            MainPageFrame.GoToPage("/Pages/Manage/Account/AccountMainPage.xaml");
        }

        public void RedirectManageShipper()
        {
            if (!UI.CheckPerms("manage:shipper"))
            {
                return;
            }
            MainPageFrame.GoToPage("/Pages/Manage/Shipper/ShipperMainPage.xaml");
        }

        public void RedirectManageProduct()
        {
            if (!UI.CheckPerms("manage:product"))
            {
                return;
            }
            MainPageFrame.GoToPage("/Pages/Manage/Product/ProductMainPage.xaml");
        }

        public void RedirectHome()
        {
            MainPageFrame.GoToPage("/Pages/Home/HomeMainPage.xaml");
        }

        /// <summary>
        /// Updates the left menu with ids -1, -1 and reload false, then navigates. The
        /// defaultPageId is passed as a query string to the profile page.
        /// </summary>
        public void RedirectProfile(int defaultPageId = 0)
        {
            RedirectPage(-1, -1, false);
            MainPageFrame.GoToPage("/Pages/Profile/ProfileMasterPage.xaml?defaultPageId=" + defaultPageId);
        }

        public void RedirectCollectOrder()
        {
            if (!UI.CheckPerms("purchaserSale:collect:select"))
            {
                return;
            }
            MainPageFrame.GoToPage("/Pages/PurchaseSale/Collect/CollectOrderMainPage.xaml");
        }

        public void RedirectSaleOrder()
        {
            if (!UI.CheckPerms("purchaserSale:sale:select"))
            {
                return;
            }
            MainPageFrame.GoToPage("/Pages/PurchaseSale/Sale/SaleOrderMainPage.xaml");
        }

        public void RedirectStatistics()
        {
            if (!UI.CheckPerms("report:statistics"))
            {
                return;
            }
            MainPageFrame.GoToPage("/Pages/PurchaseSale/Statistics/StatisticsMainPage.xaml");
        }

        public void RedirectStock()
        {
            MainPageFrame.GoToPage("/Pages/Stock/StockMasterPage.xaml");
        }

        public void RedirectSetting()
        {
            MainPageFrame.GoToPage("/Pages/Setting/SettingMasterPage.xaml");
        }

        public void RedirectMyApp()
        {
            MainPageFrame.GoToPage("/Pages/MyApp/MyAppGuidePage.xaml");
        }

        /// <summary>
        /// Changes the left menu's selection. With reload false, the callers below navigate the
        /// frame themselves.
        /// </summary>
        public void RedirectPage(int menuId, int subMenuId, bool reload = true)
        {
            CtlLeftMenuContent.Redirect(menuId, subMenuId, reload);
        }

        /// <summary>
        /// Id 19 is the same id MenuClick routes to RedirectMyApp, so the menu shows that section
        /// while the attendance page opens.
        /// </summary>
        public void RedirectMyAppAttendance()
        {
            RedirectPage(19, -1, false);
            MainPageFrame.GoToPage("/Pages/MyApp/Attendance/AttendanceMainPage.xaml");
        }

        public void RedirectMyAppAttendanceRegister()
        {
            RedirectPage(19, -1, false);
            // A single command entry is passed to the attendance page along with the navigation;
            // the two methods below differ only in the key and value.
            var parameters = new System.Collections.Generic.Dictionary<string, string>
            {
                {"DIRECT_ATTENDANCE_REGISTER_CMD", "20202"}
            };
            MainPageFrame.GoToPage("/Pages/MyApp/Attendance/AttendanceMainPage.xaml", parameters);
        }

        public void RedirectMyAppAttendanceStaffer()
        {
            RedirectPage(19, -1, false);
            var parameters = new System.Collections.Generic.Dictionary<string, string>
            {
                {"DIRECT_ATTENDANCE_STAFF_CMD", "20203"}
            };
            MainPageFrame.GoToPage("/Pages/MyApp/Attendance/AttendanceMainPage.xaml", parameters);
        }

        public void RedirectMyAppAttendanceStatistics()
        {
            RedirectPage(19, -1, false);
            var parameters = new System.Collections.Generic.Dictionary<string, string>
            {
                {"DIRECT_ATTENDANCE_STATISTICS_CMD", "20204"}
            };
            MainPageFrame.GoToPage("/Pages/MyApp/Attendance/AttendanceMainPage.xaml", parameters);
        }

        /// <summary>
        /// The flag must be set before Close so that WindowX_Closing lets the close through instead
        /// of showing the confirmation dialog.
        /// </summary>
        public void ActualClose()
        {
            actualClosed = true;
            Close();
        }

        /// <summary>
        /// Re-logs in on a worker thread. On success it refreshes whichever of the home page or the
        /// profile page is showing; other pages are left alone. On failure the result is passed to
        /// UIHelper.HandleRemoteResult on the UI thread.
        /// </summary>
        public void RefreshLoginSession()
        {
            FutureUtils.QueueWorkItem(new Action(() =>
            {
                var respVo = GBiz.AuthorityService.ReLogin();
                if (respVo.Flag)
                {
                    Dispatcher.Invoke(() =>
                    {
                        if (MainPageFrame.Content != null)
                        {
                            var homeMainPage = MainPageFrame.Content as HomeMainPage;
                            if (homeMainPage != null)
                            {
                                homeMainPage.RefreshUserInfo();
                            }
                            else
                            {
                                var profileMasterPage = MainPageFrame.Content as ProfileMasterPage;
                                if (profileMasterPage != null)
                                {
                                    profileMasterPage.RefreshLogin();
                                }
                            }
                        }
                    });
                }
                else
                {
                    Dispatcher.Invoke(() => { return UIHelper.HandleRemoteResult(respVo); });
                }
            }), WorkItemPriority.Normal);
        }

        /// <summary>
        /// Works like the success branch of RefreshLoginSession, except that the profile page gets
        /// RefreshData. It reads MainPageFrame.Content directly, so it has to be called on the UI
        /// thread.
        /// </summary>
        public void RefreshAvatar()
        {
            if (MainPageFrame.Content != null)
            {
                var homeMainPage = MainPageFrame.Content as HomeMainPage;
                if (homeMainPage != null)
                {
                    homeMainPage.RefreshUserInfo();
                }
                else
                {
                    var profileMasterPage = MainPageFrame.Content as ProfileMasterPage;
                    if (profileMasterPage != null)
                    {
                        profileMasterPage.RefreshData();
                    }
                }
            }
        }

        public void ShowOpenMember()
        {
            if (profileOpenMemberDialog == null)
            {
                profileOpenMemberDialog = new ProfileOpenMemberDialog(this);
            }
            DialogHost.Show(profileOpenMemberDialog);
        }

        /// <summary>
        /// The dialog is reused, so its view model is reset before the order's id, serial, prices,
        /// product and pay URL are copied in. This keeps values from an earlier order from showing
        /// through.
        /// </summary>
        public void ShowPayDialog(PurchaserMemberProductPayOrderVo purchaserMemberProductPayOrderVo)
        {
            if (profilePayQrCodeDialog == null)
            {
                profilePayQrCodeDialog = new ProfilePayQrCodeDialog(this);
            }

            var viewModel = profilePayQrCodeDialog.DataContext as ProfilePayQrCodeViewModel;
            viewModel.Reset();
            viewModel.Id = purchaserMemberProductPayOrderVo.Id;
            viewModel.Sn = purchaserMemberProductPayOrderVo.Sn;
            viewModel.SalePrice = purchaserMemberProductPayOrderVo.SalePrice;
            viewModel.SavePrice = purchaserMemberProductPayOrderVo.SavePrice;
            viewModel.MemberProductId = purchaserMemberProductPayOrderVo.MemberProductId;
            viewModel.MemberProductName = purchaserMemberProductPayOrderVo.MemberProductName;
            viewModel.PayUrl = purchaserMemberProductPayOrderVo.PayUrl;

            DialogHost.Show(profilePayQrCodeDialog);
        }

        public void ShowOpenPrivilege()
        {
            if (profilePrivilegeDialog == null)
            {
                profilePrivilegeDialog = new ProfilePrivilegeDialog(this);
            }
            DialogHost.Show(profilePrivilegeDialog);
        }

        /// <summary>
        /// The first lock check runs 3 s after load and then every 3 s. All four checker threads
        /// are background threads, so they do not keep the process alive once the window closes.
        /// </summary>
        private void MainWindow_OnLoaded(object sender, RoutedEventArgs e)
        {
            if (lockScreenTimer == null)
            {
                lockScreenTimer = new Timer(CheckLockScreen, null, 3000, 3000);
            }

            var checkUpgrade = new Thread(ValnetiaApp.CheckUpgradeLaunchFile) {IsBackground = true};
            checkUpgrade.Start();

            var loginThread = new Thread(CheckLoginInfo) {IsBackground = true};
            loginThread.Start();

            var checkSoftVersion = new Thread(CheckSoftVersion) {IsBackground = true};
            checkSoftVersion.Start();

            var checkMemberInfo = new Thread(CheckMemberInfo) {IsBackground = true};
            checkMemberInfo.Start();

            UIHotKey.RegisterF1();
        }

        /// <summary>
        /// Polls once a second only until the single-login call succeeds. A successful answer
        /// always ends the loop, and the dialog is shown only when the status is 1. A null response
        /// or a false Flag means another try after one second.
        /// </summary>
        private void CheckLoginInfo()
        {
            while (true)
            {
                var bizVo = GBiz.PurchaserService.CheckSingleLogin();
                if (bizVo != null && bizVo.Flag)
                {
                    var singleLoginVo = bizVo.Data;
                    if (singleLoginVo == null || singleLoginVo.Status != 1)
                    {
                        break;
                    }
                    Dispatcher.Invoke(() =>
                    {
                        if (otherLoginSuggestDialog == null)
                        {
                            otherLoginSuggestDialog = new OtherLoginSuggestDialog();
                        }
                        var otherLoginSuggestViewModel =
                            otherLoginSuggestDialog.DataContext as OtherLoginSuggestViewModel;
                        // Shows the login time reported by the server in the dialog.
                        otherLoginSuggestViewModel.LoginTime = singleLoginVo.LoginTime;

                        DialogHost.Show(otherLoginSuggestDialog);
                    });
                    break;
                }
                Thread.Sleep(1000);
            }
        }

        /// <summary>
        /// Polls until a successful response with data arrives, then decides once and stops. Exceed
        /// 0 opens the member-purchase dialog. Exceed 2 shows the expiry dialog with the
        /// already-expired hint. Otherwise the expiry dialog appears only when fewer than 30 days
        /// remain; for example, 12 days shows it and 30 days does not.
        /// </summary>
        public void CheckMemberInfo()
        {
            while (true)
            {
                var bizVo = GBiz.CommonService.CheckMemberInfo();
                if (bizVo != null && bizVo.Flag && bizVo.Data != null)
                {
                    var checkMemberVo = bizVo.Data;
                    if (checkMemberVo.Exceed == 0)
                    {
                        Dispatcher.Invoke(() => { ShowOpenMember(); });
                        break;
                    }

                    if (checkMemberVo.Exceed == 2)
                    {
                        Dispatcher.Invoke(() =>
                        {
                            if (memberExpireDialog == null)
                            {
                                memberExpireDialog = new MemberExpireDialog(this);
                            }

                            var memberExpireViewModel = memberExpireDialog.DataContext as MemberExpireViewModel;
                            memberExpireViewModel.HintName = "您的账户已于";
                            memberExpireViewModel.EffectiveEndTime = checkMemberVo.EffectiveEndTime;

                            DialogHost.Show(memberExpireDialog);
                        });
                        break;
                    }

                    if (checkMemberVo.RemainDay < 30)
                    {
                        Dispatcher.Invoke(() =>
                        {
                            if (memberExpireDialog == null)
                            {
                                memberExpireDialog = new MemberExpireDialog(this);
                            }

                            var memberExpireViewModel = memberExpireDialog.DataContext as MemberExpireViewModel;
                            memberExpireViewModel.HintName = "您的账户将于";
                            memberExpireViewModel.EffectiveEndTime = checkMemberVo.EffectiveEndTime;

                            DialogHost.Show(memberExpireDialog);
                        });
                    }
                    break;
                }
                Thread.Sleep(1000);
            }
        }

        private void CheckSoftVersion()
        {
            Thread.Sleep(3000);
            while (true)
            {
                var bizVo = GBiz.SoftwareService.GetLatest();
                if (bizVo != null && bizVo.Flag)
                {
                    var latest = bizVo.Data;
                    var latestVersionStr = latest.Version;
                    if (string.IsNullOrWhiteSpace(latestVersionStr))
                    {
                        break;
                    }

                    var currentVersion = Assembly.GetEntryAssembly().GetName().Version;
                    var latestVersion = new Version(latestVersionStr);
                    var description = latest.Description;
                    var forced = latest.Forced;
                    var ignoreVersionStr = GBiz.DataConfigService.GetDataConfigValue("IgnoreVersion");
                    // This is exact Version equality, so "1.3" and "1.3.0" count as different,
                    // because the missing build number is -1 rather than 0.
                    if (!string.IsNullOrWhiteSpace(ignoreVersionStr) &&
                        new Version(ignoreVersionStr) == latestVersion)
                    {
                        break;
                    }

                    if (latestVersion > currentVersion)
                    {
                        Dispatcher.Invoke(() =>
                        {
                            // The whole latest-version object is handed to the dialog as Base64 of
                            // its UTF-8 JSON.
                            var upgradeInfoText = JsonConvert.SerializeObject(latest);
                            var upgradeInfoBase64 =
                                Convert.ToBase64String(Encoding.UTF8.GetBytes(upgradeInfoText));
                            if (_upgradeSoftwareAlertDialog == null)
                            {
                                _upgradeSoftwareAlertDialog = new UpgradeSoftwareAlertDialog();
                            }
                            _upgradeSoftwareAlertDialog.UpgradeInfo = upgradeInfoBase64;
                            var upgradeSoftwareAlertViewModel =
                                _upgradeSoftwareAlertDialog.DataContext as UpgradeSoftwareAlertViewModel;
                            upgradeSoftwareAlertViewModel.LatestVersion = latestVersion;
                            upgradeSoftwareAlertViewModel.VersionText = latestVersion.ToString();
                            // Only a Forced value of 1 makes the upgrade mandatory; any other
                            // value leaves it optional.
                            upgradeSoftwareAlertViewModel.Forced = forced == 1;
                            upgradeSoftwareAlertViewModel.FileUrl = latest.FileUrl;
                            if (!string.IsNullOrWhiteSpace(description))
                            {
                                // The description is split on the literal text "&#13;", and each
                                // piece is followed by a line break. For example, "a&#13;b"
                                // becomes two lines.
                                var splits = description.Split(new[] {"&#13;"}, StringSplitOptions.None);
                                foreach (var split in splits)
                                {
                                    _upgradeSoftwareAlertDialog.UpgradeContent.Inlines.Add(new Run
                                    {
                                        Text = split
                                    });
                                    _upgradeSoftwareAlertDialog.UpgradeContent.Inlines.Add(new LineBreak());
                                }
                            }

                            DialogHost.Show(_upgradeSoftwareAlertDialog);
                        });
                    }
                    break;
                }
                Thread.Sleep(1000);
            }
        }

        private void MainPageFrame_OnNavigated(object sender, NavigationEventArgs e)
        {
        }

        /// <summary>
        /// Leaving the stock page is checked first. The page reports whether its input dialog has
        /// content and whether that content was handled, and navigation is cancelled only when
        /// there is content that was not handled.
        /// </summary>
        private void MainPageFrame_OnNavigating(object sender, NavigatingCancelEventArgs e)
        {
            if (e.OldSource != null)
            {
                string oldUrl = e.OldSource.AbsolutePath;
                if (!String.IsNullOrWhiteSpace(oldUrl) && oldUrl.StartsWith("/Pages/Stock/StockMasterPage.xaml"))
                {
                    var eqMasterPage = MainPageFrame.Content as StockMasterPage;
                    if (eqMasterPage != null)
                    {
                        bool hasContent;
                        bool handled = eqMasterPage.CheckHandleInputDialog(out hasContent);
                        e.Cancel = hasContent && !handled;
                        if (e.Cancel)
                        {
                            // After a cancel, the menu is set back to stock (id 8) without
                            // reloading, so the menu matches the page that is still showing.
                            LeftMenuContent.Redirect(8, -1, false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Launches the upgrade executable from the root directory with the given arguments, waits
        /// up to 3 s for it to become idle for input, then ends this process with exit code 0. If
        /// the executable is missing, the failure is logged, an error toast is shown, and the app
        /// keeps running.
        /// </summary>
        public void StartUpgradeWPF(string args)
        {
            log.Info("开始启动升级程序 args=" + args);
            string upgradeProcessPath = Path.Combine(SystemUtils.GetRootDir(), UPGRADE_PROCESS_NAME);
            if (!File.Exists(upgradeProcessPath))
            {
                log.Info("升级程序被坏破或是不存在了");
                Growl.Error("升级程序被坏破或是不存在了");
                return;
            }

            var ps = new ProcessStartInfo(upgradeProcessPath) {Arguments = args, UseShellExecute = false};
            Process.Start(ps).WaitForInputIdle(3000);
            Environment.Exit(0);
        }

        #region windows API

        /// <summary>
        /// Layout passed to GetLastInputInfo: two unsigned 32-bit fields, the structure size and
        /// the tick count of the last input.
        /// </summary>
        public struct LastInputInfo
        {
            [MarshalAs(UnmanagedType.U4)] public int cbSize;
            [MarshalAs(UnmanagedType.U4)] public int dwTime;
        }

        public long GetIdleTick()
        {
            var lastInputInfo = new LastInputInfo();
            // The API requires cbSize to be set to the structure size (8 bytes here) before the
            // call.
            lastInputInfo.cbSize = Marshal.SizeOf(lastInputInfo);

            // If the call fails, the idle time is reported as 0, so the lock check treats the user
            // as active.
            if (!GetLastInputInfo(ref lastInputInfo)) return 0;

            // Idle milliseconds are the current tick count minus the last input tick. For example,
            // 900000 - 600000 = 300000 ms, which is five minutes.
            return (long) Environment.TickCount - lastInputInfo.dwTime;
        }
        #endregion

        private void MainDialogHost_OnOnDialogLoaded(object sender, RoutedEventArgs e)
        {
        }
    }
}
