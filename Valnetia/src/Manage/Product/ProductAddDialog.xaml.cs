/*
 * Adds a new product through a dialog whose fields are bound to a ProductDetailViewModel taken
 * from DataContext. On load, the enable options come from the data-constant service on a worker
 * thread and are added to the view model on the UI thread. The feature buttons add, remove and
 * reorder feature rows, up to six of them, and keep each row's Sequence in step with its position.
 * Save checks the name and features, builds a ProductVo and sends it to AddProduct on a worker
 * thread, guarded by the saving flag and saveLock. On success the dialog closes and
 * productMainPage is refreshed. PrepareAdd resets the view model before the dialog is reused.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using Valnetia.Skin.Windows.Controls;
using Valnetia.SDK.Future;
using Valnetia.Support;
using Valnetia.ViewModels;
using Valnetia.ViewModels.Manage.Product;

namespace Valnetia.Pages.Manage.Product
{
    public partial class ProductAddDialog
    {
        /// <summary>
        /// Page whose RefreshData is called after a product is added successfully.
        /// </summary>
        private readonly ProductMainPage productMainPage;

        public ProductAddDialog(ProductMainPage productMainPage)
        {
            this.InitializeComponent();
            this.productMainPage = productMainPage;
        }

        private void ProductDetailDialog_OnLoaded(object sender, RoutedEventArgs e)
        {
            ProductDetailViewModel vm = this.DataContext as ProductDetailViewModel;
            saving = false;
            // The dictionary is fetched off the UI thread, and the bound collection is filled back
            // on the dispatcher.
            FutureUtils.QueueWorkItem(() =>
            {
                var enableDict = GBiz.DataConstantService.GetEnableDictionary();
                Dispatcher.Invoke(() =>
                {
                    // The options are filled only while the collection is empty, so loading the
                    // dialog again with the same view model does not add them twice.
                    if (vm.EnabledCollection.Count == 0)
                    {
                        foreach (var kv in enableDict)
                        {
                            DataValueViewModel dv = new DataValueViewModel();
                            dv.DataName = kv.Key;
                            dv.DataValue = Convert.ToString(kv.Value);
                            vm.EnabledCollection.Add(dv);
                        }
                        vm.Enabled = "1";
                    }
                });
            });
            TxtProductName.Focus();
            // Shows the add button only below six features, the same limit BtnAddFeature_Click
            // enforces.
            if (vm.ProductFeatures.Count < 6)
                BtnAddFeature.Visibility = Visibility.Visible;
            else
                BtnAddFeature.Visibility = Visibility.Collapsed;
        }

        private void BtnAddImage_Click(object sender, RoutedEventArgs e)
        {
            ProductDetailViewModel vm = this.DataContext as ProductDetailViewModel;
            var dialog = new OpenFileDialog();
            dialog.Title = "请选择要上传的图片";
            dialog.Filter = "图像文件(*.jpg;*.gif;*.png)|*.jpg;*.gif;*.png";
            dialog.Multiselect = false;
            // ShowDialog returns a nullable bool, and only true means a file was chosen.
            if (dialog.ShowDialog(UI.MainForm) == true)
            {
                String imageFileName = dialog.FileName;
                FutureUtils.QueueWorkItem(() =>
                {
                    var result = GBiz.ImageService.Upload(imageFileName);
                    // A failed upload is reported on the UI thread, and on success result.Data is
                    // stored as the product image URL.
                    if (!result.Flag)
                    {
                        Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(result));
                    }
                    else
                    {
                        vm.ImageUrl = result.Data;
                    }
                });
            }
        }

        private void BtnSaveProduct_Click(object sender, RoutedEventArgs e)
        {
            ProductDetailViewModel vm = this.DataContext as ProductDetailViewModel;

            ProductVo productVo = new ProductVo();
            productVo.Id = vm.ProductId;
            productVo.Name = vm.ProductName;
            // Enabled holds a string option value, for example "1", which becomes 1.
            productVo.Enabled = Convert.ToInt32(vm.Enabled);
            if (string.IsNullOrWhiteSpace(productVo.Name))
            {
                Growl.Error("商品名称不能为空");
                return;
            }
            // The features are projected with their current Sequence values, so the order set by
            // the up and down buttons reaches the server.
            var features = vm.ProductFeatures.Select(f => new ProductFeatureVo { Id = f.FeatureId, Name = f.FeatureName, Sequence = f.Sequence }).ToList();
            if (features == null || features.Count == 0)
            {
                Growl.Error("商品规格至少要有一个");
                return;
            }
            // Duplicate names are found by exact string comparison: "Red" twice is rejected, but
            // "Red" and "red" both pass.
            List<String> names = new List<String>();
            foreach(var feature in features)
            {
                if (String.IsNullOrWhiteSpace(feature.Name))
                {
                    Growl.Error("商品规格名称不能为空");
                    return;
                }
                if (names.Contains(feature.Name))
                {
                    Growl.Error("商品规格名称重复了");
                    return;
                }
                names.Add(feature.Name);
            }
            // A blank image URL leaves productVo.ImageUrl at its default instead of sending
            // whitespace.
            if (!String.IsNullOrWhiteSpace(vm.ImageUrl))
                productVo.ImageUrl = vm.ImageUrl;
            productVo.ProductFeatures = features;

            // Double-checked guard: the outer check skips the lock while a save is pending, and
            // the inner check under the lock lets only one click set saving and queue the request.
            // The worker clears saving once AddProduct returns, so extra clicks in between do
            // nothing.
            if (!saving)
            {
                lock (saveLock)
                {
                    if (!saving)
                    {
                        saving = true;
                        BusyIndicator.Show();
                        FutureUtils.QueueWorkItem(() =>
                        {
                            var bizResult = GBiz.ProductService.AddProduct(productVo);
                            // The busy indicator is hidden before the result is handled, whether
                            // the call succeeded or failed.
                            Dispatcher.Invoke(() => { BusyIndicator.Hide(); });
                            saving = false;
                            if (!bizResult.Flag)
                            {
                                Dispatcher.Invoke(() => { UIHelper.HandleRemoteResult(bizResult); });
                            }
                            else
                            {
                                Dispatcher.Invoke(() =>
                                {
                                    // On success the shared dialog host closes, a toast is shown
                                    // and the product list reloads.
                                    DialogHost.Hide("MainDialogHost");
                                    Growl.Success("新增成功");
                                    productMainPage.RefreshData();
                                });
                            }
                        });
                    }
                }
            }
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogHost.Hide("MainDialogHost");
        }

        /// <summary>
        /// Shared between the save click handler and its worker thread and used to serialize the
        /// check and set of saving.
        /// </summary>
        private Object saveLock = new Object();
        private bool saving;

        /// <summary>
        /// Call before showing the dialog for a new product: it clears the previous input and
        /// defaults Enabled to "1".
        /// </summary>
        public void PrepareAdd()
        {
            ProductDetailViewModel vm = this.DataContext as ProductDetailViewModel;
            vm.Reset();
            vm.Enabled = "1";
        }

        private void BtnAddFeature_Click(object sender, RoutedEventArgs e)
        {
            ProductDetailViewModel vm = this.DataContext as ProductDetailViewModel;
            // A new feature gets the highest Sequence plus 10: with 10 and 20 it gets 30, and with
            // an empty list it gets 10.
            Int32 maxSequence = 0;
            if (vm.ProductFeatures != null && vm.ProductFeatures.Count > 0)
                maxSequence = vm.ProductFeatures.Max(x => x.Sequence);
            maxSequence += 10;
            ProductFeatureViewModel fv = new ProductFeatureViewModel
            {
                FeatureId = "",
                FeatureName = "",
                IsReadOnly = false,
                Sequence = maxSequence                
            };
            vm.ProductFeatures.Add(fv);
            // A count above five means the sixth feature was just added, so the button is hidden.
            if (vm.ProductFeatures.Count > 5)
                BtnAddFeature.Visibility = Visibility.Collapsed;
        }

        private void BtnDelFeature_Click(object sender, RoutedEventArgs e)
        {
            ProductDetailViewModel vm = this.DataContext as ProductDetailViewModel;
            // The clicked button's DataContext is the feature row it belongs to.
            ProductFeatureViewModel fv = (sender as Button).DataContext as ProductFeatureViewModel;
            vm.ProductFeatures.Remove(fv);
            // After a removal the count is below the limit again, so adding becomes possible.
            if (vm.ProductFeatures.Count < 6)
                BtnAddFeature.Visibility = Visibility.Visible;
        }

        private void BtnDownFeature_Click(object sender, RoutedEventArgs e)
        {
            ProductDetailViewModel vm = this.DataContext as ProductDetailViewModel;
            ProductFeatureViewModel fv = (sender as Button).DataContext as ProductFeatureViewModel;
            var index = vm.ProductFeatures.IndexOf(fv);
            // The last row cannot move down.
            if (index == vm.ProductFeatures.Count - 1) return;
            ProductFeatureViewModel fv2 = vm.ProductFeatures[index + 1];
            // After the move the two Sequence values are swapped: A(10), B(20) with A moved down
            // becomes B(10), A(20).
            vm.ProductFeatures.Move(index, index + 1);
            var seq = fv.Sequence;
            fv.Sequence = fv2.Sequence;
            fv2.Sequence = seq;
        }

        private void BtnUpFeature_Click(object sender, RoutedEventArgs e)
        {
            ProductDetailViewModel vm = this.DataContext as ProductDetailViewModel;
            ProductFeatureViewModel fv = (sender as Button).DataContext as ProductFeatureViewModel;
            var index = vm.ProductFeatures.IndexOf(fv);
            // The first row cannot move up, and otherwise the swap mirrors BtnDownFeature_Click.
            if (index == 0) return;
            ProductFeatureViewModel fv2 = vm.ProductFeatures[index - 1];
            vm.ProductFeatures.Move(index, index - 1);
            var seq = fv.Sequence;
            fv.Sequence = fv2.Sequence;
            fv2.Sequence = seq;
        }

        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            DialogHost.Hide("MainDialogHost");
        }
    }
}
