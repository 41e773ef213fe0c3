/*
 * Edits the stock range settings held in the SettingStockViewModel that serves as the page's
 * DataContext: a mode code (1, 2 or 3, set by the radio handlers), a near-range type, and a start
 * and end date. Save checks the fields the chosen mode needs, formats the dates as yyyy-MM-dd
 * strings and sends them on a worker thread. RefreshData loads the stored settings in the
 * background and writes them back through the Dispatcher, filling in defaults for missing values.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using NLog;

using Valnetia.Support;
using Valnetia.Skin.Windows.Controls;

using Valnetia.SDK.Future;
using SeldaTro.Support;
using Valnetia.ViewModels.Setting;
using SeldaTro.Model.Vo;

namespace Valnetia.Pages.Setting
{
    /// <summary>
    /// SettingStockPage.xaml 的交互逻辑
    /// </summary>
    public partial class SettingStockPage : Border
    {
        private SettingStockDescDialog _settingStockDescDialog;

        public SettingStockPage()
        {
            InitializeComponent();
        }

        private void BtnSave_Click(object sender, RoutedEventArgs e)
        {
            var settingStockViewModel = (this.DataContext as SettingStockViewModel);

            var modeType = settingStockViewModel.ModeType;
            var nearTimeType = settingStockViewModel.NearTimeType;

            // An empty string marks an unset date. The mode-3 checks below test for it, and it is
            // what gets sent when a date is null.
            var configStartTime = "";
            var configEndTime = "";

            if (settingStockViewModel.ConfigStartTime != null)
            {
                configStartTime = settingStockViewModel.ConfigStartTime.Value.ToString("yyyy-MM-dd");
            }

            if (settingStockViewModel.ConfigEndTime != null)
            {
                configEndTime = settingStockViewModel.ConfigEndTime.Value.ToString("yyyy-MM-dd");
            }


            // Mode 2 needs a positive near-range type and mode 3 needs both dates, while any other
            // mode skips validation. For example, mode 3 with only a start date shows the end-date
            // error and returns before anything is sent.
            if (modeType == 2)
            {
                if (nearTimeType <= 0)
                {
                    Growl.Error("最近范围类型不能空");
                    return;
                }
            }
            else if (modeType == 3)
            {
                if (string.IsNullOrWhiteSpace(configStartTime))
                {
                    Growl.Error("区间范围的开始时间不能为空");
                    return;
                }

                if (string.IsNullOrWhiteSpace(configEndTime))
                {
                    Growl.Error("区间范围的结束时间不能为空");
                    return;
                }
            }


            BusyIndicator.Show();

            FutureUtils.QueueWorkItem(() =>
            {
                // All values were copied into locals on the UI thread, so the worker never reads
                // the view model.
                var rlt = GBiz.PurchaserConfigService.SaveStockConfig(modeType, nearTimeType, configStartTime,
                    configEndTime);

                this.Dispatcher.Invoke(() => { BusyIndicator.Hide(); });

                if (!rlt.Flag)
                {
                    this.Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(rlt));
                    return;
                }

                this.Dispatcher.Invoke(() =>
                {
                    Growl.Success("保存成功");
                    RefreshData();
                });
            });

        }



        private void BinDesc_OnClick(object sender, RoutedEventArgs e)
        {
            if (_settingStockDescDialog == null)
            {
                _settingStockDescDialog = new SettingStockDescDialog();
            }

            DialogHost.Show(_settingStockDescDialog);

        }

        private void SettingStockPage_OnLoaded(object sender, RoutedEventArgs e)
        {
            RefreshData();
        }

        public void RefreshData()
        {
            // Captured on the UI thread and only written inside Dispatcher.Invoke below.
            var settingStockViewModel = (this.DataContext as SettingStockViewModel);

            BusyIndicator.Show();

            FutureUtils.QueueWorkItem(() =>
            {
                var rlt = GBiz.PurchaserConfigService.GetStockConfig();

                this.Dispatcher.Invoke(() => { BusyIndicator.Hide(); });

                if (!rlt.Flag)
                {
                    this.Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(rlt));
                    return;
                }

                var data = rlt.Data;

                // A null payload leaves the view model untouched and applies no defaults.
                if (data != null)
                {
                    this.Dispatcher.Invoke(() =>
                    {
                        // Missing values fall back to mode 2 and near type 6, so a config with
                        // both unset shows mode 2 with type 6.
                        settingStockViewModel.ModeType = data.ModeType ?? 2;
                        settingStockViewModel.NearTimeType = data.NearTimeType ?? 6;

                        // A blank date keeps the view model's current value instead of clearing
                        // it. A non-blank date is parsed with Convert.ToDateTime using the current
                        // culture.
                        if (!string.IsNullOrWhiteSpace(data.ConfigStartTime))
                        {
                            settingStockViewModel.ConfigStartTime = Convert.ToDateTime(data.ConfigStartTime);
                        }

                        if (!string.IsNullOrWhiteSpace(data.ConfigEndTime))
                        {
                            settingStockViewModel.ConfigEndTime = Convert.ToDateTime(data.ConfigEndTime);
                        }
                    });
                }

            });

        }


        /// <summary>
        /// Sets mode 1. The two handlers below set 2 and 3, the codes Save validates.
        /// </summary>
        private void RbtnAll_OnClick(object sender, RoutedEventArgs e)
        {
            (this.DataContext as SettingStockViewModel).ModeType = 1;
        }

        private void RbtnNear_OnClick(object sender, RoutedEventArgs e)
        {
            (this.DataContext as SettingStockViewModel).ModeType = 2;
        }

        private void RbtnBetween_OnClick(object sender, RoutedEventArgs e)
        {
            (this.DataContext as SettingStockViewModel).ModeType = 3;
        }

        
    }
}
