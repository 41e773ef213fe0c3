/*
 * Shows a collect order success dialog in the "MainDialogHost" dialog host that closes itself
 * after a countdown. A one-shot timer ticks on a thread pool thread. Each tick stops the timer,
 * then decrements the view model's ExitTime on the UI thread. It then re-arms the timer or hides
 * the dialog. The confirm and cancel buttons stop the timer and hide the dialog, and confirm also
 * hands the order id back to the owning page.
 */
using Valnetia.ViewModels.PurchaseSale.Collect;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using Valnetia.Skin.Windows.Controls;

namespace Valnetia.Pages.PurchaseSale.Collect
{
    /// <summary>
    /// CollectOrderSuccessDialog.xaml 的交互逻辑
    /// </summary>
    public partial class CollectOrderSuccessDialog : Border
    {
        private Timer exitTimer;
        /// <summary>
        /// Used only on confirm, and only when it is a CollectOrderMainPage.
        /// </summary>
        private readonly object own;     //构造对象

        /// <summary>
        /// CollectOrderSuccessDialog 构造函数
        /// </summary>
        /// <param name="own">所属对象</param>
        public CollectOrderSuccessDialog(object own)
        {
            this.own = own;
            InitializeComponent();
        }

        public void LoadCollectOrder(string orderId)
        {
            CollectOrderSuccessViewModel vm = DataContext as CollectOrderSuccessViewModel;
            vm.OrderId = orderId;
            // With 3, ticks take ExitTime to 2, 1, 0, and the dialog closes after about three
            // seconds.
            vm.ExitTime = 3;
        }

        /// <summary>
        /// 确定按钮
        /// </summary>
        private void BtnConfirm_Click(object sender, RoutedEventArgs e)
        {
            //停止计时,关闭当前窗体
            exitTimer.Change(-1, -1);

            CollectOrderSuccessViewModel vm = DataContext as CollectOrderSuccessViewModel;
            DialogHost.Hide("MainDialogHost");

            CollectOrderMainPage collectMainPage = own as CollectOrderMainPage;
            if (collectMainPage != null)
            {
                collectMainPage.ShowInfoDialog(vm.OrderId);
            }
        }

        private void CollectOrderSuccessDialog_OnLoaded(object sender, RoutedEventArgs e)
        {
            //使用计时器计时退出
            if (exitTimer == null)
            {
                // Period Infinite makes each tick fire once, so ticks never overlap, and the
                // handler re-arms explicitly.
                exitTimer = new Timer(ExitDialogEventHandler, null, 1000, Timeout.Infinite);
            }
            else
            {
                // On later loads the first tick comes after 1 ms instead of 1000 ms.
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

            CollectOrderSuccessViewModel collectOrderSuccessViewModel = null;
            // Invoke blocks until the UI thread has decremented, so the check below sees the new
            // value.
            Dispatcher.Invoke(() =>
            {
                collectOrderSuccessViewModel = DataContext as CollectOrderSuccessViewModel;
                collectOrderSuccessViewModel.ExitTime = (collectOrderSuccessViewModel.ExitTime - 1);
            });

            if (collectOrderSuccessViewModel != null && collectOrderSuccessViewModel.ExitTime > 0)
            {
                //继续开启计时器
                exitTimer.Change(1000, Timeout.Infinite);
            }
            else
            {
                // Hiding must happen on the UI thread.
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
