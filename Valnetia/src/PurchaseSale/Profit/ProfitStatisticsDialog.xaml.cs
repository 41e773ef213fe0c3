/*
 * Shows the profit statistics summary. When it loads, a worker reads the logged-in user from the
 * local session and copies the company name into the view model on the UI thread. The print button
 * shows the print dialog kept in the field, and the close button closes the main dialog host.
 */
using System;
using System.Windows;
using SeldaTro.Model.Lite;
using SeldaTro.Support;
using Valnetia.ViewModels.PurchaseSale.Profit;
using Valnetia.Support;
using SeldaTro.Model.Vo;
using Valnetia.Skin.Windows.Controls;
using Valnetia.SDK.Future;

namespace Valnetia.Pages.PurchaseSale.Profit
{
    /// <summary>
    /// ProfitStatisticsDialog.xaml 的交互逻辑
    /// </summary>
    public partial class ProfitStatisticsDialog
    {
        #region 属性
        private ProfitStatisticsPrintDialog _profitStatisticsPrintDialog;

        #endregion
        #region 构造方法

        public ProfitStatisticsDialog()
        {
            InitializeComponent();
        }

        #endregion

        #region 事件

        private void BtnPrint_Click(object sender, RoutedEventArgs e)
        {
            DialogHost.Show(_profitStatisticsPrintDialog);
        }

        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            DialogHost.Hide(ZoneDefine.MainDialogHost);
        }



        #endregion

        /// <summary>
        /// DataContext is read on the UI thread before the work item is queued, so the closure
        /// captures the view model.
        /// </summary>
        private void ProfitStatisticsDialog_OnLoaded(object sender, RoutedEventArgs e)
        {
            ProfitStatisticsViewModel viewModel = DataContext as ProfitStatisticsViewModel;
            FutureUtils.QueueWorkItem(new SDK.Future.Action(() =>
            {
                AuthUserLite authorityLite = LocalSession.AuthUser;
                // With no logged-in user the company name stays as it was.
                if (authorityLite == null)
                    return;
                // The bound view model is updated through the dispatcher so the change happens on
                // the UI thread.
                Dispatcher.Invoke(() =>
                {
                    viewModel.CompanyName = authorityLite.CompanyName;
                });
            }), WorkItemPriority.Immediate);

        }
    }
}
