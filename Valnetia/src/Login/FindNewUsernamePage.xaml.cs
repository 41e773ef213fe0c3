/*
 * Drives a form that gets a verification code for a phone number and then submits that phone and
 * code to change the username, together with the FindTicket held by the earlier FindUsernamePage's
 * view model. Remote calls run on a work queue through FutureUtils.QueueWorkItem, and each UI or
 * view-model update is sent back through Dispatcher.Invoke. A successful send starts a one-second
 * System.Threading.Timer that counts validCodeEffectiveTime down from 60, and beingValidCode
 * ignores further send clicks until the count reaches zero or the send fails. Remote failures go
 * to DisplayMistake, while page load and key presses hide the mistake banner.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using Valnetia.SDK.Future;
using Valnetia.Support;
using Valnetia.ViewModels.Login;
using Action = System.Action;

namespace Valnetia.Pages.Login
{
    public partial class FindNewUsernamePage : Border
    {
        /// <summary>
        /// Used to go back and to show the success page once the change is accepted.
        /// </summary>
        private readonly LoginWindow _loginWindow;
        /// <summary>
        /// Its DataContext supplies the FindTicket sent with the change request, and its Phone and
        /// Code are cleared on success.
        /// </summary>
        private readonly FindUsernamePage _findUsernamePage;

        /// <summary>
        /// Seconds left in the resend countdown; reset to 60 on each successful send and
        /// decremented once per timer tick.
        /// </summary>
        private int validCodeEffectiveTime = 60;
        /// <summary>
        /// Created on the first successful send and reused afterwards by re-arming it with Change.
        /// </summary>
        private Timer validCodeTimer;
        /// <summary>
        /// Set before the send request is queued and cleared when the request fails or the
        /// countdown reaches zero.
        /// </summary>
        private bool beingValidCode;

        private bool firstInitialized = false;

        public FindNewUsernamePage(LoginWindow loginWindow, FindUsernamePage findUsernamePage)
        {
            InitializeComponent();
            this._loginWindow = loginWindow;
            this._findUsernamePage = findUsernamePage;
        }

        [SuppressMessage("ReSharper", "UnusedParameter.Local")]
        private void BtnTopBack_Click(object sender, RoutedEventArgs e)
        {
            _loginWindow.RedirectFindUsernamePage(false);
        }

        private void BtnSendValidCode_Click(object sender, RoutedEventArgs e)
        {
            var findNewUsernameViewModel = DataContext as FindNewUsernameViewModel;
            ClearMistake();
            if (string.IsNullOrWhiteSpace(findNewUsernameViewModel.Phone))
            {
                DisplayMistakeText("手机号不能为空");
                return;
            }
            // While a send is pending or the countdown is running, the click does nothing beyond
            // clearing the banner.
            if (!beingValidCode)
            {
                beingValidCode = true;
                // The phone is copied into a local at click time, so the queued work does not read
                // the view model.
                string phone = findNewUsernameViewModel.Phone;
                FutureUtils.QueueWorkItem(() =>
                {
                    BizVo bizVo = GBiz.AuthorityService.SendFindNewUsernameCode(phone);
                    if (!bizVo.Flag)
                    {
                        // On failure no countdown starts, and the flag is reset so the button
                        // works again.
                        Dispatcher.Invoke(new Action(() => { DisplayMistake(bizVo); }));
                        beingValidCode = false;
                        return;
                    }
                    Dispatcher.Invoke(new Action(() =>
                    {
                        // Runs on the UI thread: restart the count at 60, show it, and switch the
                        // button into its waiting state.
                        validCodeEffectiveTime = 60;
                        findNewUsernameViewModel.ValidCodeTimeout = validCodeEffectiveTime;
                        findNewUsernameViewModel.ValidCodeLoading = true;

                        if (validCodeTimer == null)
                        {
                            // First tick after 1000 ms, then every 1000 ms; each tick pauses the
                            // timer itself and re-arms it.
                            validCodeTimer = new Timer(CalcValidCodeTime, null, 1000, 1000);
                        }
                        else
                        {
                            validCodeTimer.Change(1000, 1000);
                        }
                    }));
                }, WorkItemPriority.Normal);
            }
        }

        [SuppressMessage("ReSharper", "UnusedParameter.Local")]
        private void BtnChangeUsername_Click(object sender, RoutedEventArgs e)
        {
            FindNewUsernameViewModel findNewUsernameViewModel = DataContext as FindNewUsernameViewModel;
            if (string.IsNullOrWhiteSpace(findNewUsernameViewModel.Phone))
            {
                DisplayMistakeText("手机号不能为空");
                return;
            }
            if (string.IsNullOrWhiteSpace(findNewUsernameViewModel.Code))
            {
                DisplayMistakeText("验证码不能为空");
                return;
            }
            // The phone number is the value sent as the new username.
            string username = findNewUsernameViewModel.Phone;
            string validCode = findNewUsernameViewModel.Code;
            FindUsernameViewModel findUsernameViewModel = _findUsernamePage.DataContext as FindUsernameViewModel;
            string ticket = findUsernameViewModel.FindTicket;

            // Set before queueing and cleared on the UI thread as soon as the response arrives,
            // whether it failed or succeeded.
            findNewUsernameViewModel.LoginLoading = true;
            FutureUtils.QueueWorkItem(() =>
            {
                BizVo bizVo = GBiz.AuthorityService.FindNewUsername(ticket, username, validCode);
                Dispatcher.Invoke(() => (findNewUsernameViewModel.LoginLoading = false));
                if (!bizVo.Flag)
                {
                    Dispatcher.Invoke(new Action(() => { DisplayMistake(bizVo); }));
                    return;
                }
                Dispatcher.Invoke(new Action(() =>
                {
                    findNewUsernameViewModel.LoginLoading = false;
                    // Clears the earlier page's fields so that page starts empty if it is shown
                    // again.
                    findUsernameViewModel.Phone = null;
                    findUsernameViewModel.Code = null;
                    _loginWindow.RedirectFindUsernameSuccessPage();
                }));
            }, WorkItemPriority.Normal);
        }

        /// <summary>
        /// Runs on a thread-pool thread. It stops the timer first so no further tick fires while
        /// this one runs, decrements the count, pushes it to the view model, then either ends the
        /// countdown or re-arms for another second. Starting from 60, the sixtieth tick brings the
        /// count to 0, clears beingValidCode and sets ValidCodeLoading to false, and the timer
        /// stays stopped.
        /// </summary>
        private void CalcValidCodeTime(object state)
        {
            validCodeTimer.Change(-1, -1);
            validCodeEffectiveTime--;
            Dispatcher.Invoke(new Action(() =>
            {
                FindNewUsernameViewModel findNewUsernameViewModel = DataContext as FindNewUsernameViewModel;
                findNewUsernameViewModel.ValidCodeTimeout = validCodeEffectiveTime;
            }));
            if (validCodeEffectiveTime <= 0)
            {
                validCodeTimer.Change(-1, -1);
                beingValidCode = false;
                Dispatcher.Invoke(new Action(() =>
                {
                    FindNewUsernameViewModel findNewUsernameViewModel = DataContext as FindNewUsernameViewModel;
                    findNewUsernameViewModel.ValidCodeLoading = false;
                }));
                return;
            }
            // Count still positive: schedule the next one-second tick.
            validCodeTimer.Change(1000, 1000);
        }

        [SuppressMessage("ReSharper", "UnusedParameter.Local")]
        private void FindNewUsernamePage_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Each load clears Phone and Code, so returning to the page shows an empty form.
            var findNewUsernameViewModel = DataContext as FindNewUsernameViewModel;
            findNewUsernameViewModel.Phone = null;
            findNewUsernameViewModel.Code = null;
            if (!firstInitialized)
            {
                firstInitialized = true;
            }
            ClearMistake();
        }

        /// <summary>
        /// Each property is assigned only when it differs from its cleared value.
        /// </summary>
        public void ClearMistake()
        {
            if (BrdMistake.Visibility != Visibility.Hidden)
            {
                BrdMistake.Visibility = Visibility.Hidden;
            }
            if (!string.IsNullOrWhiteSpace(TxtBlkMistake.Text))
            {
                TxtBlkMistake.Text = string.Empty;
            }
        }

        /// <summary>
        /// An InvalidAuthCode result is passed to UIHelper.HandleRemoteResult; any other code shows
        /// the result's Mistake text in the inline banner.
        /// </summary>
        public void DisplayMistake(BizRemoteVo bizRemoteVo)
        {
            if (bizRemoteVo.Code == RemoteCode.InvalidAuthCode)
            {
                UIHelper.HandleRemoteResult(bizRemoteVo);
            }
            else
            {
                BrdMistake.Visibility = Visibility.Visible;
                TxtBlkMistake.Text = bizRemoteVo.Mistake;
            }
        }

        /// <summary>
        /// Used for the local blank-field checks before anything is sent.
        /// </summary>
        public void DisplayMistakeText(string mistake)
        {
            BrdMistake.Visibility = Visibility.Visible;
            TxtBlkMistake.Text = mistake;
        }

        /// <summary>
        /// Typing in the code box hides any mistake being shown.
        /// </summary>
        [SuppressMessage("ReSharper", "UnusedParameter.Local")]
        private void TxtCode_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            ClearMistake();
        }

        /// <summary>
        /// Typing in the phone box also hides any mistake being shown.
        /// </summary>
        [SuppressMessage("ReSharper", "UnusedParameter.Local")]
        private void TxbUsername_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            ClearMistake();
        }
    }
}
