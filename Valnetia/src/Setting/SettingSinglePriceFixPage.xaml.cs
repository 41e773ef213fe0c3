/*
 * Lets the user pick a product and edit a fixed unit price for each of its features, with loading
 * and saving done through GBiz services on background work items and UI updates sent back through
 * the Dispatcher. On load, RefreshProductData fills the product list and selects the remembered
 * product from the "UsedSettingFixProduct" data config, or else the first product. A selection
 * change or a successful save calls RefreshFixFeatures, which rebuilds the price rows. Save checks
 * the rows on the UI thread, sends them with the "fix" type, and then stores the chosen product id
 * as the remembered one. The page and its logic share state through the DataContext, which is
 * expected to be a SettingSinglePriceFixViewModel.
 */
using System;
using System.Collections.Generic;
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
using NLog;
using Action = Valnetia.SDK.Future.Action;

namespace Valnetia.Pages.Setting
{
    public partial class SettingSinglePriceFixPage : Border
    {
        public SettingSinglePriceFixPage()
        {
            this.InitializeComponent();
        }

        public void RefreshProductData()
        {
            // The view model is taken here, before queuing, so the background work and its
            // Dispatcher callbacks all use this one instance.
            var settingSinglePriceViewModel = (this.DataContext as SettingSinglePriceFixViewModel);
            BusyIndicator.Show();
            FutureUtils.QueueWorkItem(() =>
            {
                var productBizVo = GBiz.ProductService.GetSimpleList();

                // The busy indicator is hidden before the result is checked, so it closes on both
                // the failure path and the success path.
                this.Dispatcher.Invoke(() =>
                {
                    BusyIndicator.Hide();
                });
                if (!productBizVo.Flag)
                {
                    this.Dispatcher.Invoke(() =>
                    {
                        UIHelper.HandleRemoteResult(productBizVo);
                    });
                    return;
                }
                List<ProductVo> productVoList = productBizVo.Data;
                // Read on the worker thread; a missing, empty or whitespace value is replaced
                // below by the first product.
                string fixProductId = GBiz.DataConfigService.GetDataConfigValue("UsedSettingFixProduct");
                this.Dispatcher.Invoke(() =>
                {
                    settingSinglePriceViewModel.Products.Clear();
                    if (productVoList != null && productVoList.Count > 0)
                    {
                        foreach (ProductVo item in productVoList)
                        {
                            ProductViewModel productViewModel = new ProductViewModel();
                            productViewModel.Id = item.Id;
                            productViewModel.Name = item.Name;

                            settingSinglePriceViewModel.Products.Add(productViewModel);
                        }
                    }
                    // Example: with no stored id and products A and B, FixProductId becomes A's
                    // id; with no products, FirstOrDefault gives null and FixProductId becomes
                    // null.
                    if (string.IsNullOrWhiteSpace(fixProductId))
                    {
                        var firstProduct = settingSinglePriceViewModel.Products.FirstOrDefault();
                        fixProductId = firstProduct?.Id;
                    }
                    settingSinglePriceViewModel.FixProductId = fixProductId;
                });
            }, WorkItemPriority.Normal);
        }
        private void BtnSave_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            var settingSinglePriceViewModel = (this.DataContext as SettingSinglePriceFixViewModel);
            string productId = null;
            List<ProductFeatureConfigDataVo> productFeatureVoList = new List<ProductFeatureConfigDataVo>();
            // Every row is checked before anything is sent; the first non-blank price that is not
            // a number stops the save with an error naming that feature. Blank prices pass the
            // check and are sent as they are.
            foreach (FixSinglePriceViewModel item in settingSinglePriceViewModel.FixSinglePrices)
            {
                if (item.SinglePrice.IsNoneBlank() && item.SinglePrice.IsNotNumber())
                {
                    Growl.Error("规格"+item.FeatureName+"的单价必须是数字");
                    return;
                }
                var productFeatureVo = new ProductFeatureConfigDataVo();
                productFeatureVo.Id = item.FeatureId;
                productFeatureVo.FixSinglePrice = item.SinglePrice;
                productFeatureVoList.Add(productFeatureVo);
            }
            // The product is checked after the rows, so a bad price is reported before a missing
            // product.
            productId = settingSinglePriceViewModel.FixProductId;
            if (string.IsNullOrWhiteSpace(productId))
            {
                Growl.Error("商品不能为空");
                return;
            }
            FutureUtils.QueueWorkItem(() =>
            {
                // Runs off the UI thread with productId and the row list built before queuing, so
                // edits made in the grid after the click do not change this request.
                var productFeatureBizVo = GBiz.PurchaserConfigService.SaveFeatureConfigData("fix", productId, productFeatureVoList);
                if (!productFeatureBizVo.Flag)
                {
                    this.Dispatcher.Invoke(() =>
                    {
                        UIHelper.HandleRemoteResult(productFeatureBizVo);
                    });
                    return;
                }
                // The remembered product changes only after a successful save, so the next
                // RefreshProductData selects the last product that was saved.
                GBiz.DataConfigService.SetDataConfig("UsedSettingFixProduct", productId);
                this.Dispatcher.Invoke(() =>
                {
                    // Reloads the rows from the server so the grid shows the stored values.
                    RefreshFixFeatures();
                    Growl.Success("保存成功");
                });

            }, WorkItemPriority.Normal);
        }

