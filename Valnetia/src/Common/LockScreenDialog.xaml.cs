/*
 * Lock-screen content that checks the user's password remotely before calling UnLockScreen on the
 * main window. On load it fills the view model's Username from LocalSession in a background work
 * item. Unlocking reads the password on the UI thread, then runs the encoding and the
 * AuthorityService check in a queued work item. Every control change is applied back through
 * Dispatcher.Invoke, and the unLocking flag blocks a second check while one is pending.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using SeldaTro.Support;
using SeldaTro.Utils;
using Valnetia.SDK.Future;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;
using Valnetia.ViewModels.Common;

namespace Valnetia.Pages.Common
{
    /// <summary>
    /// LockScreenDialog.xaml 的交互逻辑
    /// </summary>
    public partial class LockScreenDialog : Border
    {
        private readonly MainWindow mainWindow;
        private object unLockLock = new object();
        private bool unLocking;

        public LockScreenDialog(MainWindow mainWindow)
        {
            InitializeComponent();

            this.mainWindow = mainWindow;
        }

        private void LockScreenDialog_OnLoaded(object sender, RoutedEventArgs e)
        {
            RefreshData();
        }

        public void RefreshData()
        {
            // The model is taken from DataContext before queuing, and the username is read off the
            // UI thread, then assigned inside Dispatcher.Invoke.
            LockScreenViewModel model = DataContext as LockScreenViewModel;

            FutureUtils.QueueWorkItem(() =>
            {
                string username = LocalSession.Username;

                Dispatcher.Invoke(() => { model.Username = username; });
            });
        }

        private void BtnUnLock_Click(object sender, RoutedEventArgs e)
        {
            UnLock();
        }

        public void UnLock()
        {
            // The password is read here on the UI thread because WPF controls cannot be touched
            // from the queued work item that uses it.
            string pwd = PbxPassword.Password;

            if (string.IsNullOrWhiteSpace(pwd))
            {
                Growl.Error("密码不能为空");
                return;
            }

            // The outer read skips the lock when a check is already running. The inner read under
            // unLockLock ensures only one caller sets unLocking and queues a check.
            if (!unLocking)
            {
                lock (unLockLock)
                {
                    if (!unLocking)
                    {
                        unLocking = true;
                        UnLockingCircle.IsRunning = true;
                        UnLockPath.Visibility = Visibility.Hidden;
                        UnLockingCircle.Visibility = Visibility.Visible;

                        FutureUtils.QueueWorkItem(() =>
                        {
                            string pwdAES = AESUtils.EncodeAES(pwd);

                            var vo = GBiz.AuthorityService.CheckValidLogin(pwdAES);

                            // Both outcomes reset unLocking and restore the icon before anything
                            // else, so the user can retry after a failure. A failed result is then
                            // passed to UI.HandleRemoteResult.
                            if (!vo.Flag)
                            {
                                Dispatcher.Invoke(() =>
                                {
                                    unLocking = false;
                                    UnLockingCircle.IsRunning = false;
                                    UnLockPath.Visibility = Visibility.Visible;
                                    UnLockingCircle.Visibility = Visibility.Hidden;

                                    UI.HandleRemoteResult(vo);
                                });
                            }
                            else
                            {
                                Dispatcher.Invoke(() =>
                                {
                                    unLocking = false;
                                    UnLockingCircle.IsRunning = false;
                                    UnLockPath.Visibility = Visibility.Visible;
                                    UnLockingCircle.Visibility = Visibility.Hidden;
                                    // On success the typed password is cleared, and the host is
                                    // hidden before mainWindow.UnLockScreen runs.
                                    PbxPassword.Password = string.Empty;
                                    Growl.Success("验证成功");

                                    DialogHost.Hide("MainDialogHost");

                                    mainWindow.UnLockScreen();
                                });
                            }
                        });
                    }
                }
            }
        }

        private void GrdPasswordZone_OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((bool) e.NewValue == true)
            {
                // Focus is posted at ContextIdle rather than set at once, so it runs after pending
                // layout, when the newly visible password box can take focus.
                Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new System.Action(() => { PbxPassword.Focus(); }));
            }
        }

        private void BtnLogout_Click(object sender, RoutedEventArgs e)
        {
            PbxPassword.Password = string.Empty;
            UI.MainForm.Logout(0);
        }

        private void Border_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Showing the password zone fires GrdPasswordZone_OnIsVisibleChanged, which then
            // focuses the password box.
            TxtBlkAnyClick.Visibility = Visibility.Hidden;
            GrdPasswordZone.Visibility = Visibility.Visible;
        }

        private void PbxPassword_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                UnLock();
            }
        }
    }
}
