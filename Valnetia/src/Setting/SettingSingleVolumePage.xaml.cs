/*
 * Edits a per-feature single-volume value for a chosen product. On load, the product list is
 * fetched into Products, and ProductId is set to the product remembered from the last save or else
 * to the first product. When the product combo box gains a selection, RefreshFeatures fetches the
 * product's features and the stored config data in parallel and merges them by feature Id into
 * PrepareSingleVolumes. Saving validates the rows, sends them for the current ProductId, stores
 * that id under the "UsedSettingSingleVolumeProduct" config key, and reloads the features.
 */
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

namespace Valnetia.Pages.Setting
{
    /// <summary>
    /// SettingSingleVolumePage.xaml 的交互逻辑
    /// </summary>
    public partial class SettingSingleVolumePage
    {
        public SettingSingleVolumePage()
        {
            InitializeComponent();
        }

        private void CboProduct_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only reacts when an item was selected. A change that only removes the selection,
            // such as the one caused by clearing Products, is ignored.
            if (e.AddedItems != null && e.AddedItems.Count > 0)
            {
                this.RefreshFeatures();
            }
        }

        private void BtnSave_Click(object sender, RoutedEventArgs e)
        {
            SettingSingleVolumeViewModel settingSingleVolumeViewModel = this.DataContext as SettingSingleVolumeViewModel;
            string productId = settingSingleVolumeViewModel.ProductId;
            List<ProductFeatureConfigDataVo> productFeaturePrepareVoList = new List<ProductFeatureConfigDataVo>();
            foreach (PrepareSingleVolumeViewModel prepareSingleVolumeViewModel in settingSingleVolumeViewModel.PrepareSingleVolumes)
            {
                // Blank values pass and are sent as they are. Only a non-blank, non-numeric value
                // stops the save, and it stops the whole save before anything is sent. For
                // example, "abc" aborts, while "" and "2.5" go through.
                if (prepareSingleVolumeViewModel.SingleVolume.IsNoneBlank() && prepareSingleVolumeViewModel.SingleVolume.IsNotNumber())
                {
                    Growl.Error(prepareSingleVolumeViewModel.FeatureName + "的每件重量必须是数字");
                    return;
                }
                // Built on the UI thread before the work item is queued, so the worker sends a
                // ready list and never touches the view models. Only Id and PrepareSingleVolume
                // are filled.
                ProductFeatureConfigDataVo productFeaturePrepareVo = new ProductFeatureConfigDataVo();
                productFeaturePrepareVo.Id = prepareSingleVolumeViewModel.FeatureId;
                productFeaturePrepareVo.PrepareSingleVolume = prepareSingleVolumeViewModel.SingleVolume;
                productFeaturePrepareVoList.Add(productFeaturePrepareVo);
            }

            BusyIndicator.Show();
            FutureUtils.QueueWorkItem(() =>
            {
                BizVo bizVo = GBiz.PurchaserConfigService.SavePrepareSingleVolume(productId, productFeaturePrepareVoList);
                this.Dispatcher.Invoke(() => BusyIndicator.Hide());

                if (!bizVo.Flag)
                {
                    this.Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(bizVo));
                    return;
                }

                //记住设置单重时的产品ID
                GBiz.DataConfigService.SetDataConfig("UsedSettingSingleVolumeProduct", productId);

                // On success the features are reloaded, so the grid shows what the service now
                // holds.
                this.Dispatcher.Invoke(() =>
                {
                    Growl.Success("保存成功");
                    this.RefreshFeatures();
                });
            });
        }

        public void RefreshSearchProducts()
        {
            SettingSingleVolumeViewModel settingSingleVolumeViewModel = this.DataContext as SettingSingleVolumeViewModel;

            // The first work item returns the BizVo as its result whether or not it succeeded. The
            // second item then waits on that result and reports any failure.
            IWorkItemResult productWir = FutureUtils.QueueWorkItem((state) =>
            {
                BizVo<List<ProductVo>> bizVo = GBiz.ProductService.GetSimpleList();

                if (bizVo.Flag)
                {
                    List<ProductVo> productVoList = bizVo.Data;
                    // Dispatcher.Invoke is synchronous, so Products is filled before this work
                    // item returns. That guarantees the FirstOrDefault fallback below sees the
                    // loaded list once GetResult unblocks.
                    this.Dispatcher.Invoke(() =>
                    {
                        settingSingleVolumeViewModel.Products.Clear();

                        if (productVoList != null && productVoList.Count > 0)
                        {
                            foreach (ProductVo productVo in productVoList)
                            {
                                ProductViewModel productViewModel = new ProductViewModel();
                                productViewModel.Id = productVo.Id;
                                productViewModel.Name = productVo.Name;
                                settingSingleVolumeViewModel.Products.Add(productViewModel);
                            }
                        }
                    });
                }

                return bizVo;
            });

            BusyIndicator.Show();
            FutureUtils.QueueWorkItem(() =>
            {
                // GetResult blocks this worker thread, not the UI, until the product fetch
                // finishes. The busy indicator stays up during the wait.
                BizVo<List<ProductVo>> productBizVo = productWir.GetResult() as BizVo<List<ProductVo>>;
                this.Dispatcher.Invoke(() => BusyIndicator.Hide());

                if (!productBizVo.Flag)
                {
                    this.Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(productBizVo));
                    return;
                }

                //记住页面中正在使用的产品ID
                string usedSettingSingleVolumeProductId = GBiz.DataConfigService.GetDataConfigValue("UsedSettingSingleVolumeProduct");
                // The product remembered from the last successful save wins. Otherwise the first
                // loaded product is used. If there is no saved id and no products, ProductId is
                // left unchanged.
                if (!string.IsNullOrWhiteSpace(usedSettingSingleVolumeProductId))
                {
                    settingSingleVolumeViewModel.ProductId = usedSettingSingleVolumeProductId;
                }
                else
                {
                    ProductViewModel defautltProduct = settingSingleVolumeViewModel.Products.FirstOrDefault();
                    if (defautltProduct != null)
                    {
                        settingSingleVolumeViewModel.ProductId = defautltProduct.Id;
                    }
                }
            });
        }

        /// <summary>
        /// Returns without doing anything when no product is chosen. Otherwise it rebuilds
        /// PrepareSingleVolumes for the current ProductId, captured at call time.
        /// </summary>
        public void RefreshFeatures()
        {
            SettingSingleVolumeViewModel settingSingleVolumeViewModel = this.DataContext as SettingSingleVolumeViewModel;
            string productId = settingSingleVolumeViewModel.ProductId;
            if (string.IsNullOrWhiteSpace(productId))
            {
                return;
            }

            // The config data is not filtered by product. The whole list is fetched here, in
            // parallel with the feature list below, and matched to features by Id.
            IWorkItemResult productFeaturePrepareWir = FutureUtils.QueueWorkItem((state) =>
            {
                return GBiz.PurchaserConfigService.GetFeatureConfigData();
            });

            FutureUtils.QueueWorkItem(() =>
            {
                BizVo<List<ProductFeatureVo>> productFeatureBizVo = GBiz.ProductFeatureService.GetListByProductId(productId);
                // Waits for the config fetch only after the feature fetch has finished on this
                // thread. If both fail, only the feature error is reported, because it is checked
                // first.
                BizVo<List<ProductFeatureConfigDataVo>> productFeaturePrepareBizVo = productFeaturePrepareWir.GetResult() as BizVo<List<ProductFeatureConfigDataVo>>;


                if (!productFeatureBizVo.Flag)
                {
                    this.Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(productFeatureBizVo));
                    return;
                }

                if (!productFeaturePrepareBizVo.Flag)
                {
                    this.Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(productFeaturePrepareBizVo));
                    return;
                }

                List<ProductFeatureVo> productFeatureVoList = productFeatureBizVo.Data;
                List<ProductFeatureConfigDataVo> productFeaturePrepareVoList = productFeaturePrepareBizVo.Data;

                this.Dispatcher.Invoke(() =>
                {
                    settingSingleVolumeViewModel.PrepareSingleVolumes.Clear();

                    foreach (ProductFeatureVo productFeatureVo in productFeatureVoList)
                    {
                        PrepareSingleVolumeViewModel prepareSingleVolumeViewModel = new PrepareSingleVolumeViewModel();
                        prepareSingleVolumeViewModel.FeatureId = productFeatureVo.Id;
                        prepareSingleVolumeViewModel.FeatureName = productFeatureVo.Name;
                        // A feature with a matching config entry shows its stored value. For
                        // example, feature Id "A" paired with an entry {Id "A",
                        // PrepareSingleVolume "2.5"} shows 2.5. A feature with no entry keeps the
                        // view model's default SingleVolume.
                        var prepareFeatureSingleVolumeViewModel = productFeaturePrepareVoList.FirstOrDefault(x => x.Id == productFeatureVo.Id);
                        if (prepareFeatureSingleVolumeViewModel != null)
                        {
                            prepareSingleVolumeViewModel.SingleVolume = prepareFeatureSingleVolumeViewModel.PrepareSingleVolume;
                        }

                        settingSingleVolumeViewModel.PrepareSingleVolumes.Add(prepareSingleVolumeViewModel);
                    }
                });
            });
        }

        private void SettingSingleVolumePage_OnLoaded(object sender, RoutedEventArgs e)
        {
            this.RefreshSearchProducts();
        }

        /// <summary>
        /// Selecting all text on focus means typing replaces the existing value instead of adding
        /// to it.
        /// </summary>
        private void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            (sender as TextBox).SelectAll();
        }
    }
}
