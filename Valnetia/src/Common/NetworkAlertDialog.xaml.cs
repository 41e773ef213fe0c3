/*
 * A dialog that counts down from 30 seconds and then checks whether the network is reachable, with
 * buttons to retry at once or to exit. A threading timer ticks once a second on a pool thread.
 * Each tick pauses the timer, lowers the shared counter and pushes it to the view model through
 * the dispatcher. It then either rearms the timer or, at zero, disposes it, hides the dialog and
 * calls TryConnect.
 */
using System;
using System.Net.NetworkInformation;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using SeldaTro.Model.Vo;
using Valnetia.SDK.Future;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;
using Valnetia.ViewModels.Common;

namespace Valnetia.Pages.Common
{
    /// <summary>
    /// NetworkAlertDialog.xaml 的交互逻辑
    /// </summary>
    public partial class NetworkAlertDialog : Border
    {
        private Timer tryConnectTimer;
        /// <summary>
        /// Seconds left in the countdown; reset to 30 on every Loaded.
        /// </summary>
        private int tryConnectTime = 30;

        public NetworkAlertDialog()
        {
            InitializeComponent();
        }

        private void BtnTryConnect_OnClick(object sender, RoutedEventArgs e)
        {
            if (tryConnectTimer != null)
            {
                // Retry only pauses the timer, so the next Loaded can rearm it with Change instead
                // of creating a second one.
                tryConnectTimer.Change(Timeout.Infinite, Timeout.Infinite);
            }

            DialogHost.Hide("MainDialogHost");

            TryConnect();
        }

        private void BtnExit_OnClick(object sender, RoutedEventArgs e)
        {
            if (tryConnectTimer != null)
            {
                tryConnectTimer.Change(Timeout.Infinite, Timeout.Infinite);
                tryConnectTimer.Dispose();
                tryConnectTimer = null;
            }

            UI.RefreshDisableNetworkHandled();

            UI.MainForm.LogoutWithoutServer();
        }

        private void DisableNetworkDialog_OnLoaded(object sender, RoutedEventArgs e)
        {
            if (tryConnectTimer == null)
            {
                tryConnectTime = 30;
                // The first tick comes after 1000 ms, then one every 1000 ms.
                tryConnectTimer = new Timer(CalcTryConnectTime, null, 1000, 1000);
            }
            else
            {
                tryConnectTime = 30;
                tryConnectTimer.Change(1000, 1000);
            }
        }

        public void TryConnect()
        {
            // Runs on a worker because Ping.Send blocks. vo starts at code 1000 and becomes 1500
            // if the reply is not Success or the ping throws.
            FutureUtils.QueueWorkItem(() =>
            {
                BizVo vo = new BizVo {Code = 1000};

                try
                {
                    Ping pingSender = new Ping();

                    if (pingSender.Send("www.baidu.com").Status != IPStatus.Success)
                    {
                        vo.Code = 1500;
                        vo.Mistake = "网络连接不上";
                    }
                }
                catch (Exception)
                {
                    vo.Code = 1500;
                    vo.Mistake = "网络连接不上";
                }

                UI.RefreshDisableNetworkHandled();

                if (!vo.Flag)
                {
                    // The result is handled on the main form's dispatcher, and only when vo.Flag
                    // is false.
                    UI.MainForm.Dispatcher.Invoke(() => { UI.HandleRemoteResult(vo); });
                }
            });
        }

        private bool ChangeTryConnectTimer(int dueTime, int period)
        {
            // Reads the field once, so a concurrent reset to null cannot fail the call. A false
            // return means the timer is gone.
            Timer timer = tryConnectTimer;
            if (timer == null)
            {
                return false;
            }
            try
            {
                return timer.Change(dueTime, period);
            }
            catch (ObjectDisposedException)
            {
                return false;
            }
        }

        private void CalcTryConnectTime(object state)
        {
            // Pausing first keeps ticks from overlapping. If the pause fails, the timer was
            // disposed and the tick stops.
            if (!ChangeTryConnectTimer(Timeout.Infinite, Timeout.Infinite))
            {
                return;
            }

            tryConnectTime--;

            Dispatcher.Invoke(() =>
            {
                (DataContext as NetworkAlertViewModel).TryConnectTime = tryConnectTime;
            });

            // Starting from 30, the thirtieth tick brings the counter to 0 and takes this branch.
            if (tryConnectTime <= 0)
            {
                ChangeTryConnectTimer(Timeout.Infinite, Timeout.Infinite);

                Dispatcher.Invoke(() =>
                {
                    if (tryConnectTimer != null)
                    {
                        tryConnectTimer.Dispose();
                        // Nulling the field makes the next Loaded build a fresh timer.
                        tryConnectTimer = null;
                    }

                    DialogHost.Hide("MainDialogHost", this);

                    TryConnect();
                });
            }
            else
            {
                // Rearms the timer for the next one-second tick.
                ChangeTryConnectTimer(1000, 1000);
            }
        }
    }
}
