/*
 * Runs a dialog that deletes a product once the user has entered a validation code requested from
 * the product service. On load it takes the ProductDeleteViewModel from DataContext, sets
 * CodeTimeout to 7 and starts a one-second timer that counts it down on the UI thread. Both
 * buttons call the service on a queued work item and pass results back through Dispatcher.Invoke.
 * A successful delete hides the MainDialogHost dialog and refreshes the owning page.
 */
using Valnetia.Skin.Windows.Controls;
using Valnetia.SDK.Future;
using SeldaTro.Support;
using Valnetia.Support;
using Valnetia.ViewModels.Manage.Product;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

namespace Valnetia.Pages.Manage.Product
{
    /// <summary>
    /// ProductConfirmDeleteDialog.xaml 的交互逻辑
    /// </summary>
    public partial class ProductConfirmDeleteDialog {
        private ProductMainPage productMainPage;
        private Timer codeTimer;
        /// <summary>
        /// Set in the Loaded handler; the delete click and the countdown both read it.
        /// </summary>
        private ProductDeleteViewModel _dataContext;

        public ProductConfirmDeleteDialog(ProductMainPage productMainPage) {
            InitializeComponent();
            this.productMainPage = productMainPage;
        }

        private void BtnDeleteProduct_Click(object sender, RoutedEventArgs e) {
            BusyIndicator.Show();
            FutureUtils.QueueWorkItem(() => {
                var removeResult = GBiz.ProductService.RemoveProduct(_dataContext.Id, _dataContext.ValidCode);
                Dispatcher.Invoke(() => {
                    BusyIndicator.Hide();
                });
                // The busy indicator is hidden before the result is checked, so it clears whether
                // the call succeeds or fails.
                if (!removeResult.Flag) {
                    Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(removeResult));
                } else {
                    Dispatcher.Invoke(() => {
                        Growl.Success("删除成功");
                        DialogHost.Hide("MainDialogHost");
                        productMainPage.RefreshData();
                    });
                }
            }, WorkItemPriority.Highest);
        }


        /// <summary>
        /// [获取验证码] 删除口令发到主账号手机
        /// </summary>
        private void BtnSendValidCode_Click(object sender, RoutedEventArgs e) {
            FutureUtils.QueueWorkItem(() => {
                var sendResult = GBiz.ProductService.SendDelValidCode();
                Dispatcher.Invoke(() => {
                    // The sent message shows only when HandleRemoteResult returns false for the
                    // send result.
                    if (!UIHelper.HandleRemoteResult(sendResult)) {
                        Growl.Success("验证码已发送");
                    }
                });
            }, WorkItemPriority.Highest);
        }

        private void BtnClose_OnClick(object sender, RoutedEventArgs e) {
            DialogHost.Hide("MainDialogHost");
        }

        private void ProductConfirmDeleteDialog_OnLoaded(object sender, RoutedEventArgs e) {
            _dataContext = DataContext as ProductDeleteViewModel;
            _dataContext.CodeTimeout = 7;
            // The timer is reused across loads, and Change re-arms it, so reopening the dialog
            // restarts the countdown from 7.
            if (codeTimer == null) {
                codeTimer = new Timer(DownCountEnableDelete, null, 1000, 1000);
            } else {
                codeTimer.Change(1000, 1000);
            }
        }

        private void DownCountEnableDelete(object state) {
            // The timer is paused (-1 means Timeout.Infinite) while the tick waits on the
            // UI-thread decrement, so ticks cannot overlap. It is re-armed only while CodeTimeout
            // stays above zero: from 7 it stops after the seventh tick, about seven seconds later.
            codeTimer.Change(-1, -1);
            this.Dispatcher.Invoke(() => { _dataContext.CodeTimeout--; });
            if (_dataContext.CodeTimeout <= 0) {
                codeTimer.Change(-1, -1);
            } else {
                codeTimer.Change(1000, 1000);
            }
        }
    }
}
