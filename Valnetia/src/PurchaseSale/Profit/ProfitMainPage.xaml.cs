/*
 * Hosts the profit area and swaps one content control between a table page and a statistics page.
 * Each page is created once on first use and then reused, so its state survives switching back and
 * forth. The first Loaded event shows the table page. GoProfitStatisticsPage copies a report's
 * figures into the statistics view model and stamps the time it was built.
 */
using System.Windows;
using SeldaTro.Model.Vo;
using Valnetia.ViewModels.PurchaseSale.Profit;

namespace Valnetia.Pages.PurchaseSale.Profit
{
    /// <summary>
    /// ProfitMainPage.xaml 的交互逻辑
    /// </summary>
    public partial class ProfitMainPage
    {
        #region 构造方法

        public ProfitMainPage()
        {
            InitializeComponent();
        }

        #endregion

        #region 事件

        /// <summary>
        /// Loaded can fire again whenever the page re-enters the visual tree. This flag makes only
        /// the first load reset the content to the table page, so later loads keep whichever page
        /// was showing.
        /// </summary>
        private bool firstInitialized = true;

        private void ProfitMainPage_OnLoaded(object sender, RoutedEventArgs e)
        {
            if (firstInitialized)
            {
                firstInitialized = false;
                GoProfitTablePage();
            }
        }
        #endregion
        #region
        ProfitTablePage _profitTablePage;
        ProfitStatisticsPage _profitStatisticsPage;

        /// <summary>
        /// Lazily creates the table page, passing this host so the table page can navigate back
        /// through it.
        /// </summary>
        public void GoProfitTablePage()
        {
            if (this._profitTablePage == null)
            {
                _profitTablePage = new ProfitTablePage(this);
            }
            // Assignment is skipped when the page is already the content, so calling this
            // repeatedly does nothing.
            if (this.ProfitPageContent.Content != this._profitTablePage)// 防止 Old visual XXX cannot have 2 parent visual YYY 异常
            {
                this.ProfitPageContent.Content = this._profitTablePage;

            }
        }

        /// <summary>
        /// The statistics page is built once with whatever _profitTablePage holds at that moment.
        /// That value is null if the table page has never been shown, and later calls keep that
        /// first reference.
        /// </summary>
        public void GoProfitStatisticsPage(string sTime, string eTime, ProfitStatisticsReportVo profitStatisticsReportVo)
        {
            if (this._profitStatisticsPage == null)
            {
                _profitStatisticsPage = new ProfitStatisticsPage(this, _profitTablePage);
            }
            if (this.ProfitPageContent.Content != this._profitStatisticsPage)// 防止 Old visual XXX cannot have 2 parent visual YYY 异常
            {
                this.ProfitPageContent.Content = this._profitStatisticsPage;
            }
            // The view model must be a ProfitStatisticsViewModel for the assignments below; each
            // call overwrites all of its figures with the new report.
            ProfitStatisticsViewModel viewModel = _profitStatisticsPage.DataContext as ProfitStatisticsViewModel;
            viewModel.StartTime = sTime;
            viewModel.EndTime = eTime;
            // Build time is the local time of this call, in 24-hour year-month-day
            // hour:minute:second form, not a time taken from the report.
            viewModel.BuildTime = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            viewModel.ExchangeCollectPrice = profitStatisticsReportVo.ExchangeCollectPrice;
            viewModel.ExchangeSalePrice = profitStatisticsReportVo.ExchangeSalePrice;            
            viewModel.RemainProfitLossCost = profitStatisticsReportVo.RemainProfitLossCost;
            viewModel.RemainActualCost = profitStatisticsReportVo.RemainActualCost;
            viewModel.AttendanceSalaryPrice = profitStatisticsReportVo.AttendanceSalaryPrice;
            viewModel.GrossProfitPrice = profitStatisticsReportVo.GrossProfitPrice;
            viewModel.StockOtherPrice = profitStatisticsReportVo.StockOtherPrice;
            viewModel.BusinessProfitPrice = profitStatisticsReportVo.BusinessProfitPrice;
            viewModel.ExpenseIncomePrice = profitStatisticsReportVo.ExpenseIncomePrice;
            viewModel.TallyBookIncomePrice = profitStatisticsReportVo.TallyBookIncomePrice;
            viewModel.ExpenseOutcomePrice = profitStatisticsReportVo.ExpenseOutcomePrice;
            viewModel.TallyBookOutcomePrice = profitStatisticsReportVo.TallyBookOutcomePrice;
            viewModel.RetainedProfitPrice = profitStatisticsReportVo.RetainedProfitPrice;
            viewModel.ProductProfitRate = profitStatisticsReportVo.ProductProfitRate;
            viewModel.InvestmentRate = profitStatisticsReportVo.InvestmentRate;
        }

        #endregion
    }
}
