/*
 * Loads and saves the small-printer settings shown on this page. RefreshData queues two background
 * work items. The first lists the machine's printers into the view model's SmallPrinters. The
 * second fetches the stored configuration, waits for the first item's result, and then copies the
 * configuration into the view model and the size radio buttons on the UI thread. Save builds a
 * PurchaserConfigPrinterVo from the view model and sends it on a background work item, and the
 * radio buttons, selection changes and a button all call it directly. The canSaved flag links the
 * two, so Save does nothing from the start of a refresh until its second work item ends.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using SeldaTro.Model.Entity;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using SeldaTro.Utils;
using Valnetia.SDK.Extension;
using Valnetia.SDK.Future;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;
using Valnetia.ViewModels;
using Valnetia.ViewModels.Setting;

namespace Valnetia.Pages.Setting
{
    /// <summary>
    /// 打印机设置
    /// </summary>
    public partial class SettingPrinterPage
    {
        /// <summary>
        /// Count choices for the count combo box. Keys are the shown text and values are the
        /// numbers, so items bind as key/value pairs. It is filled once in the constructor and only
        /// set as ItemsSource after a successful remote load.
        /// </summary>
        private readonly Dictionary<string, int> printerCountDictionary = new Dictionary<string, int>();
        /// <summary>
        /// Printer type choices mapped to the numbers 1 and 2, bound the same way as the count
        /// dictionary.
        /// </summary>
        private readonly Dictionary<string, int> printerDriverDictionary = new Dictionary<string, int>();

        /// <summary>
        /// Created on the first click and then reused, so every later click shows the same dialog
        /// instance.
        /// </summary>
        private SettingPrinterSmallImgDialog
            settingPrinterSmallImgDialog;

        /// <summary>
        /// Created lazily and reused, like the image dialog.
        /// </summary>
        private SettingPrinterDescDialog _settingPrinterDescDialog;

        // 当获取本地打印机时禁用保存
        private bool canSaved = true;

        public SettingPrinterPage()
        {
            InitializeComponent();

            printerCountDictionary.Add("1", 1);
            printerCountDictionary.Add("2", 2);
            printerCountDictionary.Add("3", 3);
            printerCountDictionary.Add("4", 4);
            printerCountDictionary.Add("5", 5);
            printerCountDictionary.Add("6", 6);
            printerCountDictionary.Add("7", 7);

            printerDriverDictionary.Add("热敏打印机", 1);
            printerDriverDictionary.Add("针式打印机", 2);
        }

        private void SettingPrinterPage_OnLoaded(object sender, RoutedEventArgs e)
        {
            this.RefreshData();
        }

        public void RefreshData()
        {
            // Blocks Save until the remote settings have been applied, so change handlers that
            // fire while values are being filled in do not send half-loaded settings back.
            canSaved = false;

            SettingPrinterViewModel settingPrinterViewModel = this.DataContext as SettingPrinterViewModel;

            // 获取本机打印机
            var getLocalPrinterWir = FutureUtils.QueueWorkItem(state =>
            {
                // Runs on a worker thread. The result is returned so that the second work item can
                // wait on it with GetResult.
                var localPrinterBizVo = GBiz.CommonService.GetPrinters();
                if (localPrinterBizVo.Flag)
                {
                    var printerNames = localPrinterBizVo.Data;
                    // The collection is changed on the UI thread and cleared first, so repeated
                    // refreshes do not add duplicates. If the lookup fails, the old list is left
                    // as it is.
                    this.Dispatcher.Invoke(() =>
                    {
                        settingPrinterViewModel.SmallPrinters.Clear();
                        if (printerNames != null && printerNames.Count > 0)
                        {
                            foreach (string printerName in printerNames)
                            {
                                PrinterViewModel printerViewModel = new PrinterViewModel();
                                printerViewModel.Id = printerName;
                                printerViewModel.Name = printerName;
                                settingPrinterViewModel.SmallPrinters.Add(printerViewModel);
                            }
                        }
                    });
                }
                
                return localPrinterBizVo;
            });

            //开始请求
            BusyIndicator.Show();

            FutureUtils.QueueWorkItem(() =>
            {
                //获取远程数据
                BizVo<PurchaserConfigPrinterVo> printerInfoBizVo = GBiz.PurchaserConfigService.GetPrinter();

                // Blocks this work item until the local printer lookup finishes. The remote
                // request above has already been sent, so it does not wait on the local one.
                var localPrinterBizVo = getLocalPrinterWir.GetResult() as BizVo<List<string>>;

                //取消请求状态
                this.Dispatcher.Invoke(() => { BusyIndicator.Hide(); });
                
                // 加载本地打印机失败
                if (localPrinterBizVo.Flag == false)
                {
                    // A failed local lookup is only reported, and loading of the remote settings
                    // carries on.
                    this.Dispatcher.Invoke(() => { return UIHelper.HandleRemoteResult(localPrinterBizVo); });
                }
            
                // 加载远程数据失败
                if (printerInfoBizVo.Flag == false)
                {
                    this.Dispatcher.Invoke(() => { return UIHelper.HandleRemoteResult(printerInfoBizVo); });
                    // Re-enables saving even though nothing was loaded, so what is on screen can
                    // still be saved.
                    canSaved = true;
                    return;
                }

                var purchaserConfigPrinterVo = printerInfoBizVo.Data;
                // A successful call with no data skips the UI update but still re-enables saving
                // below.
                if (purchaserConfigPrinterVo != null)
                {
                    // 加载远程数据成功
                    this.Dispatcher.Invoke(() =>
                    {
                        // Item sources are bound here, once the remote values are known, not in
                        // the constructor.
                        CboBoxSmallPrinterCount.ItemsSource = printerCountDictionary;
                        CboBoxSmallPrinterType.ItemsSource = printerDriverDictionary;

                        settingPrinterViewModel.SmallPrinterCount = purchaserConfigPrinterVo.SmallPrinterCount;

                        settingPrinterViewModel.IsSmallPrintAddress = purchaserConfigPrinterVo.SmallPrintAddressChecked;
                        settingPrinterViewModel.IsSmallPrintContact =
                            purchaserConfigPrinterVo.SmallPrintContactChecked;
                        // Company name printing is forced on whatever the stored value is, and
                        // Save always sends true for it as well.
                        settingPrinterViewModel.IsSmallPrintCompanyName = true;
                        settingPrinterViewModel.IsSmallPrintPhone = purchaserConfigPrinterVo.SmallPrintPhoneChecked;
                        settingPrinterViewModel.IsSmallSaveAndAutoPrint =
                            purchaserConfigPrinterVo.SmallSaveAndAutoPrintChecked;
                        settingPrinterViewModel.IsSmallPrintOrderRemark =
                            purchaserConfigPrinterVo.SmallPrintOrderRemarkChecked;
                        settingPrinterViewModel.SmallPrinterName = purchaserConfigPrinterVo.SmallPrinterName;
                        settingPrinterViewModel.MarkPrinterName = purchaserConfigPrinterVo.MarkPrinterName;
                        settingPrinterViewModel.SmallPrinterType = purchaserConfigPrinterVo.SmallPageType;
                        // Margins are held as text for the text boxes and parsed back with ToInt
                        // in Save.
                        settingPrinterViewModel.SmallLeftMargin =
                            purchaserConfigPrinterVo.SmallLeftMargin.ToStr();
                        settingPrinterViewModel.SmallTopMargin =
                            purchaserConfigPrinterVo.SmallTopMargin.ToStr();

                        // Only 110 and 80 have their own buttons. Any other value, e.g. 0 or 76,
                        // falls to the else branch and checks the 58 button, while the view model
                        // keeps the stored value.
                        if (purchaserConfigPrinterVo.SmallPageType == 110)
                        {
                            this.RBtnSmallSize110.IsChecked = true;
                        }
                        else if (purchaserConfigPrinterVo.SmallPageType == 80)
                        {
                            this.RBtnSmallSize80.IsChecked = true;
                        }
                        else
                        {
                            this.RBtnSmallSize58.IsChecked = true;
                        }
                    });
                }

                // Set from the worker thread after the UI updates above have finished, because
                // Dispatcher.Invoke waits for them to complete.
                canSaved = true;
            }, WorkItemPriority.High);
        }

        private void Save()
        {
            // Returns silently while a refresh is running; the change is not queued to be saved
            // later.
            if (!canSaved)
            {
                return;
            }
            
            // 远程
            SettingPrinterViewModel settingPrinterViewModel = this.DataContext as SettingPrinterViewModel;

            PurchaserConfigPrinterVo purchaserConfigPrinterVo = new PurchaserConfigPrinterVo();
            // The driver name is always the fixed value SmallPrinter, whatever type is selected.
            purchaserConfigPrinterVo.PrinterDriver = "SmallPrinter";
            purchaserConfigPrinterVo.MarkPageWidth = settingPrinterViewModel.MarkPrinterSize;
            
            purchaserConfigPrinterVo.SmallPageType = settingPrinterViewModel.SmallPrinterType;

            purchaserConfigPrinterVo.MarkPrinterName = settingPrinterViewModel.MarkPrinterName;
            purchaserConfigPrinterVo.SmallPrinterName = settingPrinterViewModel.SmallPrinterName;
            purchaserConfigPrinterVo.SmallPrinterCount = settingPrinterViewModel.SmallPrinterCount;
            purchaserConfigPrinterVo.SmallPrintAddressChecked = settingPrinterViewModel.IsSmallPrintAddress;
            purchaserConfigPrinterVo.SmallPrintContactChecked = settingPrinterViewModel.IsSmallPrintContact;
            purchaserConfigPrinterVo.SmallPrintCompanyNameChecked = true;
            purchaserConfigPrinterVo.SmallPrintPhoneChecked = settingPrinterViewModel.IsSmallPrintPhone;
            purchaserConfigPrinterVo.SmallSaveAndAutoPrintChecked =
                settingPrinterViewModel.IsSmallSaveAndAutoPrint;
            purchaserConfigPrinterVo.SmallPrintOrderRemarkChecked =
                settingPrinterViewModel.IsSmallPrintOrderRemark;

            // Blank margin text is not parsed, so the field keeps the value the new Vo starts
            // with.
            if (settingPrinterViewModel.SmallLeftMargin.IsNoneBlank())
            {
                purchaserConfigPrinterVo.SmallLeftMargin = settingPrinterViewModel.SmallLeftMargin.ToInt();
            }
            if (settingPrinterViewModel.SmallTopMargin.IsNoneBlank())
            {
                purchaserConfigPrinterVo.SmallTopMargin = settingPrinterViewModel.SmallTopMargin.ToInt();
            }

            //开始请求
            BusyIndicator.Show();

            // The Vo is built in full on the UI thread before the work item is queued, so the
            // worker only reads it.
            FutureUtils.QueueWorkItem(() =>
            {
                //获取远程数据
                var tempResult = GBiz.PurchaserConfigService.SavePrinter(
                    purchaserConfigPrinterVo
                );


                //取消请求状态
                this.Dispatcher.Invoke(() => BusyIndicator.Hide());
                //加载远程数据失败
                if (tempResult.Flag == false)
                {
                    // On failure the result goes to HandleRemoteResult and no success message is
                    // shown, and the view model keeps the unsaved values.
                    this.Dispatcher.Invoke(() => { return UIHelper.HandleRemoteResult(tempResult); });
                    return;
                }
                // 加载远程数据成功
                this.Dispatcher.Invoke(() =>
                {
                    Growl.Success("保存成功");
                });
            }, WorkItemPriority.High);
        }

        private void BtnSmallPrintSize_OnClick(object sender, RoutedEventArgs e)
        {
            RadioButton button = sender as RadioButton;

            // An unchecked button, or a null IsChecked, leaves the type unchanged, but Save below
            // still runs. For a checked button the Tag is converted with Convert.ToInt32, e.g. a
            // Tag of "80" becomes 80.
            if (button.IsChecked != null)
            {
                if (button.IsChecked.Value)
                {
                    (this.DataContext as SettingPrinterViewModel).SmallPrinterType =
                        Convert.ToInt32(button.Tag);
                }
            }

            this.Save();
        }

        private void BinSmallImage_OnClick(object sender, RoutedEventArgs e)
        {
            if (settingPrinterSmallImgDialog == null)
            {
                settingPrinterSmallImgDialog = new SettingPrinterSmallImgDialog();
            }

            DialogHost.Show(settingPrinterSmallImgDialog);
        }

        /// <summary>
        /// Every selection change saves at once. During a refresh the canSaved guard makes these
        /// calls do nothing.
        /// </summary>
        private void Selector_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.Save();
        } 

        /// <summary>
        /// Saves on click, under the same canSaved guard.
        /// </summary>
        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            this.Save();
        }

        private void BinDesc_OnClick(object sender, RoutedEventArgs e)
        {
            if (_settingPrinterDescDialog == null)
            {
                _settingPrinterDescDialog = new SettingPrinterDescDialog();
            }

            DialogHost.Show(_settingPrinterDescDialog);
        }
    }
}
