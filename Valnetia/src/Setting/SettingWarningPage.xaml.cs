/*
 * Edits four warning thresholds (amount, price, per-item volume and remnant), which the view model
 * holds as strings. RefreshData runs on load, fetches the current values on a worker thread and
 * writes them into the view model on the UI thread. Saving checks each value with
 * NumberUtils.IsNumericWithBlank and then sends all four in one service call.
 */
using System.Windows;
using System.Windows.Controls;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using SeldaTro.Utils;
using Valnetia.SDK.Future;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;
using Valnetia.ViewModels.Setting;

namespace Valnetia.Pages.Setting
{
    /// <summary>
    /// SettingWarningPage.xaml 的交互逻辑
    /// </summary>
    public partial class SettingWarningPage
    {
        public SettingWarningPage()
        {
            InitializeComponent();
        }

        private void BtnSave_Click(object sender, RoutedEventArgs e)
        {
            SettingWarningViewModel settingWarningViewModel = this.DataContext as SettingWarningViewModel;
            string amountWarning = settingWarningViewModel.AmountWarning;
            // The four values are checked in the order amount, price, volume, remnant. The first
            // one that fails shows its message and returns, so nothing is sent.
            if (!NumberUtils.IsNumericWithBlank(amountWarning))
            {
                Growl.Success("预警件数的数据格式不正确");
                return;
            }

            string priceWarning = settingWarningViewModel.PriceWarning;
            if (!NumberUtils.IsNumericWithBlank(priceWarning))
            {
                Growl.Success("预警金额的数据格式不正确");
                return;
            }

            string volumeWarning = settingWarningViewModel.VolumeWarning;
            if (!NumberUtils.IsNumericWithBlank(volumeWarning))
            {
                Growl.Success("预警每件重量的数据格式不正确");
                return;
            }

            string remnantVolumeWarning = settingWarningViewModel.RemnantVolumeWarning;
            if (!NumberUtils.IsNumericWithBlank(remnantVolumeWarning))
            {
                Growl.Success("预警零头的数据格式不正确");
                return;
            }

            // The worker sends the locals captured above, so it submits exactly the strings that
            // passed the checks, even if the view model changes afterwards.
            FutureUtils.QueueWorkItem(() =>
            {
                BizVo bizVo = GBiz.PurchaserConfigService.SaveWarning(amountWarning, priceWarning, volumeWarning, remnantVolumeWarning);

                if (!bizVo.Flag)
                {
                    this.Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(bizVo));
                    return;
                }

                this.Dispatcher.Invoke(() => Growl.Success("保存成功", 3));
            });
        }

        private void SettingWarningPage_OnLoaded(object sender, RoutedEventArgs e)
        {
            this.RefreshData();
        }

        /// <summary>
        /// Replaces all four fields with the values the service returns. On failure the current
        /// values stay and the error goes to UIHelper.HandleRemoteResult.
        /// </summary>
        public void RefreshData()
        {
            SettingWarningViewModel settingWarningViewModel = this.DataContext as SettingWarningViewModel;

            BusyIndicator.Show();
            FutureUtils.QueueWorkItem(() =>
            {
                BizVo<PurchaserConfigWarningVo> bizVo = GBiz.PurchaserConfigService.GetWarning();
                // Hidden before Flag is checked, so the indicator clears on both success and
                // failure.
                this.Dispatcher.Invoke(() => BusyIndicator.Hide());
                if (!bizVo.Flag)
                {
                    this.Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(bizVo));
                    return;
                }

                PurchaserConfigWarningVo purchaserConfigVo = bizVo.Data;
                this.Dispatcher.Invoke(() =>
                {
                    // The fields are reset first. If the service returns no data, the form ends up
                    // empty instead of keeping stale values.
                    settingWarningViewModel.AmountWarning = null;
                    settingWarningViewModel.PriceWarning = null;
                    settingWarningViewModel.VolumeWarning = null;
                    settingWarningViewModel.RemnantVolumeWarning = null;
                    if (purchaserConfigVo != null)
                    {
                        settingWarningViewModel.AmountWarning = purchaserConfigVo.AmountWarning;
                        settingWarningViewModel.PriceWarning = purchaserConfigVo.PriceWarning;
                        settingWarningViewModel.VolumeWarning = purchaserConfigVo.VolumeWarning;
                        settingWarningViewModel.RemnantVolumeWarning = purchaserConfigVo.RemnantVolumeWarning;
                    }

                });
            });
        }

        /// <summary>
        /// Selecting all text on focus means typing replaces the existing threshold instead of
        /// adding to it.
        /// </summary>
        private void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            (sender as TextBox).SelectAll();
        }
    }
}
