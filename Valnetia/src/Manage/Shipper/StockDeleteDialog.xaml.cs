/*
 * Deletes a stock entry once a verification code is entered. The send button asks the stock
 * service to send a code. The delete button sends the view model's Id and ValidCode to RemoveStock
 * on a worker thread, then closes the dialog and refreshes stockMainPage on success. Each load
 * restarts a one-second timer that counts CodeTimeout down from 7 to 0 on the view model.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Threading;
using Valnetia.Pages.Manage.Stock;
using Valnetia.Skin.Windows.Controls;
using Valnetia.SDK.Future;
using SeldaTro.Support;
using Valnetia.Support;
using Valnetia.ViewModels.Manage.Stock;

namespace Valnetia.Pages.Manage.Shipper
{
    public partial class StockDeleteDialog
    {
        private readonly StockMainPage stockMainPage;
        /// <summary>
        /// Created on the first load and re-armed with Change on later loads.
        /// </summary>
        private Timer codeTimer;
        /// <summary>
        /// Set in the Loaded handler, which must run before the buttons or the timer use it.
        /// </summary>
        private StockDeleteViewModel _dataContext;

        public StockDeleteDialog(StockMainPage stockMainPage)
        {
            this.InitializeComponent();
            this.stockMainPage = stockMainPage;
        }

        private void BtnDeleteStock_Click(object sender, RoutedEventArgs e)
        {
            BusyIndicator.Show();
            FutureUtils.QueueWorkItem(new SDK.Future.Action(() =>
            {
                // Id and ValidCode are read on the worker thread at the moment of the request.
                var bizResult = GBiz.StockService.RemoveStock(_dataContext.Id, _dataContext.ValidCode);
                Dispatcher.Invoke(new System.Action(() => BusyIndicator.Hide()));
                if (!bizResult.Flag)
                {
                    Dispatcher.Invoke(() => { UIHelper.HandleRemoteResult(bizResult); });
                }
                else
                {
                    Dispatcher.Invoke(new System.Action(() =>
                    {
                        DialogHost.Hide("MainDialogHost");
                        Growl.Success("删除成功");
                        stockMainPage.RefreshData();
                    }));
                }
            }));
        }

        /// <summary>
        /// [获取验证码] 删除口令发到主账号手机
        /// </summary>
        private void BtnSendValidCode_Click(object sender, RoutedEventArgs e)
        {
            FutureUtils.QueueWorkItem(new SDK.Future.Action(() =>
            {
                var sendResult = GBiz.StockService.SendDelValidCode();
                Dispatcher.Invoke(new System.Action(() =>
                {
                    // The success toast appears only when HandleRemoteResult returns false.
                    if (!UIHelper.HandleRemoteResult(sendResult))
                    {
                        Growl.Success("验证码已发送");
                    }
                }));
            }));
        }

        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            DialogHost.Hide("MainDialogHost");
        }

        /// <summary>
        /// Timer callback: it first stops the timer (-1 means no further ticks), so ticks cannot
        /// overlap while waiting on the dispatcher. It then decrements CodeTimeout on the UI thread
        /// and re-arms for another second until the value reaches zero. Starting from 7, it stops
        /// after seven ticks.
        /// </summary>
        private void DownCountEnableDelete(object state)
        {
            codeTimer.Change(-1, -1);
            Dispatcher.Invoke(new System.Action(() => _dataContext.CodeTimeout--));
            if (_dataContext.CodeTimeout <= 0)
            {
                codeTimer.Change(-1, -1);
                return;
            }
            codeTimer.Change(1000, 1000);
        }

        private void StockDeleteDialog_OnLoaded(object sender, RoutedEventArgs e)
        {
            _dataContext = this.DataContext as StockDeleteViewModel;
            // Resets the countdown on every load before starting or restarting the timer.
            _dataContext.CodeTimeout = 7;
            if (codeTimer == null)
            {
                codeTimer = new Timer(DownCountEnableDelete, null, 1000, 1000);
            }
            else
            {
                codeTimer.Change(1000, 1000);
            }
        }
    }
}