        private void SettingSinglePricePage_OnLoaded(object sender, RoutedEventArgs e)
        {
            RefreshProductData();
        }

        private void CboFixProduct_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // An event that only removes items and adds none is ignored, so no reload is started
            // without a new selection.
            if(e.AddedItems?.Count>0)
                RefreshFixFeatures();
        }

        public void RefreshFixFeatures()
        {
            
            var settingSinglePriceViewModel = (this.DataContext as SettingSinglePriceFixViewModel);
            string productId = settingSinglePriceViewModel.FixProductId;
            if (!string.IsNullOrWhiteSpace(productId))
            {
                // The saved config data is fetched on its own work item, in parallel with the
                // feature request below; the second work item blocks on GetResult until it
                // finishes.
                var productFeaturePrepareWir = FutureUtils.QueueWorkItem((state) =>
                {
                    return GBiz.PurchaserConfigService.GetFeatureConfigData();
                });
                FutureUtils.QueueWorkItem(() =>
                {
                    var productFeatureBizVo = GBiz.ProductFeatureService.GetListByProductId(productId);
                    // The as cast gives null if the result is of another type.
                    var productFeaturePrepareBizVo = productFeaturePrepareWir.GetResult() as BizVo<List<ProductFeatureConfigDataVo>>;

                    if (!productFeatureBizVo.Flag)
                    {
                        this.Dispatcher.Invoke(() =>
                        {
                            UIHelper.HandleRemoteResult(productFeatureBizVo);
                        });
                        return;
                    }
                    if (!productFeaturePrepareBizVo.Flag)
                    {
                        this.Dispatcher.Invoke(() =>
                        {
                            UIHelper.HandleRemoteResult(productFeaturePrepareBizVo);
                        });
                        return;
                    }
                    List<ProductFeatureVo> productFeatureVoList = productFeatureBizVo.Data;
                    var productFeaturePrepareVoList = productFeaturePrepareBizVo.Data;
                    this.Dispatcher.Invoke(() =>
                    {
                        // Rows are cleared only after both requests succeed, so a failed refresh
                        // leaves the previous rows in place.
                        settingSinglePriceViewModel.FixSinglePrices.Clear();
                        if (productFeatureVoList != null && productFeatureVoList.Count > 0)
                        {
                            foreach (var productFeatureVo in productFeatureVoList)
                            {
                                var fssvm = new FixSinglePriceViewModel();
                                fssvm.FeatureId = productFeatureVo.Id;
                                fssvm.FeatureName = productFeatureVo.Name;
                                // Saved prices are matched to features by id. Example: for
                                // features 1 and 2 with saved config only for 2, row 2 gets its
                                // saved price and row 1 keeps the view model's default
                                // SinglePrice.
                                var productFeaturePrepare = productFeaturePrepareVoList.FirstOrDefault(x => x.Id == productFeatureVo.Id);
                                if (productFeaturePrepare!=null)
                                {
                                    fssvm.SinglePrice = productFeaturePrepare.FixSinglePrice;
                                }
                                settingSinglePriceViewModel.FixSinglePrices.Add(fssvm);
                            }
                        }
                    });

                }, WorkItemPriority.Normal);
            }
        }

        private void Texbox_OnGetFocus(object sender, RoutedEventArgs e)
        {
            var tb = sender as TextBox;
            // Selecting all the text on focus lets typing replace the whole price at once.
            tb.SelectAll();
        }

    }
}
