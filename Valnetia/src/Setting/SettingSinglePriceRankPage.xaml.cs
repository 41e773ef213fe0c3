/*
 * Settings page for the rank price difference of each feature of one chosen product. On load it
 * fetches the product list and the locally stored last-used product id, fills the product choice,
 * and selects the stored id or else the first product. Choosing a product runs
 * RefreshRankFeatures, which lists that product's features with any saved difference. Save checks
 * the entries, sends them under the "rank" key and, on success, stores the product id locally for
 * the next visit. Service calls run on worker threads, and UI updates go back through the
 * dispatcher.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using Valnetia.SDK.Extension;
using Valnetia.SDK.Future;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;
using Valnetia.ViewModels;
using Valnetia.ViewModels.Setting;

namespace Valnetia.Pages.Setting
{
    /// <summary>
    /// SettingSinglePriceRankPage.xaml 的交互逻辑：分段标签价（每个规格与上一段的差价，存本机）
    /// </summary>
    public partial class SettingSinglePriceRankPage : Border
    {
        public SettingSinglePriceRankPage()
        {
            InitializeComponent();
        }

        private void SettingSinglePriceRankPage_OnLoaded(object sender, RoutedEventArgs e)
        {
            var viewModel = DataContext as SettingSinglePriceRankViewModel;
            FutureUtils.QueueWorkItem(() =>
            {
                var productBizVo = GBiz.ProductService.GetSimpleList();
                // Key of the local setting that holds the last saved product; BtnSave_Click writes
                // the same key.
                var rankProductId = GBiz.DataConfigService.GetDataConfigValue("UsedSettingRankProduct");
                Dispatcher.Invoke(() =>
                {
                    if (!productBizVo.Flag)
                    {
                        UIHelper.HandleRemoteResult(productBizVo);
                        return;
                    }
                    viewModel.Products.Clear();
                    productBizVo.Data.ForEach(x => viewModel.Products.Add(new ProductViewModel { Id = x.Id, Name = x.Name }));
                    // An empty stored id falls back to the first product; with no products the id
                    // becomes null.
                    viewModel.RankProductId = string.IsNullOrWhiteSpace(rankProductId) ? viewModel.Products.FirstOrDefault()?.Id : rankProductId;
                });
            });
        }

        private void CboRankProduct_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only a selection that adds an item reloads the features; a selection that only
            // removes one leaves the list as it is.
            if (e.AddedItems.Count > 0)
            {
                RefreshRankFeatures();
            }
        }

        /// <summary>
        /// 载入商品的规格与已存的差价
        /// </summary>
        public void RefreshRankFeatures()
        {
            var viewModel = DataContext as SettingSinglePriceRankViewModel;
            // The id is read on the UI thread before queuing, so the worker uses the product
            // selected at call time.
            var productId = viewModel.RankProductId;
            FutureUtils.QueueWorkItem(() =>
            {
                var featureBizVo = GBiz.ProductFeatureService.GetListByProductId(productId);
                var configBizVo = GBiz.PurchaserConfigService.GetFeatureConfigData();
                Dispatcher.Invoke(() =>
                {
                    // Both results are fetched before either is checked; a feature failure is
                    // reported first, and on any failure the current rows are kept.
                    if (!featureBizVo.Flag)
                    {
                        UIHelper.HandleRemoteResult(featureBizVo);
                        return;
                    }
                    if (!configBizVo.Flag)
                    {
                        UIHelper.HandleRemoteResult(configBizVo);
                        return;
                    }
                    viewModel.RankSinglePrices.Clear();
                    foreach (var featureVo in featureBizVo.Data)
                    {
                        // Saved entries match features by Id; a feature with no entry gets a null
                        // difference.
                        var config = configBizVo.Data.FirstOrDefault(x => x.Id == featureVo.Id);
                        viewModel.RankSinglePrices.Add(new RankSinglePriceViewModel
                        {
                            FeatureId = featureVo.Id,
                            FeatureName = featureVo.Name,
                            DifferPrice = config?.RankDifferPrice
                        });
                    }
                });
            });
        }

        private void BtnSave_Click(object sender, RoutedEventArgs e)
        {
            var viewModel = DataContext as SettingSinglePriceRankViewModel;
            var productId = viewModel.RankProductId;
            if (string.IsNullOrWhiteSpace(productId))
            {
                Growl.Error("商品不能为空");
                return;
            }
            // Blank differences are accepted; the first filled-in row that fails the number check
            // is reported by feature name, and nothing is saved.
            var wrong = viewModel.RankSinglePrices.FirstOrDefault(x => x.DifferPrice.IsNoneBlank() && x.DifferPrice.IsNotNumber());
            if (wrong != null)
            {
                Growl.Error("规格" + wrong.FeatureName + "的差价必须是数字");
                return;
            }
            // Every row is sent, blank ones included.
            var configList = viewModel.RankSinglePrices.Select(x => new ProductFeatureConfigDataVo { Id = x.FeatureId, RankDifferPrice = x.DifferPrice }).ToList();

            FutureUtils.QueueWorkItem(() =>
            {
                var bizVo = GBiz.PurchaserConfigService.SaveFeatureConfigData("rank", productId, configList);
                if (bizVo.Flag)
                {
                    // Stored only after a successful save, on the worker thread, so a failed save
                    // keeps the previous choice.
                    GBiz.DataConfigService.SetDataConfig("UsedSettingRankProduct", productId);
                }
                Dispatcher.Invoke(() =>
                {
                    if (!bizVo.Flag)
                    {
                        UIHelper.HandleRemoteResult(bizVo);
                        return;
                    }
                    Growl.Success("保存成功");
                });
            });
        }
    }
}
