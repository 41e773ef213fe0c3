/*
 * Dialog where the user enters stock-in quantities for each feature of one product. PrepareAdd
 * stores the product and loads its features and remaining amounts in the background, pre-filling
 * the quantity of the feature that matches an existing line. Confirm validates the entries and
 * passes the filled rows, with the stored product, to the stock-in page.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using SeldaTro.Service;
using SeldaTro.Support;
using SeldaTro.Utils;
using Valnetia.SDK.Future;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;
using Valnetia.ViewModels;
using Valnetia.ViewModels.Stock;

namespace Valnetia.Pages.Stock
{
    /// <summary>
    /// StockInChooseProductDialog.xaml 的交互逻辑：给选中的商品按规格填写入库数量
    /// </summary>
    public partial class StockInChooseProductDialog : Border
    {
        private readonly StockInPage stockInPage;
        /// <summary>
        /// Set by PrepareAdd and handed to the page on Confirm, so PrepareAdd must run before
        /// Confirm.
        /// </summary>
        private ProductViewModel productViewModel;

        public StockInChooseProductDialog(StockInPage stockInPage)
        {
            InitializeComponent();
            this.stockInPage = stockInPage;
        }

        /// <summary>
        /// 载入商品的规格，以及各规格在所选库存、客户下的余量；从已有的商品行带入其数量
        /// </summary>
        public void PrepareAdd(object sender, ProductViewModel productViewModel, StockInItemViewModel stockInItemViewModel)
        {
            this.productViewModel = productViewModel;
            var viewModel = DataContext as StockInChooseProductViewModel;
            viewModel.ProductName = productViewModel.Name;
            // Rows are cleared at once; the new ones appear only when the background load returns.
            viewModel.Features.Clear();
            var productId = productViewModel.Id;
            var stockId = viewModel.SelectedStockId;
            var customerId = viewModel.SelectedCustomerId;

            FutureUtils.QueueWorkItem(() =>
            {
                var featureVo = GBiz.ProductFeatureService.GetListByProductId(productId);
                // A feature failure is reported and no rows are added. A failed remaining-amount
                // lookup is not reported, and every feature then shows 0.
                if (!featureVo.Flag)
                {
                    Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(featureVo));
                    return;
                }
                var remainVo = GBiz.GetService<StockRemainService>().GetRemainAmountByProductId(productId, stockId, customerId);

                Dispatcher.Invoke(() =>
                {
                    foreach (var featureItem in featureVo.Data)
                    {
                        var remain = remainVo.Flag ? remainVo.Data.FirstOrDefault(x => x.FeatureId == featureItem.Id) : null;
                        // Only the feature whose id equals the existing line's ProductFeatureId
                        // gets that line's amount as text; all others start blank.
                        viewModel.Features.Add(new StockInChooseFeatureViewModel
                        {
                            FeatureId = featureItem.Id,
                            FeatureName = featureItem.Name,
                            RemainAmount = remain == null ? 0 : remain.Amount,
                            Amount = stockInItemViewModel != null && stockInItemViewModel.ProductFeatureId == featureItem.Id
                                ? System.Convert.ToString(stockInItemViewModel.Amount) : null
                        });
                    }
                });
            });
        }

        private void BtnConfirm_Click(object sender, RoutedEventArgs e)
        {
            var viewModel = DataContext as StockInChooseProductViewModel;
            // Blank quantities are skipped, so rows left empty are not added.
            var chosen = viewModel.Features.Where(x => !string.IsNullOrWhiteSpace(x.Amount)).ToList();
            // The number check comes before the count check: with "2" and "x" entered, "x" is
            // reported; with every row blank, the empty-entry error shows.
            var wrong = chosen.FirstOrDefault(x => !CheckUtils.IsNumeric(x.Amount));
            if (wrong != null)
            {
                Growl.Error("规格" + wrong.FeatureName + "的数量只能输入数字");
                return;
            }
            if (chosen.Count == 0)
            {
                Growl.Error("至少填写一个规格的入库数量");
                return;
            }

            stockInPage.AddProductItemFrom(productViewModel, chosen);
            DialogHost.Hide("MainDialogHost");
        }

        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            DialogHost.Hide("MainDialogHost");
        }
    }
}
