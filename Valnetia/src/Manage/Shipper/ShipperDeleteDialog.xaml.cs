/*
 * Deletes one shipper once the user has entered a validation code, with both button handlers
 * running their service call on a work-item thread and sending UI changes back through the
 * Dispatcher. On load it takes the ShipperDeleteViewModel from DataContext, which the delete
 * handler reads for Id and ValidCode, and starts a one-second countdown of CodeTimeout from 7. A
 * successful delete closes MainDialogHost and has the owning ShipperMainPage reload from page one.
 */
using System.Threading;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using Valnetia.SDK.Future;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;

namespace Valnetia.Pages.Manage.Shipper
{
    /// <summary>
    /// ShipperDeleteDialog.xaml 的交互逻辑
    /// </summary>
    public partial class ShipperDeleteDialog
    {
        /// <summary>
        /// Assigned only in the Loaded handler, so the delete click relies on the dialog having
        /// loaded first.
        /// </summary>
        private ViewModels.Manage.Shipper.ShipperDeleteViewModel _dataContext;

        private readonly ShipperMainPage shipperMainPage;

        // 锁字段
        private object beingValidCodeLock = new object();
        // 防止重复发送验证码
        private bool beingValidCode;
        // 倒计时
        private Timer codeTimer;

        public ShipperDeleteDialog(ShipperMainPage shipperMainPage)
        {
            InitializeComponent();

            this.shipperMainPage = shipperMainPage;
        }

        private void BtnDeleteShipper_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            BusyIndicator.Show(null, null);
            FutureUtils.QueueWorkItem(() =>
            {
                // Id and ValidCode are read from the view model here on the worker thread, when
                // the work item runs.
                var bizResult = GBiz.ShipperService.RemoveShipper(_dataContext.Id, _dataContext.ValidCode);

                this.Dispatcher.Invoke(() =>
                {
                    BusyIndicator.Hide();
                });

                if (!bizResult.Flag)
                {
                    this.Dispatcher.Invoke(() =>
                    {
                        UIHelper.HandleRemoteResult(bizResult);
                    });
                    return;
                }

                this.Dispatcher.Invoke(() =>
                {
                    DialogHost.Hide("MainDialogHost");
                    Growl.Success("删除成功");
                    shipperMainPage.RefreshData();
                });
            }, WorkItemPriority.Normal);
        }

        /// <summary>
        /// [获取验证码] 删除口令发到主账号手机
        /// </summary>
        private void BtnSendValidCode_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // The lock makes the check-and-set of beingValidCode atomic, so a second click while a
            // send is in flight returns instead of requesting another code.
            lock (beingValidCodeLock)
            {
                if (beingValidCode)
                    return;
                beingValidCode = true;
            }
            FutureUtils.QueueWorkItem(() =>
            {
                var bizResult = GBiz.ShipperService.SendDelValidCode();
                // Cleared as soon as the service returns, whether or not it succeeded, so the
                // button can send again.
                beingValidCode = false;
                this.Dispatcher.Invoke(() =>
                {
                    if (!UIHelper.HandleRemoteResult(bizResult))
                        Growl.Success("验证码已发送");
                });
            }, WorkItemPriority.Normal);
        }

        private void BtnClose_OnClick(object sender, System.Windows.RoutedEventArgs e)
        {
            DialogHost.Hide("MainDialogHost");
        }

        private void ShipperDeleteDialog_OnLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            _dataContext = DataContext as ViewModels.Manage.Shipper.ShipperDeleteViewModel;
            _dataContext.CodeTimeout = 7;
            // The timer is created once and reused; reopening the dialog restarts the countdown
            // from 7 with Change.
            if (codeTimer == null)
                codeTimer = new Timer(DownCountEnableDelete, null, 1000, 1000);
            else
                codeTimer.Change(1000, 1000);
        }

        private void DownCountEnableDelete(object state)
        {
            // Stopping the timer first keeps ticks from overlapping while the Dispatcher.Invoke
            // below waits for the UI thread.
            codeTimer.Change(Timeout.Infinite, Timeout.Infinite);
            this.Dispatcher.Invoke(() =>
            {
                _dataContext.CodeTimeout--;
            });
            // Example: from 7, the seventh tick brings CodeTimeout to 0 and the timer stays
            // stopped; before that it is re-armed for one more second.
            if (_dataContext.CodeTimeout <= 0)
            {
                codeTimer.Change(Timeout.Infinite, Timeout.Infinite);
                return;
            }
            codeTimer.Change(1000, 1000);
        }
    }
}
