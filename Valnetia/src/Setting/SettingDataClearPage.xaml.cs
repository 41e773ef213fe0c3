/*
 * Clears selected business data in steps: send a verification code, exchange it for a ticket,
 * confirm in a dialog, then call the clear service with one flag per data item. A
 * System.Threading.Timer counts down the 60-second resend window. It ticks on a pool thread and
 * changes the view through Dispatcher.Invoke. The fields haveSendCode, sendCodeing and clearing
 * are shared between the click handlers, the work items and the timer callback. DataClear stops
 * that timer on success and resets the form, so a new code is required for the next clear.
 */
using System.Windows;
using System.Windows.Controls;
using Valnetia.ViewModels.Setting;
using Valnetia.SDK.Future;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using System.Threading;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;
using SeldaTro.Utils;

namespace Valnetia.Pages.Setting
{
    /// <summary>
    /// 数据清除设置页
    /// </summary>
    public partial class SettingDataClearPage : Border
    {
        /// <summary>
        /// constructor
        /// </summary>
        public SettingDataClearPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Both dialogs are created on first use and reused afterwards.
        /// </summary>
        private SettingDataClearingSuccessDialog _settingDataClearingSuccessDialog;

        private SettingDataClearConfirmDialog _settingDataClearConfirmDialog;

        #region 发送验证码

        /// <summary>
        /// Non-null only while a countdown is running. The callback and DataClear both dispose it
        /// and set it to null.
        /// </summary>
        private Timer codeTimer;

        /// <summary>
        /// Guards against sending several code requests at once. It is checked both outside and
        /// inside the lock, so concurrent clicks queue at most one request.
        /// </summary>
        private bool sendCodeing = false;
        private object sendCodeLock = new object();

        /// <summary>
        /// Set only after a successful send. BtnClear refuses to run without it.
        /// </summary>
        private bool haveSendCode = false;

        private void BtnGetValidCode_OnClick(object sender, RoutedEventArgs e)
        {
            var vm = DataContext as SettingDataClearViewModel;

            // The user must tick the confirmation box before a code can be requested.
            if (!vm.CheckAllItem)
            {
                Growl.Error("还未打勾确认清除以上选择的数据项");
                return;
            }

            if (!sendCodeing)
            {
                lock (sendCodeLock)
                {
                    if(!sendCodeing)
                    {
                        sendCodeing = true;
                        sendCodeing = true;

                        FutureUtils.QueueWorkItem(() =>
                        {
                            var sendResultVo = GBiz.SoftwareService.SendDataClearValidCode();

                            // Reset as soon as the service returns, whether the send succeeded or
                            // failed, so a failed send can be retried at once.
                            sendCodeing = false;

                            if (!sendResultVo.Flag)
                            {
                                Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(sendResultVo));
                                return;
                            }

                            haveSendCode = true;

                            Dispatcher.Invoke(() =>
                            {
                                // A resend while a countdown is running does not restart the
                                // timer. Only the first successful send creates it.
                                if(codeTimer == null)
                                {
                                    //当发送了验证码之后，才显示自动倒计时
                                    vm.CodeTimeout = 60;
                                    // The first tick comes after one second and then one tick per
                                    // second, so 60 ticks bring CodeTimeout from 60 to 0.
                                    codeTimer = new Timer(CalcCodeLostTime, null, 1000, 1000);
                                    BtnGetValidCode.Visibility = Visibility.Hidden;
                                    GrdValidCodeTimeZone.Visibility = Visibility.Visible;
                                }
                            });

                        }, WorkItemPriority.High);
                    }
                }
            }
        }

        private void CalcCodeLostTime(object state)
        {
            // A local copy is used because DataClear may null or dispose the field while this
            // callback is running.
            Timer timer = codeTimer;
            if (timer == null)
            {
                return;
            }
            try
            {
                // Pauses the timer (-1 is infinite) while the synchronous Dispatcher.Invoke below
                // runs, so ticks do not overlap. A disposed timer means the countdown was stopped
                // elsewhere.
                timer.Change(-1, -1);
            }
            catch (System.ObjectDisposedException)
            {
                return;
            }

            var timeout = 0;
            Dispatcher.Invoke(() =>
            {
                var slotViewModel = DataContext as SettingDataClearViewModel;
                slotViewModel.CodeTimeout--;
                // The value is decremented and read back on the UI thread, where the view model is
                // bound.
                timeout = slotViewModel.CodeTimeout;
            });

            if (timeout <= 0)
            {
                timer.Dispose();
                // The field is cleared only if it still holds this timer. If it was already
                // cleared or replaced, the button state is left to whoever did that.
                if (Interlocked.CompareExchange(ref codeTimer, null, timer) != timer)
                {
                    return;
                }

                Dispatcher.Invoke(() =>
                {
                    GrdValidCodeTimeZone.Visibility = Visibility.Hidden;
                    BtnGetValidCode.Visibility = Visibility.Visible;
                });
            }
            else if (codeTimer == timer)
            {
                try
                {
                    timer.Change(1000, 1000);
                }
                catch (System.ObjectDisposedException)
                {
                }
            }
        }

        #endregion

        #region 清除

        private bool clearing = false;

