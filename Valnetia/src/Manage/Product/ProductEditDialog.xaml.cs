/*
 * Drives a product edit dialog. PrepareEdit resets the shared ProductDetailViewModel and sets the
 * product id. The Loaded handler then fills the enabled-state options and the product detail on
 * background work items, passing its view-model changes back through the Dispatcher. The user
 * edits the name, the enabled flag, the image and an ordered feature list whose Sequence values
 * follow list order; a chosen image is uploaded in the background and its returned URL is stored.
 * Save validates the input, builds a ProductVo and submits one request at a time, then closes the
 * dialog and refreshes the owning ProductMainPage on success.
 */
using System;
using System.Collections.Generic;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using Valnetia.Skin.Windows.Controls;
using Valnetia.SDK.Future;
using Valnetia.Support;
using Valnetia.ViewModels;
using Valnetia.ViewModels.Manage.Product;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;

namespace Valnetia.Pages.Manage.Product
{
    public partial class ProductEditDialog {

        /// <summary>
        /// Owning page, refreshed after a successful save so its list shows the edited product.
        /// </summary>
        private readonly ProductMainPage productMainPage;
        /// <summary>
        /// True while an EditProduct call is in flight; BtnSaveProduct_Click reads and sets it
        /// together with saveLock, and the worker clears it once the call returns.
        /// </summary>
        private bool saving;
        private object saveLock = new object();

        public ProductEditDialog(ProductMainPage productMainPage) {
            InitializeComponent();
            this.productMainPage = productMainPage;
        }


        /// <summary>
        /// Queues two work items. The second calls GetResult on the first before fetching the
        /// product detail, so the option list is requested before the detail is applied.
        /// </summary>
        private void ProductDetailDialog_OnLoaded(object sender, RoutedEventArgs e) {

            var dataContext = DataContext as ProductDetailViewModel;
            saving = false;


            //准备可选项
            var enabledWir = FutureUtils.QueueWorkItem(state => {
                var enabledDictionary = GBiz.DataConstantService.GetEnableDictionary();
                Dispatcher.Invoke(() => {
                    // Options are added only when the collection is empty, so reopening the dialog
                    // with the same view model does not duplicate them.
                    if (dataContext.EnabledCollection.Count == 0) {
                        foreach (var kv in enabledDictionary) {
                            var ddv = new DataValueViewModel();
                            ddv.DataName = kv.Key;
                            ddv.DataValue = Convert.ToString(kv.Value);
                            dataContext.EnabledCollection.Add(ddv);
                        }
                    }
                });
                return enabledDictionary;
            });

            BusyIndicator.Show();
            FutureUtils.QueueWorkItem(() => {
                ((IWorkItemResult<object>)enabledWir).GetResult();
                var bizResult = GBiz.ProductService.GetProductDetail(dataContext.ProductId);
                Dispatcher.Invoke(() => {
                    // The indicator is hidden before the result is inspected, so it clears on both
                    // failure and success.
                    BusyIndicator.Hide();
                });
                if (!bizResult.Flag) {
                    Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(bizResult));
                } else {
                    var record = bizResult.Data;
                    Dispatcher.Invoke(() => {
                        dataContext.ProductId = record.Id;
                        dataContext.ProductName = record.Name;
                        dataContext.ImageUrl = record.ImageUrl;
                        dataContext.Enabled = Convert.ToString(record.Enabled);
                        // Features are appended to the existing collection; it is not cleared
                        // here.
                        foreach (var feature in record.ProductFeatures) {
                            var featureViewModel = new ProductFeatureViewModel() {
                                FeatureId = feature.Id,
                                FeatureName = feature.Name,
                                Sequence = feature.Sequence,
                            };
                            dataContext.ProductFeatures.Add(featureViewModel);
                        }
                        // More than five features hides the add button, so six is the most the
                        // user can reach through BtnAddFeature_Click.
                        if (dataContext.ProductFeatures.Count > 5) {
                            BtnAddFeature.Visibility = Visibility.Collapsed;
                        } else {
                            BtnAddFeature.Visibility = Visibility.Visible;
                        }
                    });
                }
            }, WorkItemPriority.Highest);

