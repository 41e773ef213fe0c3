/*
 * Lets the user choose an automatic screen-lock timeout, and loads and saves it through
 * GBiz.PurchaserConfigService. RefreshData runs on Loaded, fetches the stored setting and checks
 * the matching radio button. BtnSave_Click turns the radio buttons back into a time type and a
 * timeout and sends them. Both methods run the service call through FutureUtils.QueueWorkItem,
 * show BusyIndicator until the call returns, and make every control update through
 * Dispatcher.Invoke.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using Valnetia.SDK.Future;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;

namespace Valnetia.Pages.Setting
{
    /// <summary>
    /// 自动锁定
    /// </summary>
    public partial class SettingLockScreenPage : Border
    {
        public SettingLockScreenPage()
        {
            InitializeComponent();
        }

        private void BtnSave_Click(object sender, RoutedEventArgs e)
        {
            // These defaults (time type 1, timeout 0) are saved when no radio button is checked,
            // which is the same pair the "none" button produces.
            int timeout = 0;
            int timeType = 1;
            // IsChecked is bool?, so each branch tests for null before reading Value; if more than
            // one button were checked, the first one in this order wins.
            if (RioBtnNone.IsChecked != null && RioBtnNone.IsChecked.Value)
            {
                timeout = 0;
            }
            else if (RioBtnFive.IsChecked != null && RioBtnFive.IsChecked.Value)
            {
                timeout = 5;  
            }
            else if (RioBtnTen.IsChecked != null && RioBtnTen.IsChecked.Value)
            {
                timeout = 10;
            }
            else if (RioBtnThirty.IsChecked != null && RioBtnThirty.IsChecked.Value)
            {
                timeout = 30;
            }
            else if (RioBtnCustomer.IsChecked != null && RioBtnCustomer.IsChecked.Value)
            {
                // Time type 2 marks a user-entered value, while the four preset buttons all keep
                // time type 1.
                timeType = 2;
                var timeoutStr = TxtLockScreenTimeout.Text;
                if (string.IsNullOrWhiteSpace(timeoutStr))
                {
                    Growl.Error("自定义时间不能为空");
                    return;
                }

                // Convert.ToInt32 turns "15" into a timeout of 15; text that is not an integer
                // ("abc") or is out of int range ("99999999999") throws, and the save stops with
                // an error message.
                try
                {
                   timeout = Convert.ToInt32(timeoutStr);
                }
                catch (Exception)
                {
                   Growl.Error("时间必须是数字");
                   return;
                }
            }
            BusyIndicator.Show();
            FutureUtils.QueueWorkItem(delegate
            {
                var handlerRemoteResult = GBiz.PurchaserConfigService.SaveLockScreen(timeType, timeout);
                // The indicator is hidden before the result is checked, so it closes on both
                // success and failure.
                this.Dispatcher.Invoke(() => BusyIndicator.Hide());
                if (!handlerRemoteResult.Flag)
                {
                    this.Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(handlerRemoteResult));
                }
                else
                {
                    this.Dispatcher.Invoke(() => Growl.Success("保存成功"));
                }
                    
            });
        }

        public void RefreshData()
        {
            BusyIndicator.Show();
            FutureUtils.QueueWorkItem(delegate
            {
                var lockScreening = GBiz.PurchaserConfigService.GetLockScreen();
                this.Dispatcher.Invoke(() => BusyIndicator.Hide());
                if (!lockScreening.Flag)
                {
                    this.Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(lockScreening));
                    // On failure no radio button is changed, so the controls keep whatever they
                    // showed before.
                    return;
                }
                var lockScreenVo = lockScreening.Data;
                this.Dispatcher.Invoke(() =>
                {
                    // TimeType 1 with a timeout of 0, 5, 10 or 30 checks the matching preset; any
                    // other timeout with TimeType 1 changes no button.
                    if (lockScreenVo != null)
                    {
                        //时间类型固定
                        if (lockScreenVo.TimeType == 1)
                        {
                            if (lockScreenVo.Timeout == 0)
                            {
                                RioBtnNone.IsChecked = true;
                            }
                            else if (lockScreenVo.Timeout == 5)
                            {
                                RioBtnFive.IsChecked = true;
                            }
                            else if (lockScreenVo.Timeout == 10)
                            {
                                RioBtnTen.IsChecked = true;
                            }
                            else if (lockScreenVo.Timeout == 30)
                            {
                                RioBtnThirty.IsChecked = true;
                            }
                        }
                        else
                        {
                            // For any TimeType other than 1, a value of 0 selects none, and every
                            // other value is shown as custom with its stored timeout; for example,
                            // TimeType 2 with Timeout 45 checks the custom button and fills in
                            // "45".
                            if (lockScreenVo.TimeType == 0)
                            {
                                RioBtnNone.IsChecked = true;
                            }
                            else
                            {
                                RioBtnCustomer.IsChecked = true;
                                TxtLockScreenTimeout.Text = Convert.ToString(lockScreenVo.Timeout);
                            }
                        }
                    }
                    else
                    {
                        // When the service returns no data, the page falls back to none, which
                        // matches the save default.
                        RioBtnNone.IsChecked = true; 
                    }
                });
                
            });
        }

        /// <summary>
        /// The data is reloaded from the service each time Loaded is raised.
        /// </summary>
        private void SettingLockScreenPage_OnLoaded(object sender, RoutedEventArgs e)
        {
            RefreshData();
        }
    }
}
