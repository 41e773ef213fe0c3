/*
 * Success prompt for a saved sale order that closes itself after a countdown. LoadSaleOrder puts
 * the order id and a count of 3 into the view model. Each Loaded event arms a one-shot timer whose
 * callback lowers the count on the UI thread and re-arms itself until the count reaches zero, then
 * hides the dialog. Both buttons stop the timer before hiding, and Confirm then asks an owning
 * sale page to show the order's details.
 */
using Valnetia.ViewModels.PurchaseSale.Sale;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using Valnetia.Skin.Windows.Controls;

namespace Valnetia.Pages.PurchaseSale.Sale
{
    /// <summary>
    /// 出售单保存成功提示，3秒后自动关闭
    /// </summary>
    public partial class SaleOrderSuccessDialog : Border
    {
        /// <summary>
        /// Created on the first load and reused afterwards; the button handlers expect it to exist
        /// already.
        /// </summary>
        private Timer exitTimer;
        private readonly object own;     //构造对象

        /// <summary>
        /// SaleOrderSuccessDialog 构造函数
        /// </summary>
        /// <param name="own">所属对象</param>
        public SaleOrderSuccessDialog(object own)
        {
            this.own = own;
            InitializeComponent();
        }

        public void LoadSaleOrder(string orderId)
        {
            SaleOrderSuccessViewModel vm = DataContext as SaleOrderSuccessViewModel;
            vm.OrderId = orderId;
            vm.ExitTime = 3;
        }

        /// <summary>
        /// 确定按钮
        /// </summary>
        private void BtnConfirm_Click(object sender, RoutedEventArgs e)
        {
            //停止计时,关闭当前窗体
            exitTimer.Change(-1, -1);

            SaleOrderSuccessViewModel vm = DataContext as SaleOrderSuccessViewModel;
            DialogHost.Hide("MainDialogHost");

            // Any other owner just closes the dialog.
            SaleOrderMainPage saleMainPage = own as SaleOrderMainPage;
            if (saleMainPage != null)
            {
                saleMainPage.ShowInfoDialog(vm.OrderId);
            }
        }

        private void SaleOrderSuccessDialog_OnLoaded(object sender, RoutedEventArgs e)
        {
            //使用计时器计时退出
            if (exitTimer == null)
            {
                // No period is given: each callback re-arms the timer itself, so ticks never
                // overlap.
                exitTimer = new Timer(ExitDialogEventHandler, null, 1000, Timeout.Infinite);
            }
            else
            {
                exitTimer.Change(1, Timeout.Infinite);
            }
        }

        /// <summary>
        /// 退出倒计时
        /// </summary>
        /// <param name="state"></param>
        private void ExitDialogEventHandler(object state)
        {
            //停止计时
            exitTimer.Change(-1, -1);

            SaleOrderSuccessViewModel saleOrderSuccessViewModel = null;
            // The callback runs on a thread-pool thread, so the view model is read and changed
            // through the dispatcher. Starting from 3, the ticks leave 2, 1 and then 0, and the
            // dialog hides after about 3 seconds.
            Dispatcher.Invoke(() =>
            {
                saleOrderSuccessViewModel = DataContext as SaleOrderSuccessViewModel;
                saleOrderSuccessViewModel.ExitTime = (saleOrderSuccessViewModel.ExitTime - 1);
            });

            if (saleOrderSuccessViewModel != null && saleOrderSuccessViewModel.ExitTime > 0)
            {
                //继续开启计时器
                exitTimer.Change(1000, Timeout.Infinite);
            }
            else
            {
                Dispatcher.Invoke(() =>
                {
                    //关闭当前窗体
                    DialogHost.Hide("MainDialogHost", this);
                });
            }
        }

        /// <summary>
        /// 取消按钮
        /// </summary>
        private void BtnExit_Click(object sender, RoutedEventArgs e)
        {
            exitTimer.Change(-1, -1);
            DialogHost.Hide("MainDialogHost");
        }
    }
}
