/*
 * Runs the phone-change dialog. It sends verification codes to the current account and to the new
 * number, then submits both codes with the new number. Each send button starts a 60-second
 * countdown driven by a System.Threading.Timer whose callback pauses the timer, decrements the
 * view-model counter on the UI thread and re-arms itself. Per-code flags and timer fields are
 * shared between the click handlers, the worker items and the timer callbacks, so a second send is
 * ignored until the first one fails or its countdown ends. A successful change shows a reusable
 * alert dialog carrying the change time.
 */
using SeldaTro.Support;
using Valnetia.SDK.Future;
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using Valnetia.Skin.Windows.Controls;
using Valnetia.ViewModels.Profile;
using SeldaTro.Model.Vo;
using Valnetia.Support;
using Valnetia.Pages.Manage.Shipper;

namespace Valnetia.Pages.Profile {
    public partial class ProfileChangePhoneDialog : Border {

        private ProfileSafePage profileSafePage;
        /// <summary>
        /// A non-null timer means its countdown is running. Each one is disposed and set to null
        /// when its count reaches zero.
        /// </summary>
        private Timer newValideCodeTimer;
        private Timer oldValideCodeTimer;
        private ProfileChangePhoneAlertDialog _profileChangePhoneAlertDialog;

        /// <summary>
        /// Set true when a send starts and kept true through the countdown. While it is true,
        /// further clicks on that send button do nothing. Reset after a failed send or when the
        /// countdown ends.
        /// </summary>
        private Boolean canSendNewValidCode = false;
        private Boolean canSendOldValidCode = false;

        public ProfileChangePhoneDialog(ProfileSafePage profileSafePage) {
            this.InitializeComponent();

            this.profileSafePage = profileSafePage;
        }

        /// <summary>
        /// Requires a non-blank new phone number before anything is sent. The service call runs in
        /// a queued work item.
        /// </summary>
        private void BtnSendNewValidCode_OnClick(object sender, RoutedEventArgs e) {
            ProfileChangePhoneViewModel vo = this.DataContext as ProfileChangePhoneViewModel;
            String phone = vo.NewPhone;
            if (String.IsNullOrWhiteSpace(phone)) {
                Growl.Error("新手机号不能为空");
                return;
            }

            if (!this.canSendNewValidCode) {
                this.canSendNewValidCode = true;
                FutureUtils.QueueWorkItem(() => {
                    BizVo flag = GBiz.AuthorityService.SendEditPhoneCode(phone);
                    if (!flag.Flag) {
                        this.Dispatcher.Invoke(() => {
                            Growl.Error(flag.Mistake);
                        });
                        // Clearing the flag after a failure lets the user press send again
                        // straight away, with no countdown.
                        this.canSendNewValidCode = false;
                        return;
                    }

                    this.Dispatcher.Invoke(() => {
                        // The null check keeps a second countdown from starting while one is
                        // already running.
                        if (this.newValideCodeTimer == null) {
                            vo.NewCodeTimeout = 60;
                            // The first tick comes after one second. The callback then re-arms the
                            // timer itself.
                            this.newValideCodeTimer = new Timer(new TimerCallback(CalcNewValidCodeLostTime), null, 1000, 1000);
                            this.BtnGetNewValidCode.Visibility = Visibility.Hidden;
                            this.GrdNewValidCodeTimeZone.Visibility = Visibility.Visible;
                        }
                    });
                }, WorkItemPriority.Normal);
            }
        }

        private void BtnSendOldValidCode_OnClick(object sender, RoutedEventArgs e) {
            ProfileChangePhoneViewModel vo = this.DataContext as ProfileChangePhoneViewModel;

            // The code for the old number goes to the logged-in user's PurchaserUsername, read
            // from the session on the worker thread, not to a number the user types.
            if (!this.canSendOldValidCode) {
                this.canSendOldValidCode = true;
                FutureUtils.QueueWorkItem(() => {
                    String phone = LocalSession.AuthUser.PurchaserUsername;
                    BizVo flag = GBiz.AuthorityService.SendEditPhoneCode(phone);
                    if (!flag.Flag) {
                        this.Dispatcher.Invoke(() => {
                            Growl.Error(flag.Mistake);
                        });
                        this.canSendOldValidCode = false;
                        return;
                    }

                    this.Dispatcher.Invoke(() => {
                        if (this.oldValideCodeTimer == null) {
                            vo.OldCodeTimeout = 60;
                            this.oldValideCodeTimer = new Timer(new TimerCallback(CalcOldValidCodeLostTime), null, 1000, 1000);
                            this.BtnGetOldValidCode.Visibility = Visibility.Hidden;
                            this.GrdOldValidCodeTimeZone.Visibility = Visibility.Visible;
                        }
                    });
                }, WorkItemPriority.Normal);
            }
        }

