/*
 * Runs a password-recovery form: the user asks for a code sent to a phone number, then submits
 * phone and code, and on success the string returned by the service is stored as FindTicket before
 * the window moves to the new-password page. Remote calls run on a FutureUtils work queue and
 * their results come back to the UI through Dispatcher.Invoke. A successful send starts a
 * one-second System.Threading.Timer that counts validCodeEffectiveTime down from 60, and
 * beingValidCode ignores further send clicks until the count reaches zero or the send fails. Two
 * buttons switch to the password or code login pages instead.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using Valnetia.SDK.Future;
using Valnetia.SDK.Inject.Annotation;
using Valnetia.Support;
using Valnetia.ViewModels.Login;
using Action = System.Action;

namespace Valnetia.Pages.Login
{
    [InjectControl]
    public partial class FindPasswordPage
    {
        /// <summary>
        /// Used for every page switch made from this form.
        /// </summary>
        private readonly LoginWindow _loginWindow;

        /// <summary>
        /// Seconds left before another code may be requested; reset to 60 on each successful send.
        /// </summary>
        private int validCodeEffectiveTime = 60;
        /// <summary>
        /// Created on the first successful send and re-armed with Change on later sends.
        /// </summary>
        private Timer validCodeTimer;
        /// <summary>
        /// Raised before the send request is queued and lowered when it fails or the countdown
        /// ends.
        /// </summary>
        private bool beingValidCode;

        private bool firstInitialized = false;

        public FindPasswordPage(LoginWindow loginWindow)
        {
            InitializeComponent();
            this._loginWindow = loginWindow;
        }

        [SuppressMessage("ReSharper", "UnusedParameter.Local")]
        private void BtnPasswordLogin_Click(object sender, RoutedEventArgs e)
        {
            _loginWindow.RedirectPasswordLoginPage(null);
        }

        [SuppressMessage("ReSharper", "UnusedParameter.Local")]
        private void BtnCodeLogin_Click(object sender, RoutedEventArgs e)
        {
            _loginWindow.RedirectCodeLoginPage(null);
        }

        [SuppressMessage("ReSharper", "UnusedParameter.Local")]
        private void BtnFindPassword_Click(object sender, RoutedEventArgs e)
        {
            // Phone and code are read into locals before validation, so the queued work uses
            // exactly the checked values.
            FindPasswordViewModel findPasswordViewModel = DataContext as FindPasswordViewModel;
            string phone = findPasswordViewModel.Phone;
            string validCode = findPasswordViewModel.ValidCode;

            if (string.IsNullOrWhiteSpace(phone))
            {
                DisplayMistakeText("手机号不能为空");
                return;
            }
            if (string.IsNullOrWhiteSpace(validCode))
            {
                DisplayMistakeText("验证码不能为空");
                return;
            }

            // Cleared on the UI thread in both the failure and success branches below.
            findPasswordViewModel.LoginLoading = true;

            FutureUtils.QueueWorkItem(() =>
            {
                BizVo<string> bizVo = GBiz.AuthorityService.FindPassword(phone, validCode);
                if (!bizVo.Flag)
                {
                    Dispatcher.Invoke(new Action(() =>
                    {
                        findPasswordViewModel.LoginLoading = false;
                        DisplayMistake(bizVo);
                    }));
                    return;
                }
                Dispatcher.Invoke(new Action(() =>
                {
                    findPasswordViewModel.LoginLoading = false;
                    // The returned string is kept in the view model as FindTicket for the
                    // new-password step.
                    findPasswordViewModel.FindTicket = bizVo.Data;
                    _loginWindow.RedirectFindNewPasswordPage();
                }));
            }, WorkItemPriority.Normal);
        }

        [SuppressMessage("ReSharper", "UnusedParameter.Local")]
        private void BtnSendValidCode_OnClick(object sender, RoutedEventArgs e)
        {
            FindPasswordViewModel findPasswordViewModel = DataContext as FindPasswordViewModel;
            ClearMistake();
            if (string.IsNullOrWhiteSpace(findPasswordViewModel.Phone))
            {
                DisplayMistakeText("手机号不能为空");
                return;
            }
            // A second click during a pending send or a running countdown only clears the banner.
            if (!beingValidCode)
            {
                beingValidCode = true;
                string phone = findPasswordViewModel.Phone;
                FutureUtils.QueueWorkItem(() =>
                {
                    BizVo bizVo = GBiz.AuthorityService.SendEditPasswordCode(phone);
                    if (!bizVo.Flag)
                    {
                        // On failure no countdown starts, and the flag is reset so the user can
                        // retry.
                        Dispatcher.Invoke(new Action(() => { DisplayMistake(bizVo); }));
                        beingValidCode = false;
                        return;
                    }
                    Dispatcher.Invoke(new Action(() =>
                    {
                        // On the UI thread: restart the count at 60, show it, and put the button
                        // into its waiting state.
                        validCodeEffectiveTime = 60;
                        findPasswordViewModel.ValidCodeTimeout = validCodeEffectiveTime;
                        findPasswordViewModel.ValidCodeLoading = true;

                        if (validCodeTimer == null)
                        {
                            validCodeTimer = new Timer(CalcCodeLostTime, null, 1000, 1000);
                        }
                        else
                        {
                            validCodeTimer.Change(1000, 1000);
                        }
                    }));
                }, WorkItemPriority.Normal);
            }
        }

        /// <summary>
        /// Thread-pool callback. It pauses the timer, decrements the count and shows it, then at
        /// zero leaves the timer stopped, clears beingValidCode and sets ValidCodeLoading to false;
        /// otherwise it re-arms for one more second. With a fresh count of 60, the sixtieth tick
        /// reaches 0 and ends the countdown.
        /// </summary>
        private void CalcCodeLostTime(object state)
        {
            validCodeTimer.Change(-1, -1);
            validCodeEffectiveTime--;
            Dispatcher.Invoke(new Action(() =>
            {
                FindPasswordViewModel findPasswordViewModel = DataContext as FindPasswordViewModel;
                findPasswordViewModel.ValidCodeTimeout = validCodeEffectiveTime;
            }));
            if (validCodeEffectiveTime <= 0)
            {
                validCodeTimer.Change(-1, -1);
                beingValidCode = false;
                Dispatcher.Invoke(new Action(() =>
                {
                    var findPasswordViewModel = DataContext as FindPasswordViewModel;
                    findPasswordViewModel.ValidCodeLoading = false;
                }));
                return;
            }
            validCodeTimer.Change(1000, 1000);
        }

        [SuppressMessage("ReSharper", "UnusedParameter.Local")]
        private void FindPasswordParts_Loaded(object sender, RoutedEventArgs e)
        {
            FindPasswordViewModel loginForms = DataContext as FindPasswordViewModel;
            // Only the code is cleared on load; the phone number stays in the view model.
            loginForms.ValidCode = null;
            if (!firstInitialized)
            {
                firstInitialized = true;
            }
            ClearMistake();
        }

        /// <summary>
        /// Hides the banner and empties its text, touching each only when it isn't already cleared.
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
        /// An InvalidAuthCode result goes to UIHelper.HandleRemoteResult; any other code shows the
        /// result's Mistake text in the banner.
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

        public void DisplayMistakeText(string mistake)
        {
            BrdMistake.Visibility = Visibility.Visible;
            TxtBlkMistake.Text = mistake;
        }

        /// <summary>
        /// Any key press in the code box hides the current mistake.
        /// </summary>
        [SuppressMessage("ReSharper", "UnusedParameter.Local")]
        private void TxtCode_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            ClearMistake();
        }

        /// <summary>
        /// Any key press in the phone box hides the current mistake.
        /// </summary>
        [SuppressMessage("ReSharper", "UnusedParameter.Local")]
        private void TxtPhone_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            ClearMistake();
        }
    }
}
