/*
 * A view that ProfitStatisticsPrintDialog.PrintA4 fills through its view model and prints as an
 * IDocumentPaginatorSource.
 */
using System.Windows;
using SeldaTro.Support;
using Valnetia.ViewModels.PurchaseSale.Profit;

namespace Valnetia.Pages.PurchaseSale.Profit
{
    /// <summary>
    /// ProfitStatisticsFlow.xaml 的交互逻辑
    /// </summary>
    public partial class ProfitStatisticsFlow
    {


        #region 构造方法

        public ProfitStatisticsFlow()
        {
            InitializeComponent();
        }

        #endregion
    }
}