        /// <summary>
        /// Timer callback on a thread-pool thread. Starting from 60, each tick lowers
        /// OldCodeTimeout by one and re-arms for one more second. The 60th tick brings it to 0,
        /// which disposes the timer, re-enables sending and shows the send button again.
        /// </summary>
        private void CalcOldValidCodeLostTime(object state) {
            // Pausing first stops a new tick from firing while this one waits on the UI thread.
            this.oldValideCodeTimer.Change(-1, -1);
            int codeTimeout = 0;
            // Invoke is synchronous, so codeTimeout holds the decremented value by the time it is
            // checked.
            this.Dispatcher.Invoke(() => {
                ProfileChangePhoneViewModel vo = this.DataContext as ProfileChangePhoneViewModel;
                vo.OldCodeTimeout--;
                codeTimeout = vo.OldCodeTimeout;
            });
            if (codeTimeout <= 0) {
                this.oldValideCodeTimer.Change(-1, -1);
                if (this.oldValideCodeTimer != null) {
                    this.oldValideCodeTimer.Dispose();
                    this.oldValideCodeTimer = null;
                }
                this.canSendOldValidCode = false;
                this.Dispatcher.Invoke(() => {
                    this.GrdOldValidCodeTimeZone.Visibility = Visibility.Hidden;
                    this.BtnGetOldValidCode.Visibility = Visibility.Visible;
                });
            } else {
                this.oldValideCodeTimer.Change(1000, 1000);
            }
        }

        /// <summary>
        /// Mirror of CalcOldValidCodeLostTime for the new-number countdown, using NewCodeTimeout,
        /// canSendNewValidCode and the new-number controls.
        /// </summary>
        private void CalcNewValidCodeLostTime(object state) {
            this.newValideCodeTimer.Change(-1, -1);
            int codeTimeout = 0;
            this.Dispatcher.Invoke(() => {
                ProfileChangePhoneViewModel vo = this.DataContext as ProfileChangePhoneViewModel;
                vo.NewCodeTimeout--;
                codeTimeout = vo.NewCodeTimeout;
            });
            if (codeTimeout <= 0) {
                this.newValideCodeTimer.Change(-1, -1);
                if (this.newValideCodeTimer != null) {
                    this.newValideCodeTimer.Dispose();
                    this.newValideCodeTimer = null;
                }
                this.canSendNewValidCode = false;
                this.Dispatcher.Invoke(() => {
                    this.GrdNewValidCodeTimeZone.Visibility = Visibility.Hidden;
                    this.BtnGetNewValidCode.Visibility = Visibility.Visible;
                });
            } else {
                this.newValideCodeTimer.Change(1000, 1000);
            }
        }

        /// <summary>
        /// Checks the new phone, the old code and the new code in that order and stops at the first
        /// blank one with an error message. It then submits all three in a queued work item.
        /// </summary>
        private void BtnConfirm_Click(object sender, RoutedEventArgs e) {
            ProfileChangePhoneViewModel vo = this.DataContext as ProfileChangePhoneViewModel;
            String newValidCode = vo.NewValidCode;
            String oldValidCode = vo.OldValidCode;
            String newPhone = vo.NewPhone;

            if (String.IsNullOrWhiteSpace(newPhone)) {
                Growl.Error("新手机号不能为空");
                return;
            }
            if (String.IsNullOrWhiteSpace(oldValidCode)) {
                Growl.Error("旧手机号的验证码不能为空");
                return;
            }
            if (String.IsNullOrWhiteSpace(newValidCode)) {
                Growl.Error("新手机号的验证码不能为空");
                return;
            }

            BusyIndicator.Show(null, null);
            FutureUtils.QueueWorkItem(() => {
                BizVo<ProfileEditPhoneRespVO> flag = GBiz.PurchaserService.EditPhone(oldValidCode, newPhone, newValidCode);

                this.Dispatcher.Invoke(() => {
                    // Hidden before the result is checked, so the indicator closes on both paths.
                    BusyIndicator.Hide(null);
                });

                if (!flag.Flag) {
                    this.Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(flag));
                    return;
                }

                ProfileEditPhoneRespVO respVo = flag.Data;
                this.Dispatcher.Invoke(() => {
                    // The alert dialog is created once and reused. Its ChangeTime is replaced from
                    // each successful response before it is shown.
                    if (this._profileChangePhoneAlertDialog == null) {
                        this._profileChangePhoneAlertDialog = new ProfileChangePhoneAlertDialog(this.profileSafePage);
                    }
                    (this._profileChangePhoneAlertDialog.DataContext as ProfileChangePhoneAlertViewModel).ChangeTime = respVo.ChangeTime;
                    DialogHost.Show(this._profileChangePhoneAlertDialog);
                });
            }, WorkItemPriority.Normal);
        }

        /// <summary>
        /// Clears the previous entries each time the dialog loads. It then fills the current phone
        /// and username from the session; if no user is logged in, they are left unchanged.
        /// </summary>
        private void ProfileChangePhoneDialog_OnLoaded(object sender, RoutedEventArgs e) {
            ProfileChangePhoneViewModel vo = this.DataContext as ProfileChangePhoneViewModel;
            vo.OldValidCode = null;
            vo.NewValidCode = null;
            vo.NewPhone = null;

            FutureUtils.QueueWorkItem(() => {
                SeldaTro.Model.Lite.AuthUserLite user = LocalSession.AuthUser;
                if (user != null) {
                    this.Dispatcher.Invoke(() => {
                        vo.Phone = user.Phone;
                        vo.Username = user.Username;
                    });
                }
            }, WorkItemPriority.Normal);
        }

        private void BtnClose_OnClick(object sender, RoutedEventArgs e) {
            DialogHost.Hide("MainDialogHost");
        }
    }
}
