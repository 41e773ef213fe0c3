/*
 * Shows a payment QR code built from the view model's PayUrl and polls the order status once a
 * second on a thread-pool timer. When the status call reports success, it switches to the success
 * panel and counts down three seconds before hiding itself from "MainDialogHost". The `timer`
 * field is shared by the polling callback, the countdown and the close button, and setting it to
 * null stops further re-arming. The DataContext must be a ProfilePayQrCodeViewModel before the
 * dialog loads, because it is cast and dereferenced without a check.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using ZXing;
using ZXing.Common;
using ZXing.QrCode;
using NLog;
using SeldaTro.Model.Entity;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using SeldaTro.Utils;
using Valnetia.Skin.Windows.Controls;
using Valnetia.ViewModels.Profile;

namespace Valnetia.Pages.Profile
{
    /// <summary>
    /// ProfilePayQrCodeDialog.xaml 的交互逻辑
    /// </summary>
    public partial class ProfilePayQrCodeDialog : Border
    {
        private static readonly Logger log = LogManager.GetLogger("Program");

        private string orderId;

        private Timer timer, closeTimer;

        private int closeEffectiveTime = 3;

        private Thread closeThread;

        private MainWindow own;

        public ProfilePayQrCodeDialog()
        {
            InitializeComponent();
        }

        public ProfilePayQrCodeDialog(MainWindow own)
        {
            InitializeComponent();
            this.own = own;
        }

        public void InitializeCheckOrderStatus()
        {
            // The first load creates the polling timer, and later loads re-arm the existing one,
            // so a reopened dialog resumes polling with its original order id.
            if (this.timer == null)
            {
                var viewModel = this.DataContext as ProfilePayQrCodeViewModel;
                this.timer = new Timer(this.CheckOrderStatusCallback, viewModel.Id, 1000, 1000);
            }
            else
            {
                timer.Change(1000, 1000);
            }
            if (closeTimer == null)
            {
                var viewModel = this.DataContext as ProfilePayQrCodeViewModel;
                // A due time and period of -1 create the countdown timer disabled; it only starts
                // ticking when ShowSuccessView arms it.
                closeTimer = new Timer(this.CalcValidCloseTime, viewModel.Id, -1, -1);
            }
        }

        /// <summary>
        /// 检测订单状态
        /// </summary>
        /// <param name="state">订单编号</param>
        private void CheckOrderStatusCallback(Object state)
        {
            try
            {
                string orderCode = Convert.ToString(state);
                // Polling is suspended while the status request runs, so a slow request cannot
                // overlap the next tick; it is re-armed below only if no success was seen.
                timer.Change(-1, -1);
                var result = GBiz.PurchaserService.CheckMemberOrderStatus(orderCode);
                if (result != null && result.Flag && result.Data == 3)
                {
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        ShowSuccessView();
                    }));
                    timer.Change(-1, -1);
                }
                else
                {
                    // The close button or the countdown may have disposed and nulled the timer
                    // while the request ran, and in that case polling is not restarted.
                    if (timer != null)
                    {
                        timer.Change(1000, 1000);
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error(ex, "支付获得状态出错了");
            }
        }

        private void CalcValidCloseTime(Object state)
        {
            try
            {
                // Each tick disables the timer and re-arms it only if time remains, giving one
                // decrement per second; starting from 3, the countdown shows 2, 1 and 0, then
                // hides the dialog.
                closeTimer.Change(-1, -1);
                closeEffectiveTime--;
                this.Dispatcher.Invoke(new Action(() =>
                {
                    var viewModel = this.DataContext as ProfilePayQrCodeViewModel;
                    viewModel.CloseTime = closeEffectiveTime;
                }));
                if (closeEffectiveTime <= 0)
                {
                    closeTimer.Change(-1, -1);
                    if (timer != null)
                    {
                        timer.Change(-1, -1);
                        timer.Dispose();
                        timer = null;
                    }
                    // Hiding touches UI elements, so it is marshalled to the dispatcher thread
                    // like the CloseTime update.
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        DialogHost.Hide("MainDialogHost", this);
                    }));
                }
                else
                {
                    closeTimer.Change(1000, 1000);
                }
            }
            catch (Exception ex)
            {
                log.Error(ex, "支付关闭出错了");
            }
        }

        private void ShowSuccessView()
        {
            GrdPay.Visibility = Visibility.Collapsed;
            GrdPaySuccess.Visibility = Visibility.Visible;

            closeTimer.Change(1000, 1000);

            // `own` is null when the parameterless constructor was used, so the refresh is skipped
            // in that case.
            own?.RefreshLoginSession();
        }

        public void LoadOrderId(string orderId)
        {
            this.orderId = orderId;
        }

        #region UI 事件


        private void ProfilePayQrCodeDialog_OnLoaded(object sender, RoutedEventArgs e)
        {
            GrdPay.Visibility = Visibility.Visible;
            GrdPaySuccess.Visibility = Visibility.Collapsed;
            // Resets the countdown on every load, because the dialog instance and its countdown
            // timer are reused between openings.
            closeEffectiveTime = 3;

            if (closeThread != null && closeThread.IsAlive)
            {
                closeThread.Abort();
            }

            var viewModel = this.DataContext as ProfilePayQrCodeViewModel;
            viewModel.Username = LocalSession.WorkerName;
            viewModel.MemberType = LocalSession.MemberType;
            if (LocalSession.IsMember)
            {
                // Round-tripping through the short date string drops the time of day, so the
                // difference counts whole calendar days; an end date five days after today gives
                // "5天".
                var d1 = Convert.ToDateTime(DateUtils.ToDay().ToShortDateString());
                var d2 = Convert.ToDateTime(DateUtils.ToDateTime(LocalSession.EffectiveEndTime).ToShortDateString());
                viewModel.Effective = d2.Subtract(d1).Days + "天";
            }
            else
            {
                viewModel.Effective = "永远";
            }
            viewModel.Avatar = LocalSession.CompanyAvatar;
            // The QR code is regenerated on each load from the current PayUrl at 200 by 200
            // pixels.
            ImagePayQrCode.Source = CreateQRCode(viewModel.PayUrl, 200, 200);

            InitializeCheckOrderStatus();
        }

        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            if (this.timer != null)
            {
                this.timer.Change(-1, -1);
                this.timer.Dispose();
                this.timer = null;
            }

            DialogHost.Hide("MainDialogHost");
        }

        #endregion

        #region 辅助方法

        [DllImport("gdi32")]
        private static extern int DeleteObject(IntPtr o);

        /// <summary>
        /// 生成二维码
        /// </summary>
        /// <param name="content">输入文字</param>
        /// <param name="width">二维码宽度</param>
        /// <param name="height">二维码高度</param>
        /// <returns>二维码的Image</returns>
        private ImageSource CreateQRCode(string content, int width = 128, int height = 128)
        {
            // Margin 0 removes ZXing's default blank border so the code fills the requested size,
            // and DisableECI leaves the ECI designator out of the encoded data.
            EncodingOptions options = new QrCodeEncodingOptions
            {
                DisableECI = true,
                CharacterSet = "UTF-8",
                Width = width,
                Height = height,
                Margin = 0,
            };
            var writer = new BarcodeWriter { Format = BarcodeFormat.QR_CODE, Options = options };
            var bitmap = writer.Write(content);
            // GetHbitmap allocates a GDI bitmap handle that the managed garbage collector does not
            // release.
            IntPtr ip = bitmap.GetHbitmap();
            // The pixels are copied into a WPF BitmapSource, so the GDI handle is no longer needed
            // after this call.
            BitmapSource bitmapSource = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(ip, IntPtr.Zero, Int32Rect.Empty, System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());

            // Releasing the handle here keeps each QR generation from leaking a GDI object.
            DeleteObject(ip);
            return bitmapSource;
        }

        #endregion
    }
}
