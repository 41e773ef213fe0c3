/*
 * Shows and edits an enterprise card. On load it fetches the saved card from
 * GBiz.EnterpriseCardService in a background work item. It then copies the company name, phone,
 * address and QR code into the EnterpriseCardMainViewModel held in DataContext, and ticks the
 * targets listed in the comma-separated ConfigValue. Saving validates the fields, joins the ticked
 * target identities back into that same comma format, calls Save, then reloads through
 * RefreshData. The view model holds the QR code as a Base64 string, set either from the server or
 * from a picked image file, and decodes it to an image for display and for printing. Each service
 * call keeps one order: show BusyIndicator, run the call off the UI thread, hide the indicator
 * through the Dispatcher, then either pass a failed result to UIHelper.HandleRemoteResult or
 * update the UI on the Dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.IO;
using System.Linq;
using System.Drawing.Imaging;
using SeldaTro.Model.Vo;
using SeldaTro.Model.Vo.MyApp;
using SeldaTro.Support;
using SeldaTro.Utils;
using Valnetia.SDK.Future;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;
using Valnetia.ViewModels.MyApp.Card;
using Microsoft.Win32;
using ZXing;
using ZXing.Common;
using ZXing.QrCode;

namespace Valnetia.Pages.MyApp.Card
{
    public partial class EnterpriseCardMainPage : Border
    {
        public EnterpriseCardMainPage()
            : base()
        {
            this.InitializeComponent();
        }

        private void BtnReturn_OnClick(object sender, RoutedEventArgs e) {
            UIPage.GoToPage("/Pages/MyApp/MyAppGuidePage.xaml");
        }

        private void EnterpriseCard_OnLoaded(object sender, RoutedEventArgs e) {
            RefreshData();
        }

        public void RefreshData() {
            // The view model is read here on the UI thread because DataContext is a dependency
            // property and cannot be read from the worker thread; the lambdas below capture this
            // local instead.
            EnterpriseCardMainViewModel enterpriseCardMainViewModel = this.DataContext as EnterpriseCardMainViewModel;
            
            BusyIndicator.Show();
            //处理
            FutureUtils.QueueWorkItem(() => {
                BizVo<EnterpriseCardVo> rv = GBiz.EnterpriseCardService.Get();
                // The indicator is hidden before the Flag check so it goes away on both the
                // failure and the success path.
                this.Dispatcher.Invoke(() => { BusyIndicator.Hide(); });
                if (!rv.Flag) {
                    // The Func overload of Invoke runs the handler on the UI thread and waits for
                    // it; the worker then stops without touching the view model.
                    this.Dispatcher.Invoke(() => { return UIHelper.HandleRemoteResult(rv); });
                    return;
                }

                EnterpriseCardVo enterpriseCardVo = rv.Data;

                //界面展示处理
                if (enterpriseCardVo != null) {
                    // When the service returns no card data, nothing in the view model changes. A
                    // ConfigValue of "a,b" becomes ["a","b"], while a blank value leaves the list
                    // empty so no target gets ticked.
                    List<string> targetList = new List<string>();
                    if (!string.IsNullOrWhiteSpace(enterpriseCardVo.ConfigValue)) {
                        targetList.AddRange(enterpriseCardVo.ConfigValue.Split(','));
                    }
                    this.Dispatcher.Invoke(() => {
                        enterpriseCardMainViewModel.CompanyName = enterpriseCardVo.CompanyName;
                        enterpriseCardMainViewModel.PhoneNumber = enterpriseCardVo.PhoneNumber;
                        enterpriseCardMainViewModel.Address = enterpriseCardVo.Address;
                        enterpriseCardMainViewModel.QrCode = enterpriseCardVo.QrCode;
                        if (!string.IsNullOrWhiteSpace(enterpriseCardVo.QrCode)) {
                            // The Base64 string is decoded to a 240x240 image; a blank QR code or
                            // a null result leaves ImgQrCode showing whatever it had before.
                            var qrCodeImage = BitmapUtils.Base64ToImage(enterpriseCardMainViewModel.QrCode, 240, 240);
                            if (qrCodeImage != null) {
                                using (MemoryStream ms = new MemoryStream()) {
                                    // The decoded image is re-encoded as PNG into memory so the
                                    // WPF BitmapImage can read it, and the stream is rewound to
                                    // the start before loading.
                                    qrCodeImage.Save(ms, ImageFormat.Png);
                                    ms.Position = 0;
                                    BitmapImage bitmapImage = new BitmapImage();
                                    bitmapImage.BeginInit();
                                    bitmapImage.StreamSource = ms;
                                    // OnLoad makes EndInit read the whole stream at once, which is
                                    // what lets the using block dispose the MemoryStream straight
                                    // afterwards.
                                    bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                                    bitmapImage.EndInit();
                                    ImgQrCode.Source = bitmapImage;
                                }
                            }
                        }
                        
                        // Only targets whose Identity appears in the list are set to checked;
                        // every other target keeps whatever IsChecked value it already had.
                        enterpriseCardMainViewModel.PurchaserSaleTargets.ForEach(vm => {
                            if (targetList.Contains(vm.Identity)) {
                                vm.IsChecked = true;
                            }
                        });
                    });
                }
            });
        }

        private void BtnSave_Click(object sender, RoutedEventArgs e) {
            EnterpriseCardMainViewModel enterpriseCardMainViewModel = this.DataContext as EnterpriseCardMainViewModel;
            // All inputs are copied out on the UI thread before the work item starts.
            string companyName = enterpriseCardMainViewModel.CompanyName;
            string phone = enterpriseCardMainViewModel.PhoneNumber;
            string address = enterpriseCardMainViewModel.Address;
            string qrUrl = enterpriseCardMainViewModel.QrCodeUrl;
            string qrCode = enterpriseCardMainViewModel.QrCode;

            string configValue = "";

            // The phone number is optional and is validated only when it is non-blank.
            if (!string.IsNullOrWhiteSpace(phone)) {
                if (!CheckUtils.CheckPhone(phone)) {
                    Growl.Error("您输入的手机号不存在或不合法!");
                    return;
                }
            }

            var selTargetList = enterpriseCardMainViewModel.PurchaserSaleTargets.Where(vm => vm.IsChecked).Select(vm => vm.Identity).ToList();
            // Ticked targets require card content: with at least one target ticked, at least one
            // of phone, company name, address or QR code must be non-blank. Ticking identities "a"
            // and "b" gives a configValue of "a,b"; with none ticked, an empty string is sent.
            if (selTargetList.Count > 0) {
                if (string.IsNullOrWhiteSpace(phone) && string.IsNullOrWhiteSpace(companyName) && string.IsNullOrWhiteSpace(address) && string.IsNullOrWhiteSpace(qrCode)) {
                    Growl.Error("公司名称，公司地址，联系电话，二维码必须选择一项");
                    return;
                }
                configValue = string.Join(",", selTargetList);
            }

            BusyIndicator.Show();
            //处理
            FutureUtils.QueueWorkItem(() => {
                // The QR code is sent as the Base64 string held in the view model.
                BizVo rv = GBiz.EnterpriseCardService.Save(qrCode, companyName, address, phone, configValue);
                this.Dispatcher.Invoke(() => { BusyIndicator.Hide(); });
                if (!rv.Flag) {
                    this.Dispatcher.Invoke(() => { return UIHelper.HandleRemoteResult(rv); });
                    return;
                }

                //界面展示处理
                this.Dispatcher.Invoke(() => {
                    Growl.Success("保存成功");
                    // Reloading after a successful save reads back the stored values, including
                    // the target list.
                    RefreshData();
                });
            });
        }

        private void BtnQrCode_Click(object sender, RoutedEventArgs e) {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = "图片(*.jpg)|*.jpg|图片(*.png)|*.png|图片(*.gif)|*.gif";
            bool? result = openFileDialog.ShowDialog();
            if (result.HasValue && result.Value) {
                FileInfo fi = new FileInfo(openFileDialog.FileName);
                // Files larger than 1024*1024 bytes are rejected before anything in the view model
                // changes.
                if (fi.Length > (1024 * 1024)) {
                    Growl.Error("图片文件要小于2M");
                    return;
                }
                EnterpriseCardMainViewModel enterpriseCardMainViewModel = this.DataContext as EnterpriseCardMainViewModel;
                // The view model keeps the Base64 form used by Save and Print, while the preview
                // below loads directly from the file path.
                enterpriseCardMainViewModel.QrCode = BitmapUtils.ImageToBase64(openFileDialog.FileName);

                BitmapImage bitmapImage = new BitmapImage();
                bitmapImage.BeginInit();
                bitmapImage.UriSource = new Uri(openFileDialog.FileName, UriKind.RelativeOrAbsolute);
                bitmapImage.EndInit();
                ImgQrCode.Source = bitmapImage;
            }
        }

        private void BtnPrinter_Click(object sender, RoutedEventArgs e) {
            EnterpriseCardMainViewModel enterpriseCardMainViewModel = this.DataContext as EnterpriseCardMainViewModel;
            EnterpriseCardPrintVo e1 = new EnterpriseCardPrintVo();
            e1.CompanyName = enterpriseCardMainViewModel.CompanyName;
            e1.PhoneNumber = enterpriseCardMainViewModel.PhoneNumber;
            e1.Address = enterpriseCardMainViewModel.Address;
            if (!string.IsNullOrWhiteSpace(enterpriseCardMainViewModel.QrCode)) {
                // The print copy decodes the QR code at 120x120, half the on-screen size; when
                // there is no QR code, the print object's QrCode is left unset.
                e1.QrCode = BitmapUtils.Base64ToImage(enterpriseCardMainViewModel.QrCode, 120, 120);
            }


            BusyIndicator.Show();
            //处理
            FutureUtils.QueueWorkItem(() => {
                // Print runs off the UI thread, using e1, which was fully built on the UI thread
                // beforehand.
                BizVo rv = GBiz.EnterpriseCardService.Print(e1);
                this.Dispatcher.Invoke(() => { BusyIndicator.Hide(); });
                if (!rv.Flag) {
                    this.Dispatcher.Invoke(() => { return UIHelper.HandleRemoteResult(rv); });
                    return;
                }

                //界面展示处理
                this.Dispatcher.Invoke(() => {
                    Growl.Success("打印成功");
                });
            });
        }
    }
}
