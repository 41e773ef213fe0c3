/*
 * Code-behind for a dialog that creates or edits a product with a name, an enabled state, an
 * optional image and an ordered list of features. The owner calls PrepareAdd or PrepareEdit before
 * showing it, and PrepareEdit loads the product into the ProductDetailViewModel held in
 * DataContext. The feature buttons change that view model's ProductFeatures collection in place,
 * keep each Sequence in step with list order, and show the add button only while fewer than six
 * features exist. Saving validates the view model, builds a ProductVo and sends it to AddProduct
 * or EditProduct on a worker thread. It then closes the dialog host and asks the owning page to
 * refresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using Valnetia.SDK.Future;
using Valnetia.Skin.Windows.Controls;
using Valnetia.ViewModels;
using Valnetia.ViewModels.Manage.Product;
using Microsoft.Win32;
using BusyIndicator = Valnetia.Skin.Windows.Controls.BusyIndicator;

namespace Valnetia.Pages.Manage.Product
{
    /// <summary>
    /// ProductDetailDialog.xaml 的交互逻辑
    /// </summary>
    public partial class ProductDetailDialog
    {
        /// <summary>
        /// Page that opened the dialog; its RefreshData runs after a successful add or edit.
        /// </summary>
        private readonly ProductMainPage productMainPage;
        /// <summary>
        /// Set while a save is in flight so repeated clicks on the save button are ignored; cleared
        /// on validation or server failure and each time the dialog loads.
        /// </summary>
        private bool saving;

        public ProductDetailDialog(ProductMainPage productMainPage)
        {
            InitializeComponent();
            this.productMainPage = productMainPage;
        }

        /// <summary>
        /// Runs on every load, so it also clears a save guard that a previous successful save left
        /// set.
        /// </summary>
        private void ProductDetailDialog_OnLoaded(object sender, RoutedEventArgs e)
        {
            ProductDetailViewModel vm = DataContext as ProductDetailViewModel;
            saving = false;

            // The enabled options are fetched off the UI thread; only the collection update goes
            // back through the Dispatcher.
            FutureUtils.QueueWorkItem(() =>
            {
                Dictionary<string, int> dictionary = GBiz.DataConstantService.GetEnableDictionary();
                Dispatcher.Invoke(() =>
                {
                    // Filled only once per view model, so loading the dialog again does not add
                    // duplicate entries; each key becomes the display name and its integer value
                    // is stored as a string.
                    if (vm.EnabledCollection.Count == 0)
                    {
                        foreach (var keyValuePair in dictionary)
                        {
                            DataValueViewModel dataValueViewModel = new DataValueViewModel();
                            dataValueViewModel.DataName = keyValuePair.Key;
                            dataValueViewModel.DataValue = Convert.ToString(keyValuePair.Value);
                            vm.EnabledCollection.Add(dataValueViewModel);
                        }

                        // Defaults the selection to "1" only when the list was just filled, so a
                        // value set by PrepareEdit or the user on a later load is kept.
                        vm.Enabled = "1";
                    }
                });
            });

            TxtProductName.Focus();
            // Features are capped at six: the add button shows for 0 to 5 features and hides at 6,
            // the same rule the add, delete and edit-load paths use.
            if (vm.ProductFeatures.Count < 6)
            {
                BtnAddFeature.Visibility = Visibility.Visible;
            }
            else
            {
                BtnAddFeature.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Lets the user pick one jpg, gif or png file, uploads it on a worker thread and stores
        /// the returned address in the view model's ImageUrl.
        /// </summary>
        private void BtnAddImage_Click(object sender, RoutedEventArgs e)
        {
            ProductDetailViewModel vm = DataContext as ProductDetailViewModel;
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Title = "请选择要上传的图片";
            openFileDialog.Filter = "图像文件(*.jpg;*.gif;*.png)|*.jpg;*.gif;*.png";
            openFileDialog.Multiselect = false;
            bool? result = openFileDialog.ShowDialog(Support.UI.MainForm);
            if (result != null && result.Value)
            {
                string imageFileName = openFileDialog.FileName;
                FutureUtils.QueueWorkItem(() =>
                {
                    var uploadResult = GBiz.ImageService.Upload(imageFileName);      // 服务器端保存图片	
                    // On a failed upload the result is reported on the UI thread and ImageUrl
                    // keeps its previous value.
                    if (!uploadResult.Flag)
                    {
                        Dispatcher.Invoke(() => Support.UIHelper.HandleRemoteResult(uploadResult));
                        return;
                    }

                    vm.ImageUrl = uploadResult.Data;
                });
            }
        }

        private void BtnSaveProduct_Click(object sender, RoutedEventArgs e)
        {
            if (saving)
            {
                return;
            }

            saving = true;
            ProductDetailViewModel vm = DataContext as ProductDetailViewModel;
            ProductVo productVo = new ProductVo();
            productVo.Id = vm.ProductId;
            productVo.Name = vm.ProductName;
            // Enabled is held as a string such as "1" in the view model and converted to the
            // integer that ProductVo carries.
            productVo.Enabled = Convert.ToInt32(vm.Enabled);
            if (string.IsNullOrWhiteSpace(productVo.Name))
            {
                Growl.Error("商品名称不能为空");
                saving = false;
                return;
            }

            // 商品规格集合
            List<ProductFeatureVo> productFeatures = vm.ProductFeatures.Select(f => new ProductFeatureVo
            {
                Id = f.FeatureId,
                Name = f.FeatureName,
                Sequence = f.Sequence
            }).ToList();

            // 验证商品规格
            if (productFeatures == null || productFeatures.Count == 0)
            {
                Growl.Error("商品规格至少要有一个");
                saving = false;
                return;
            }

            // Tracks names already seen so that duplicates are rejected; List.Contains compares
            // exact strings, so "Red" and "red" both pass, and so do names that differ only by
            // surrounding spaces.
            List<string> names = new List<string>();
            foreach (var productFeatureVo in productFeatures)
            {
                if (string.IsNullOrWhiteSpace(productFeatureVo.Name))
                {
                    Growl.Error("商品规格名称不能为空");
                    saving = false;
                    return;
                }

                if (names.Contains(productFeatureVo.Name))
                {
                    Growl.Error("商品规格名称重复了");
                    saving = false;
                    return;
                }

                names.Add(productFeatureVo.Name);
            }

            // A blank ImageUrl leaves productVo.ImageUrl unset rather than sending an empty value.
            if (!string.IsNullOrWhiteSpace(vm.ImageUrl))
            {
                productVo.ImageUrl = vm.ImageUrl;
            }

            productVo.ProductFeatures = productFeatures;
            // Shown here on the UI thread and hidden through the Dispatcher once the service call
            // returns, whether the call succeeded or failed.
            BusyIndicator.Show(null, null);

            // An empty Id means the view model was reset for a new product, so the product is
            // added; an Id loaded by PrepareEdit sends an edit instead.
            if (string.IsNullOrWhiteSpace(productVo.Id))
            {
                #region 新增商品资料

                FutureUtils.QueueWorkItem(() =>
                {
                    var result = GBiz.ProductService.AddProduct(productVo);
                    Dispatcher.Invoke(() => BusyIndicator.Hide(null));
                    if (!result.Flag)
                    {
                        Dispatcher.Invoke(() => Support.UIHelper.HandleRemoteResult(result));
                        // Clearing the guard lets the user correct the data and save again; on
                        // success it stays set while the dialog closes.
                        saving = false;
                        return;
                    }

                    // Closing the dialog, showing the message and refreshing the list all run
                    // together on the UI thread.
                    Dispatcher.Invoke(() =>
                    {
                        DialogHost.Hide("MainDialogHost");
                        Growl.Success("新增成功");
                        productMainPage.RefreshData();
                    });
                });

                #endregion
            }
            else
            {
                #region 修改商品资料

                FutureUtils.QueueWorkItem(() =>
                {
                    var result = GBiz.ProductService.EditProduct(productVo);
                    Dispatcher.Invoke(() => BusyIndicator.Hide(null));
                    if (!result.Flag)
                    {
                        Dispatcher.Invoke(() => Support.UIHelper.HandleRemoteResult(result));
                        saving = false;
                        return;
                    }

                    Dispatcher.Invoke(() =>
                    {
                        DialogHost.Hide("MainDialogHost");
                        Growl.Success("修改成功");
                        productMainPage.RefreshData();
                    });
                });

                #endregion
            }
        }

        /// <summary>
        /// Closes the shared "MainDialogHost" without saving; the view model keeps its edits until
        /// the next PrepareAdd or PrepareEdit resets them.
        /// </summary>
        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogHost.Hide("MainDialogHost");
        }

        /// <summary>
        /// Resets the view model and leaves ProductId empty, so the next save takes the add path.
        /// </summary>
        public void PrepareAdd()
        {
            TblTitle.Text = "新增商品";
            ProductDetailViewModel vm = DataContext as ProductDetailViewModel;
            vm.Reset();
        }

        /// <summary>
        /// Resets the view model, then fetches the product on a thread-pool task; the continuation
        /// runs on the caller's synchronization context, so it can update the view model and the
        /// add button directly.
        /// </summary>
        public void PrepareEdit(string id)
        {
            TblTitle.Text = "编辑商品";
            ProductDetailViewModel vm = DataContext as ProductDetailViewModel;
            vm.Reset();

            // 获取商品详情
            Task.Run(() => GBiz.ProductService.GetProductDetail(id)).ContinueWith(task =>
            {
                if (task.IsCompleted)
                {
                    var result = task.Result;
                    if (!result.Flag)
                    {
                        Support.UIHelper.HandleRemoteResult(result);
                        return;
                    }

                    ProductVo productVo = result.Data;
                    vm.ProductId = productVo.Id;
                    vm.ProductName = productVo.Name;
                    vm.ImageUrl = productVo.ImageUrl;
                    // Turned back into its string form so it matches the DataValue strings of the
                    // enabled options.
                    vm.Enabled = Convert.ToString(productVo.Enabled);
                    // Features are appended in the order the service returns them and keep their
                    // stored Sequence values.
                    foreach (var productFeatureVo in productVo.ProductFeatures)
                    {
                        ProductFeatureViewModel productFeatureViewModel = new ProductFeatureViewModel
                        {
                            FeatureId = productFeatureVo.Id,
                            FeatureName = productFeatureVo.Name,
                            Sequence = productFeatureVo.Sequence
                        };

                        vm.ProductFeatures.Add(productFeatureViewModel);
                    }

                    // Same six-feature cap as the Loaded handler: more than five features hides
                    // the add button.
                    if (vm.ProductFeatures.Count > 5)
                    {
                        BtnAddFeature.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        BtnAddFeature.Visibility = Visibility.Visible;
                    }
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        private void BtnAddFeature_Click(object sender, RoutedEventArgs e)
        {
            ProductDetailViewModel vm = DataContext as ProductDetailViewModel;
            // The new feature's Sequence is 10 above the current maximum, or 10 for an empty list;
            // for example, sequences 10, 20 and 40 give 50.
            int max = 0;
            if (vm.ProductFeatures != null && vm.ProductFeatures.Count > 0)
            {
                max = vm.ProductFeatures.Max(x => x.Sequence);
            }

            max += 10;
            ProductFeatureViewModel item = new ProductFeatureViewModel
            {
                FeatureId = "",
                FeatureName = "",
                IsReadOnly = false,
                Sequence = max
            };
            vm.ProductFeatures.Add(item);
            // Adding the sixth feature hides the button.
            if (vm.ProductFeatures.Count > 5)
            {
                BtnAddFeature.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Removes the feature whose row button was clicked, found through the button's
        /// DataContext; the remaining Sequence values are not renumbered.
        /// </summary>
        private void BtnDelFeature_Click(object sender, RoutedEventArgs e)
        {
            ProductDetailViewModel vm = DataContext as ProductDetailViewModel;
            Button button = sender as Button;
            ProductFeatureViewModel cv = button.DataContext as ProductFeatureViewModel;
            vm.ProductFeatures.Remove(cv);
            if (vm.ProductFeatures.Count < 6)
            {
                BtnAddFeature.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Moves the clicked feature one place down and swaps its Sequence with its neighbour's so
        /// that Sequence still follows list order; the last item stays where it is.
        /// </summary>
        private void BtnDownFeature_Click(object sender, RoutedEventArgs e)
        {
            ProductDetailViewModel vm = DataContext as ProductDetailViewModel;
            Button button = sender as Button;
            ProductFeatureViewModel cv = button.DataContext as ProductFeatureViewModel;

            int index = vm.ProductFeatures.IndexOf(cv);
            if (index == vm.ProductFeatures.Count - 1)
            {
                return;
            }

            // The neighbour is captured before Move, because after the move that index holds cv
            // itself.
            ProductFeatureViewModel currentCv = vm.ProductFeatures[index + 1];
            vm.ProductFeatures.Move(index, index + 1);
            // Example: A(10) at index 0 and B(20) at index 1; moving A down gives B, A with
            // B.Sequence 10 and A.Sequence 20.
            int currentSequence = cv.Sequence;
            cv.Sequence = currentCv.Sequence;
            currentCv.Sequence = currentSequence;
        }

        /// <summary>
        /// Mirror of the move-down handler: it swaps the feature with the item above it, and the
        /// first item stays where it is.
        /// </summary>
        private void BtnUpFeature_Click(object sender, RoutedEventArgs e)
        {
            ProductDetailViewModel vm = DataContext as ProductDetailViewModel;
            Button button = sender as Button;
            ProductFeatureViewModel cv = button.DataContext as ProductFeatureViewModel;

            int index = vm.ProductFeatures.IndexOf(cv);
            if (index == 0)
            {
                return;
            }

            ProductFeatureViewModel currentCv = vm.ProductFeatures[index - 1];
            vm.ProductFeatures.Move(index, index - 1);
            int currentSequence = cv.Sequence;
            cv.Sequence = currentCv.Sequence;
            currentCv.Sequence = currentSequence;
        }

        /// <summary>
        /// Closes the dialog host the same way as cancel, with no save.
        /// </summary>
        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            DialogHost.Hide("MainDialogHost");
        }
    }
}
