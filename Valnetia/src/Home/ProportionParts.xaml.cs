/*
 * For the product whose ID is stored in the data configuration, shows each feature's purchased
 * volume and its share of the total. RefreshData reads the configuration and calls the service in
 * a queued work item, then hands the results to the UI through Dispatcher.Invoke. The search
 * button opens a product-search dialog that is created on first use and then reused.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using Valnetia.SDK.Future;
using Valnetia.Skin.Windows.Controls;
using Valnetia.ViewModels.Home;

namespace Valnetia.Pages.Home
{
    /// <summary>
    /// ProportionParts.xaml 的交互逻辑：首页所选商品的各等级收购占比
    /// </summary>
    public partial class ProportionParts : Border
    {
        private HomeSearchProductDialog homeSearchProductDialog;

        public ProportionParts()
        {
            InitializeComponent();
        }

        private void ProportionParts_OnLoaded(object sender, RoutedEventArgs e)
        {
            RefreshData();
        }

        /// <summary>
        /// 刷新所选商品（数据配置 HomeProduct）的等级占比
        /// </summary>
        public void RefreshData()
        {
            FutureUtils.QueueWorkItem(() =>
            {
                string productId = GBiz.DataConfigService.GetDataConfigValue("HomeProduct");
                if (string.IsNullOrWhiteSpace(productId))
                {
                    this.Dispatcher.Invoke(() =>
                    {
                        TxtBlkProductName.Text = "请选择商品";
                        ItemsFeature.ItemsSource = null;
                    });
                    return;
                }
                BizVo<HomeProportionVo> result = GBiz.HomeService.GetSummaryFeatureVolume(productId);
                // A failed service result returns without a message and leaves the previous
                // display in place.
                if (!result.Flag) return;
                HomeProportionVo vo = result.Data;
                decimal total = vo.HomeFeatureVolumes.Sum(x => x.Volume);
                // Ordered by FeatureSequence; each share is volume × 100 / total, so volumes 1 and
                // 3 give 25 and 75, and a zero total gives 0 instead of dividing by zero.
                var features = vo.HomeFeatureVolumes.OrderBy(x => x.FeatureSequence).Select(x => new ProportionFeatureViewModel
                {
                    FeatureName = x.FeatureName,
                    Volume = x.Volume,
                    Proportion = total == 0 ? 0 : x.Volume * 100 / total
                }).ToList();
                this.Dispatcher.Invoke(() =>
                {
                    TxtBlkProductName.Text = vo.ProductName;
                    ItemsFeature.ItemsSource = features;
                });
            }, WorkItemPriority.Normal);
        }

        private void BtnSearchProduct_OnClick(object sender, RoutedEventArgs e)
        {
            if (homeSearchProductDialog == null)
            {
                homeSearchProductDialog = new HomeSearchProductDialog(this);
            }
            DialogHost.Show(homeSearchProductDialog);
        }
    }
}
