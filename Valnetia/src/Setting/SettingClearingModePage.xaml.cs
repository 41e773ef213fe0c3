/*
 * Lets the user choose one of three clearing modes through radio buttons, where each button's Tag
 * holds the integer code sent to the server. On load, RefreshData fetches the saved code on a
 * worker thread and checks the button whose Tag matches it. Saving sends the checked button's code
 * in the background and then calls RefreshData. Every UI change made from the worker goes through
 * Dispatcher.Invoke.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Valnetia.SDK.Future;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;
using SeldaTro.Support;

namespace Valnetia.Pages.Setting
{
    /// <summary>
    /// SettingClearingModePage.xaml 的交互逻辑
    /// </summary>
    public partial class SettingClearingModePage : Border
    {
        private SettingClearingModeDescDialog _settingClearingModeDescDialog;
        public SettingClearingModePage()
        {
            InitializeComponent();         
        }


        private void BtnSave_Click(object sender, RoutedEventArgs e)
        {

            // Stays 0 when no button is checked, so 0 is what gets saved in that case.
            var payment = 0;

            // IsChecked is bool?, so null counts as unchecked, and the first checked button in
            // this order wins.
            if (RioBtnDirectZero.IsChecked != null && RioBtnDirectZero.IsChecked.Value)
            {
                payment = Convert.ToInt32(RioBtnDirectZero.Tag);
            }
            else if (RioBtnFourUp.IsChecked != null && RioBtnFourUp.IsChecked.Value)
            {
                payment = Convert.ToInt32(RioBtnFourUp.Tag);
            }
            else if (RioBtnFiveUp.IsChecked != null && RioBtnFiveUp.IsChecked.Value)
            {
                payment =  Convert.ToInt32(RioBtnFiveUp.Tag);
            }

            BusyIndicator.Show();

            FutureUtils.QueueWorkItem(() =>
            {
                var rlt = GBiz.PurchaserConfigService.SaveClearingMode(payment);

                // Hidden before the result is checked, so the indicator clears on both the failure
                // and the success path.
                this.Dispatcher.Invoke(() => { BusyIndicator.Hide(); });

                if (!rlt.Flag)
                {
                    this.Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(rlt));
                    return;
                }

                this.Dispatcher.Invoke(() =>
                {
                    Growl.Success("保存成功");
                    // Reloads from the server so the selection shows the stored value.
                    RefreshData();
                });
            });


        }

        private void SettingClearingMode_OnLoaded(object sender, RoutedEventArgs e)
        {
            RefreshData();
        }

        public void RefreshData()
        {
            FutureUtils.QueueWorkItem(() =>
            {
                var rlt = GBiz.PurchaserConfigService.GetClearingMode();

                if (!rlt.Flag)
                {
                    this.Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(rlt));
                    return;
                }

                var payment = rlt.Data;

                this.Dispatcher.Invoke(() =>
                {
                    // Each Tag is compared on its own, and a match checks that button. If no Tag
                    // matches the returned code, the current selection is left as it is.
                    if (Convert.ToInt32(RioBtnDirectZero.Tag) == payment)
                    {
                        RioBtnDirectZero.IsChecked = true;
                    }

                    if (Convert.ToInt32(RioBtnFiveUp.Tag) == payment)
                    {
                        RioBtnFiveUp.IsChecked = true;
                    }

                    if (Convert.ToInt32(RioBtnFourUp.Tag) == payment)
                    {
                        RioBtnFourUp.IsChecked = true;
                    }

                });

            });
        }

        private void BtnLookDesc_Click(object sender, RoutedEventArgs e)
        {
            // Created on first use and kept in the field, so later clicks reuse the same dialog
            // instance.
            if (_settingClearingModeDescDialog == null)
            {
                _settingClearingModeDescDialog = new SettingClearingModeDescDialog();
            }

            DialogHost.Show(_settingClearingModeDescDialog);
        }
    }
}
