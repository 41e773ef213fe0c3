/*
 * Shows profit statistics inside a WPF Border, using the main page and table page passed to its
 * constructor. The print button shows a print dialog that is created once and reused. The close
 * and back buttons both return to the table page through the main page, and refresh asks the table
 * page to rebuild its report. On load, it queues a work item that reads the signed-in user and
 * copies the company name into the view model.
 */
using System.Windows;
using System.Windows.Controls;
using SeldaTro.Support;
using Valnetia.SDK.Future;
using Valnetia.Skin.Windows.Controls;
using Valnetia.ViewModels.PurchaseSale.Profit;

namespace Valnetia.Pages.PurchaseSale.Profit
{
    /// <summary>
    /// ProfitStatisticsPage.xaml 的交互逻辑
    /// </summary>
    public partial class ProfitStatisticsPage : Border
    {
        #region 变量、构造函数
        
        /// <summary>
        /// Created on the first print click and kept, so later clicks show the same dialog
        /// instance.
        /// </summary>
        private ProfitStatisticsPrintDialog _profitStatisticsPrintDialog;
        private ProfitMainPage _profitMainPage;
        private ProfitTablePage _profitTablePage;

        public ProfitStatisticsPage(ProfitMainPage profitMainPage, ProfitTablePage profitTablePage)
        {
            InitializeComponent();
            _profitMainPage = profitMainPage;
            _profitTablePage = profitTablePage;
        }

        #endregion

        #region 方法

        private void BtnPrint_Click(object sender, RoutedEventArgs e)
        {
            if (_profitStatisticsPrintDialog == null)
            {
                _profitStatisticsPrintDialog = new ProfitStatisticsPrintDialog(this);
            }

            DialogHost.Show(_profitStatisticsPrintDialog);
        }

        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            _profitMainPage.GoProfitTablePage();
        }

        private void ProfitStatisticsDialog_OnLoaded(object sender, RoutedEventArgs e)
        {
            ProfitStatisticsViewModel profitStatisticsViewModel = DataContext as ProfitStatisticsViewModel;
            FutureUtils.QueueWorkItem(() =>
            {
                var authorityLite = LocalSession.AuthUser;
                // With no signed-in user, the company name is left as it was.
                if (authorityLite != null)
                {
                    // The lambda runs as a queued work item, so the assignment is passed through
                    // Dispatcher.Invoke to run on this page's UI thread.
                    Dispatcher.Invoke(() =>
                    {
                        profitStatisticsViewModel.CompanyName = authorityLite.CompanyName;
                    });
                }
            }, WorkItemPriority.High);
        }

        private void BtnBack_Click(object sender, RoutedEventArgs e)
        {
            _profitMainPage.GoProfitTablePage();
        }

        private void BtnRefresh_Click(object sender, RoutedEventArgs e)
        {
            // The report is rebuilt on the table page, not on this page.
            _profitTablePage.BuildReport();
        }

        #endregion
    }
}