            TxtProductName.Focus();

            // This runs right after queueing, before the detail arrives, so it reflects whatever
            // features the view model holds at that moment. The work item sets visibility again
            // once the loaded features are added.
            if (dataContext.ProductFeatures.Count < 6) {
                BtnAddFeature.Visibility = Visibility.Visible;
            } else {

                BtnAddFeature.Visibility = Visibility.Collapsed;
            }

        }


        private void BtnAddImage_Click(object sender, RoutedEventArgs e) {
            var dataContext = DataContext as ProductDetailViewModel;
            var dlg = new OpenFileDialog();
            dlg.Title = "请选择要上传的图片";
            dlg.Filter = "图像文件(*.jpg;*.gif;*.png)|*.jpg;*.gif;*.png";
            dlg.Multiselect = false;
            var result = dlg.ShowDialog((Window)UI.MainForm);
            // ShowDialog returns null or false when the user cancels; nothing is uploaded then.
            if (result == null || result != true) {
                return;
            }
            var imageFileName = dlg.FileName;
            FutureUtils.QueueWorkItem(() => {
                //上传图片
                var uploadResult = GBiz.ImageService.Upload(imageFileName);
                // On failure the remote result is shown on the UI thread; on success the returned
                // URL becomes the product image.
                if (!uploadResult.Flag) {
                    Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(uploadResult));
                } else {
                    dataContext.ImageUrl = uploadResult.Data;
                }
            }, WorkItemPriority.Highest);
        }


        /// <summary>
        /// Validation runs in this order: name, at least one feature, non-blank feature names,
        /// unique feature names. It stops at the first failure with an error toast, before any
        /// service call.
        /// </summary>
        private void BtnSaveProduct_Click(object sender, RoutedEventArgs e) {
            var dataContext = DataContext as ProductDetailViewModel;
            var product = new ProductVo();
            product.Id = dataContext.ProductId;
            product.Name = dataContext.ProductName;
            product.Enabled = Convert.ToInt32(dataContext.Enabled);
            if (string.IsNullOrWhiteSpace(product.Name)) {
                Growl.Error("商品名称不能为空");
                saving = false;
                return;
            }
            //处理规格
            var productFeatures = dataContext.ProductFeatures.Select(f => new ProductFeatureVo() {
                Id = f.FeatureId,
                Name = f.FeatureName,
                Sequence = f.Sequence
            }).ToList();

            if (productFeatures == null || productFeatures.Count == 0) {
                Growl.Error("商品规格至少要有一个");
                return;
            }
            var featureNames = new List<string>();


            // Names are compared with List.Contains, so matching is exact and case-sensitive.
            // "Large" and "large" both pass, while two "Large" entries fail.
            foreach (var featureVo in productFeatures) {
                if (string.IsNullOrWhiteSpace(featureVo.Name)) {
                    Growl.Error("商品规格名称不能为空");
                    return;
                }
                if (featureNames.Contains(featureVo.Name)) {
                    Growl.Error("商品规格名称重复了");
                    return;
                }
                featureNames.Add(featureVo.Name);
            }
            // A blank image URL leaves ProductVo.ImageUrl at its default rather than sending an
            // empty string.
            if (!string.IsNullOrWhiteSpace(dataContext.ImageUrl)) {
                product.ImageUrl = dataContext.ImageUrl;
            }


            product.ProductFeatures = productFeatures;

            // The flag is checked again inside the lock, so two clicks reaching this point
            // together queue only one EditProduct call.
            if (!saving) {
                lock (saveLock) {
                    if (!saving) {
                        saving = true;
                        BusyIndicator.Show();
                        FutureUtils.QueueWorkItem(() => {
                            var bizResult = GBiz.ProductService.EditProduct(product);
                            Dispatcher.Invoke(() => {
                                BusyIndicator.Hide();
                            });
                            // The flag is cleared before the result is handled, so after a failure
                            // the user can press save again.
                            saving = false;
                            if (!bizResult.Flag) {
                                Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(bizResult));
                            } else {
                                // On success the dialog closes, a toast confirms the change and
                                // the owning page reloads its data.
                                Dispatcher.Invoke(() => {
                                    DialogHost.Hide("MainDialogHost");
                                    Growl.Success("修改成功");
                                    productMainPage.RefreshData();
                                });


                            }
                        }, WorkItemPriority.Highest);
                    }
                }
            }
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e) {
            DialogHost.Hide("MainDialogHost");
        }

        /// <summary>
        /// Call this before showing the dialog: the view model is reset, and the id set here is the
        /// one the Loaded handler fetches.
        /// </summary>
        public void PrepareEdit(string id) {
            var dataContext = DataContext as ProductDetailViewModel;
            dataContext.Reset();
            dataContext.ProductId = id;
        }

        private void BtnAddFeature_Click(object sender, RoutedEventArgs e) {
            var dataContext = DataContext as ProductDetailViewModel;
            // A new feature gets ten more than the current highest Sequence. With 10, 20, 30 the
            // new one gets 40; with no features it gets 10.
            var maxSequence = 0;
            if (dataContext.ProductFeatures != null && dataContext.ProductFeatures.Count > 0) {
                maxSequence = dataContext.ProductFeatures.Max(x => x.Sequence);
            }
            maxSequence += 10;
            var addfeature = new ProductFeatureViewModel() {
                FeatureId = "",
                FeatureName = "",
                IsReadOnly = false,
                Sequence = maxSequence,

            };
            dataContext.ProductFeatures.Add(addfeature);
            // Once the sixth feature is added, the button is hidden so no more can be added.
            if (dataContext.ProductFeatures.Count > 5) {
                BtnAddFeature.Visibility = Visibility.Collapsed;
            }
        }





        /// <summary>
        /// Moves the clicked feature one place down and swaps its Sequence with the next feature's,
        /// so Sequence order keeps matching list order: A(20), B(30) becomes B(20), A(30). The last
        /// item is left where it is.
        /// </summary>
        private void BtnDownFeature_Click(object sender, RoutedEventArgs e) {
            var dataContext = DataContext as ProductDetailViewModel;
            var feature = (sender as Button).DataContext as ProductFeatureViewModel;
            var fIndex = dataContext.ProductFeatures.IndexOf(feature);
            if (fIndex == dataContext.ProductFeatures.Count - 1) {
                return;
            }
            var featureAfter = dataContext.ProductFeatures.ElementAt(fIndex + 1);


            dataContext.ProductFeatures.Move(fIndex, fIndex + 1);
            //交换Sequence

            var seqTemp = feature.Sequence;
            feature.Sequence = featureAfter.Sequence;
            featureAfter.Sequence = seqTemp;
        }

        /// <summary>
        /// Mirrors BtnDownFeature_Click but moves the feature one place up and swaps Sequence with
        /// the previous feature. The first item is left where it is.
        /// </summary>
        private void BtnUpFeature_Click(object sender, RoutedEventArgs e) {
            var dataContext = DataContext as ProductDetailViewModel;
            var feature = (sender as Button).DataContext as ProductFeatureViewModel;
            var fIndex = dataContext.ProductFeatures.IndexOf(feature);
            if (fIndex == 0) {
                return;
            }
            var featureBefore = dataContext.ProductFeatures.ElementAt(fIndex - 1);

            dataContext.ProductFeatures.Move(fIndex, fIndex - 1);
            //交换Sequence

            var seqTemp = feature.Sequence;
            feature.Sequence = featureBefore.Sequence;
            featureBefore.Sequence = seqTemp;
        }

        /// <summary>
        /// Closes without saving; edits stay in the view model until PrepareEdit resets it.
        /// </summary>
        private void BtnClose_OnClick(object sender, RoutedEventArgs e) {
            DialogHost.Hide("MainDialogHost");
        }
    }
}