        private void BtnClear_Click(object sender, RoutedEventArgs e)
        {
            var vm = DataContext as SettingDataClearViewModel;

            // Both checks run before the busy indicator is shown. The code is verified on the
            // server, not here.
            if (!haveSendCode)
            {
                Growl.Error("请获得验证码");
                return;
            }

            if (StringUtils.IsBlank(vm.ValidCode))
            {
                Growl.Error("验证码不为空");
                return;
            }

            BusyIndicator.Show();

            FutureUtils.QueueWorkItem(() =>
            {
                // The server checks the code and returns a ticket, which the confirm dialog's step
                // needs.
                var ticketResultVo = GBiz.SoftwareService.ClearConfirm(vm.ValidCode);
                Dispatcher.Invoke(() =>
                {
                    BusyIndicator.Hide();
                });

                if (!ticketResultVo.Flag)
                {
                    Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(ticketResultVo));
                    return;
                }

                string ticket = ticketResultVo.Data;

                Dispatcher.Invoke(() =>
                {
                    //弹出确认窗口
                    if (_settingDataClearConfirmDialog == null)
                    {
                        _settingDataClearConfirmDialog = new SettingDataClearConfirmDialog(this);
                        _settingDataClearConfirmDialog.DataContext = vm;
                    }

                    // The fresh ticket is stored and any confirmation word typed earlier is
                    // cleared before the dialog opens.
                    vm.Ticket = ticket;
                    vm.ConfirmWord = null;
                
                    DialogHost.Show(_settingDataClearConfirmDialog);

                });
            }, WorkItemPriority.High);
        }

        public void DataClear()
        {
            var vm = DataContext as SettingDataClearViewModel;

            // Each selected item is sent as 1 and each unselected item as 0. All values are
            // captured before the work item is queued.
            var exchangeOrderClear = vm.IsExchangeOrderClear ? 1 : 0;
            var stockOrderClear = vm.IsStockOrderClear ? 1 : 0;
            var stockClear = vm.IsStockClear ? 1 : 0;
            var productClear = vm.IsProductClear ? 1 : 0;
            var shipperClear = vm.IsShipperClear ? 1 : 0;
            var usernameClear = vm.IsUserNameClear ? 1 : 0;
            var ticket = vm.Ticket;
            var confirmWord = vm.ConfirmWord;

            // Same double-checked guard as the code send. It is cleared after the service returns,
            // so a failed clear can be retried.
            if (!clearing)
            {
                lock (clearLock)
                {
                    if (!clearing)
                    {
                        clearing = true;

                        BusyIndicator.Show();

                        FutureUtils.QueueWorkItem(() =>
                        {
                            var clearResultVo = GBiz.SoftwareService.Clear(exchangeOrderClear, stockOrderClear, stockClear, productClear, shipperClear, usernameClear, ticket, confirmWord);
                            clearing = false;

                            Dispatcher.Invoke(() =>
                            {
                                BusyIndicator.Hide();
                            });

                            if (!clearResultVo.Flag)
                            {
                                Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(clearResultVo));
                                return;
                            }

                            //停止计时器
                            if (codeTimer != null)
                            {
                                // The timer is paused, then disposed and set to null. A callback
                                // already in flight then sees null, or catches
                                // ObjectDisposedException, and exits.
                                codeTimer.Change(-1, -1);

                                if (codeTimer != null)
                                {
                                    codeTimer.Dispose();
                                    codeTimer = null;
                                }

                                Dispatcher.Invoke(() =>
                                {
                                    // Resets the countdown display and shows the get-code button
                                    // again.
                                    vm.CodeTimeout = 60;
                                    GrdValidCodeTimeZone.Visibility = Visibility.Hidden;
                                    BtnGetValidCode.Visibility = Visibility.Visible;
                                });
                            }

                            Dispatcher.Invoke(() =>
                            {
                                vm.Ticket = null;
                                vm.ConfirmWord = null;
                                vm.ValidCode = null;

                                vm.CheckAllItem = false;
                                vm.IsExchangeOrderClear = false;
                                vm.IsStockOrderClear = false;
                                vm.IsStockClear = false;
                                vm.IsProductClear = false;
                                vm.IsShipperClear = false;
                                vm.IsUserNameClear = false;

                                // Cleared so that the next clear needs a newly sent code.
                                haveSendCode = false;

                                // When account data was cleared, a dialog replaces the usual
                                // success toast.
                                if (usernameClear == 1)
                                {
                                    //清空了账号资料，提示重新登录
                                    if (_settingDataClearingSuccessDialog == null)
                                    {
                                        _settingDataClearingSuccessDialog = new SettingDataClearingSuccessDialog();
                                    }

                                    DialogHost.Show(_settingDataClearingSuccessDialog);
                                }
                                else
                                {
                                    Growl.Success("清除成功");
                                }
                            });

                            
                        }, WorkItemPriority.High);
                    }
                }
            }
        }
        private object clearLock = new object();

        #endregion

        private void SettingDataClearPage_OnLoaded(object sender, RoutedEventArgs e)
        {
            var vm = DataContext as SettingDataClearViewModel;

            // The phone shown comes from the session user. haveSendCode is reset on every load, so
            // a code sent before the page was reloaded cannot be used.
            vm.Phone = LocalSession.AuthUser.PurchaserUsername;

            haveSendCode = false;
        }
    }
}
