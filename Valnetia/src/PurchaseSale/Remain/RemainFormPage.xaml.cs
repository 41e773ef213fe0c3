/*
 * Builds a per-product-feature summary of collected, sold and remaining quantities for one product
 * over a date range, filtered by chosen shippers and features, and can send it to print. Service
 * calls through GBiz run on a worker thread via FutureUtils.QueueWorkItem, and their results are
 * marshalled back with the Dispatcher into RemainFormViewModel collections bound in XAML. On the
 * first load the page sets a current-year range, loads products and restores the product saved
 * under the "UsedRemainFormProduct" data-config key; RefreshData queries the summary and writes
 * that key back. The dropdown-open handlers reload the shipper, product and feature lists,
 * rebuilding a list only when its set of ids differs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using SeldaTro.Utils;
using Valnetia.SDK.Future;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;
using Valnetia.ViewModels;
using Valnetia.ViewModels.PurchaseSale.Remain;

namespace Valnetia.Pages.PurchaseSale.Remain
{
    /// <summary>
    /// RemainFormPage.xaml 的交互逻辑
    /// </summary>
    public partial class RemainFormPage : Border
    {
        public RemainFormPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Static, so it is shared by every instance for the life of the process: once any instance
        /// has loaded, later Loaded events of this or new instances skip the date defaults and the
        /// product load. Nothing in this class resets it.
        /// </summary>
        public static bool FirstRendered;
        private void RemainFormPage_OnLoaded(object sender, RoutedEventArgs e)
        {
            RemainFormViewModel viewModel = DataContext as RemainFormViewModel;
            // Runs on every Loaded, not only the first; a blank session name becomes an empty
            // string, and the print handler copies this value.
            viewModel.CompanyName = String.IsNullOrWhiteSpace(LocalSession.CompanyName) ? String.Empty : LocalSession.CompanyName;
            if (!FirstRendered)
            {
                // Set before the work is queued, so a second Loaded that arrives while the product
                // load is still running does not start another load.
                FirstRendered = true;
                viewModel.StartDateTime = DateUtils.BeginOfCurrentYear();
                viewModel.EndDateTime = DateUtils.EndOfCurrentYear();

                // The product fetch and the config read run on a worker thread; every change to
                // bound collections goes back through Dispatcher.Invoke, because WPF controls and
                // their bound collections belong to the UI thread.
                FutureUtils.QueueWorkItem(() =>
                 {
                     #region sProduct init
                     BizVo<List<ProductVo>> getProductListResult = GBiz.ProductService.GetSimpleList(null, -1);
                     if (!getProductListResult.Flag)
                     {
                         // On failure the error is shown on the UI thread and the product list and
                         // selection stay as they were, so no data query follows.
                         Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(getProductListResult));
                         return;
                     }

                     List<ProductVo> productVoList = getProductListResult.Data;
                     // Read on the worker thread before switching back; it holds the product id
                     // that the last successful RefreshData saved.
                     var lastProductId = GBiz.DataConfigService.GetDataConfigValue("UsedRemainFormProduct");
                     Dispatcher.Invoke(() =>
                     {
                         // Only Id and Name are filled here; the per-product feature lists are
                         // filled later by the product dropdown's reload.
                         viewModel.Products.Clear();
                         if (productVoList != null && productVoList.Count > 0)
                         {
                             foreach (ProductVo productVo in productVoList)
                             {
                                 ProductViewModel pvm = new ProductViewModel();
                                 pvm.Id = productVo.Id;
                                 pvm.Name = productVo.Name;
                                 viewModel.Products.Add(pvm);
                             }

                             ProductViewModel firstProduct = null;
                             // Example: saved id "P2" exists in the list, so P2 is selected; if
                             // the saved id is blank or no longer returned, the first product is
                             // used instead.
                             if (!String.IsNullOrWhiteSpace(lastProductId))
                             {
                                 firstProduct = viewModel.Products.FirstOrDefault(vm => vm.Id == lastProductId);
                             }

                             if (firstProduct == null)
                             {
                                 firstProduct = viewModel.Products.FirstOrDefault();
                             }
                             if (firstProduct != null)
                             {
                                 viewModel.SearchProductId = firstProduct.Id;
                             }
                             // Called only when at least one product came back; an empty product
                             // list leaves the table untouched and runs no query.
                             RefreshData();
                         }
                     });
                     #endregion
                 });
            }
        }

        // 刷新进销存表单
        public void RefreshData()
        {
            // Every filter value is read here on the UI thread before queuing, because the worker
            // thread must not touch the controls or the view model's bound state.
            RemainFormViewModel viewModel = DataContext as RemainFormViewModel;
            // A null date gives a null string, which is passed to the service as is; otherwise the
            // format is year-month-day, for example 2024-01-01.
            string sTime = viewModel.StartDateTime?.ToString("yyyy-MM-dd");
            string eTime = viewModel.EndDateTime?.ToString("yyyy-MM-dd");
            string productId = viewModel.SearchProductId;
            // Both filters come from the checkbox dropdowns and are empty lists when nothing is
            // ticked, and they are passed that way.
            List<string> shipperIdList = GetSearchShipperIdList();
            List<string> featureIdList = GetSearchProductFeatureIdList();
            BusyIndicator.Show();
            FutureUtils.QueueWorkItem(() =>
            {
                BizVo<List<ProductFeatureRemainSummaryVo>> result =
                    GBiz.ExchangeRemainService.GetFormByPage(sTime, eTime, productId, shipperIdList, featureIdList);
                // Hidden before the result is checked, so the indicator goes away on both success
                // and failure.
                Dispatcher.Invoke(() =>
                {
                    BusyIndicator.Hide();
                });

                if (!result.Flag)
                {
                    Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(result));
                    return;
                }

                List<ProductFeatureRemainSummaryVo> productFeatureRemainSummaryVos = result.Data;
                Dispatcher.Invoke(() =>
                {
                    // The table is cleared and rebuilt on each refresh; the print handler later
                    // treats a row whose FeatureId is "0" as the totals row.
                    viewModel.RemainFormInfos.Clear();
                    foreach (ProductFeatureRemainSummaryVo productFeatureRemainSummaryVo in productFeatureRemainSummaryVos)
                    {
                        // A straight field copy; note that RemainTonnage takes its value from the
                        // service's RemainTunnage.
                        RemainFormInfoViewModel remainFormInfoViewModel = new RemainFormInfoViewModel
                        {
                            FeatureId = productFeatureRemainSummaryVo.ProductFeatureId,
                            FeatureName = productFeatureRemainSummaryVo.ProductFeatureName,
                            CollectAmount = productFeatureRemainSummaryVo.CollectAmount,
                            CollectVolume = productFeatureRemainSummaryVo.CollectVolume,
                            CollectPrice = productFeatureRemainSummaryVo.CollectPrice,
                            CollectTunnage = productFeatureRemainSummaryVo.CollectTunnage,
                            CollectAvgPrice = productFeatureRemainSummaryVo.CollectAvgPrice,
                            SaleAmount = productFeatureRemainSummaryVo.SaleAmount,
                            SaleVolume = productFeatureRemainSummaryVo.SaleVolume,
                            SalePrice = productFeatureRemainSummaryVo.SalePrice,
                            SaleAvgPrice = productFeatureRemainSummaryVo.SaleAvgPrice,
                            SaleTunnage = productFeatureRemainSummaryVo.SaleTunnage,
                            RemainAmount = productFeatureRemainSummaryVo.RemainAmount,
                            RemainVolume = productFeatureRemainSummaryVo.RemainVolume,
                            RemainPrice = productFeatureRemainSummaryVo.RemainPrice,
                            RemainAvgPrice = productFeatureRemainSummaryVo.RemainAvgPrice,
                            RemainTonnage = productFeatureRemainSummaryVo.RemainTunnage
                        };
                        viewModel.RemainFormInfos.Add(remainFormInfoViewModel);
                    }

                    // Called after all rows are added, so the summary is computed over the
                    // complete new set.
                    viewModel.RefreshSummary();
                });

                // Runs after the synchronous Invoke above has filled the table, and only on
                // success, because a failed result returns earlier; the saved id is what the next
                // first load restores.
                GBiz.DataConfigService.SetDataConfig("UsedRemainFormProduct", productId);
            });
        }

        // 刷新送货单位
        public void RefreshSearchShippers()
        {
            // Unlike the shipper dropdown handler, this always clears and rebuilds the list; a
            // failed call returns silently and leaves the list unchanged.
            RemainFormViewModel viewModel = DataContext as RemainFormViewModel;
            FutureUtils.QueueWorkItem(() =>
            {
                #region Load shippers
                BizVo<List<ShipperVo>> getShipperListResult = GBiz.ShipperService.GetSimpleList(-1);
                if (!getShipperListResult.Flag)
                {
                    return;
                }

                List<ShipperVo> shipperVoList = getShipperListResult.Data;
                Dispatcher.Invoke(() =>
                {
                    // A null or empty result leaves the shipper list empty after the clear.
                    viewModel.Shippers.Clear();
                    if (shipperVoList != null && shipperVoList.Count > 0)
                    {

                        foreach (ShipperVo shipperVo in shipperVoList)
                        {
                            ShipperViewModel svm = new ShipperViewModel();
                            svm.Id = shipperVo.Id;
                            svm.Name = shipperVo.Name;
                            viewModel.Shippers.Add(svm);
                        }
                    }
                });

                #endregion
            });
        }
        
        // 点击“搜索”按钮
        private void BtnSearch_Click(object sender, RoutedEventArgs e)
        {
            RemainFormViewModel viewModel = DataContext as RemainFormViewModel;
            // Without a selected product no query is made; the user gets an error toast instead.
            if (String.IsNullOrWhiteSpace(viewModel.SearchProductId))
            {
                Growl.Error("请选择一个商品");
                return;
            }
            RefreshData();
        }

        // 点击“重置”按钮
        private void BtnReset_OnClick(object sender, RoutedEventArgs e)
        {
            var viewModel = DataContext as RemainFormViewModel;
            // Only the dates and the shipper selection are reset; the product, the feature
            // selection and the displayed table stay until the next search.
            viewModel.StartDateTime = DateUtils.BeginOfCurrentYear();
            viewModel.EndDateTime = DateUtils.EndOfCurrentYear();

            // 清空送货单位
            ChkCboShippers.SelectedItems.Clear();
        }

        // 获取所选的运输商的ID
        private List<string> GetSearchShipperIdList()
        {
            // OfType skips any selected item that is not a ShipperViewModel; the result keeps the
            // selection order.
            List<string> shipperIdList = ChkCboShippers.SelectedItems.OfType<ShipperViewModel>().Select(s => s.Id).ToList();
            return shipperIdList;
        }

        // 获取所选的运输商的名称
        private List<string> GetSearchShipperNameList()
        {
            List<string> shipperNameList = ChkCboShippers.SelectedItems.OfType<ShipperViewModel>().Select(s => s.Name).ToList();
            return shipperNameList;
        }

        // 获取所选的商品ID
        private List<string> GetSearchProductIdList()
        {
            // The multi-select product box feeds only the feature dropdown's query; RefreshData
            // filters by the single SearchProductId.
            List<string> productIdList = ChkCboProducts.SelectedItems.OfType<ProductViewModel>().Select(p => p.Id).ToList();
            return productIdList;
        }

        // 获取所选的商品规格的ID
        private List<string> GetSearchProductFeatureIdList()
        {
            // Returns FeatureId values, which RefreshData passes to the service as the feature
            // filter.
            List<string> featureIdList = ChkCboProductFeatures.SelectedItems.OfType<ProductFeatureViewModel>().Select(pf => pf.FeatureId).ToList();
            return featureIdList;
        }

        // 点击“打印”按钮
        private void BtnPrint_OnClick(object sender, RoutedEventArgs e)
        {
            RemainFormViewModel viewModel = DataContext as RemainFormViewModel;
            // 搜索时间
            string sTime = viewModel.StartDateTime?.ToString("yyyy-MM-dd");
            string eTime = viewModel.EndDateTime?.ToString("yyyy-MM-dd");
            // 商品名称
            List<string> shipperNameList = GetSearchShipperNameList();
            string productName = "";
            // If SearchProductId matches no loaded product, the product name printed is empty.
            ProductViewModel firstProduct = viewModel.Products.FirstOrDefault(t => t.Id == viewModel.SearchProductId);
            if (firstProduct != null)
            {
                productName = firstProduct.Name;
            }

            string tempShipperName = "";
            // Examples with 5 shippers loaded: none ticked gives "全部"; one ticked gives its name;
            // all 5 ticked gives "全部"; 3 ticked gives "3 个". When only one shipper exists and it
            // is ticked, the single-name branch wins.
            if (shipperNameList.Count > 0)
            {
                if (shipperNameList.Count == 1)
                {
                    tempShipperName = String.Join(",", shipperNameList);
                }
                else if (shipperNameList.Count == viewModel.Shippers.Count)
                {
                    tempShipperName = "全部";
                }
                else
                {
                    tempShipperName = shipperNameList.Count.ToString() + " 个";
                }
            }
            else
            {
                tempShipperName = "全部";
            }
            // The label is capped at 6 characters, e.g. a shipper name of 8 characters keeps only
            // its first 6.
            tempShipperName = tempShipperName.Length > 6 ? tempShipperName.Substring(0, 6) : tempShipperName;

            RemainFormPrintVo remainFormPrintVo = new RemainFormPrintVo();
            remainFormPrintVo.StartDateTime = sTime;
            remainFormPrintVo.EndDateTime = eTime;
            remainFormPrintVo.ProductName = productName;
            remainFormPrintVo.ShipperName = tempShipperName;
            remainFormPrintVo.CompanyName = viewModel.CompanyName;
            remainFormPrintVo.RemainFormInfoList = new List<RemainFormInfoPrintVo>();
            foreach (RemainFormInfoViewModel remainFormInfoViewModel in viewModel.RemainFormInfos)
            {
                // Detail rows skip blank ids and the "0" totals row, which is carried separately
                // below.
                if (!String.IsNullOrWhiteSpace(remainFormInfoViewModel.FeatureId) && remainFormInfoViewModel.FeatureId != "0")
                {
                    RemainFormInfoPrintVo remainFormInfoPrintVo = new RemainFormInfoPrintVo();
                    remainFormInfoPrintVo.FeatureName = remainFormInfoViewModel.FeatureName;
                    remainFormInfoPrintVo.CollectVolume = remainFormInfoViewModel.CollectVolume;
                    remainFormInfoPrintVo.CollectPrice = remainFormInfoViewModel.CollectPrice;
                    remainFormInfoPrintVo.CollectTonnage = remainFormInfoViewModel.CollectTonnage;
                    remainFormInfoPrintVo.CollectAvgPrice = remainFormInfoViewModel.CollectAvgPrice;
                    remainFormInfoPrintVo.SaleVolume = remainFormInfoViewModel.SaleVolume;
                    remainFormInfoPrintVo.SalePrice = remainFormInfoViewModel.SalePrice;
                    remainFormInfoPrintVo.SaleTonnage = remainFormInfoViewModel.SaleTonnage;
                    remainFormInfoPrintVo.SaleAvgPrice = remainFormInfoViewModel.SaleAvgPrice;
                    remainFormInfoPrintVo.RemainVolume = remainFormInfoViewModel.RemainVolume;
                    remainFormInfoPrintVo.RemainTonnage = remainFormInfoViewModel.RemainTonnage;
                    remainFormInfoPrintVo.RemainAvgPrice = remainFormInfoViewModel.RemainAvgPrice;

                    remainFormPrintVo.RemainFormInfoList.Add(remainFormInfoPrintVo);
                }
            }
            // The totals row is required: without it nothing is printed, even if detail rows were
            // collected above.
            RemainFormInfoViewModel sumRemainFormInfoViewModel = viewModel.RemainFormInfos.FirstOrDefault(x => x.FeatureId == "0");
            if (sumRemainFormInfoViewModel == null)
            {
                Growl.Error("没有可打印的数据");
                return;
            }
            RemainFormInfoPrintVo sumRemainFormInfoPrintVo = new RemainFormInfoPrintVo();
            // The label is set to a fixed text rather than copied from the row's FeatureName.
            sumRemainFormInfoPrintVo.FeatureId = "0";
            sumRemainFormInfoPrintVo.FeatureName = "合计";
            sumRemainFormInfoPrintVo.CollectVolume = sumRemainFormInfoViewModel.CollectVolume;
            sumRemainFormInfoPrintVo.CollectPrice = sumRemainFormInfoViewModel.CollectPrice;
            sumRemainFormInfoPrintVo.CollectTonnage = sumRemainFormInfoViewModel.CollectTonnage;
            sumRemainFormInfoPrintVo.CollectAvgPrice = sumRemainFormInfoViewModel.CollectAvgPrice;
            sumRemainFormInfoPrintVo.SaleVolume = sumRemainFormInfoViewModel.SaleVolume;
            sumRemainFormInfoPrintVo.SalePrice = sumRemainFormInfoViewModel.SalePrice;
            sumRemainFormInfoPrintVo.SaleTonnage = sumRemainFormInfoViewModel.SaleTonnage;
            sumRemainFormInfoPrintVo.SaleAvgPrice = sumRemainFormInfoViewModel.SaleAvgPrice;
            sumRemainFormInfoPrintVo.RemainVolume = sumRemainFormInfoViewModel.RemainVolume;
            sumRemainFormInfoPrintVo.RemainTonnage = sumRemainFormInfoViewModel.RemainTonnage;
            sumRemainFormInfoPrintVo.RemainAvgPrice = sumRemainFormInfoViewModel.RemainAvgPrice;
            remainFormPrintVo.SumRemainFormInfoPrintVo = sumRemainFormInfoPrintVo;

            // The print request runs off the UI thread; only a failure is reported back, and
            // success gives no feedback here.
            FutureUtils.QueueWorkItem(() =>
            {
                #region print orders
                BizVo printResult = GBiz.ExchangeRemainService.PrintForm(remainFormPrintVo);
                if (!printResult.Flag)
                {
                    Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(printResult));
                    return;
                }
                #endregion
            });
        }

        // 运输商下拉框Opened事件
        private void ChkCboShippers_OnDropDownOpened(object sender, EventArgs e)
        {
            // The loading flag is shown on the dropdown itself and cleared as soon as the service
            // call returns, whatever its outcome.
            CheckDropDown checkComboBox = sender as CheckDropDown;
            RemainFormViewModel viewModel = DataContext as RemainFormViewModel;
            checkComboBox.IsLoading = true;
            FutureUtils.QueueWorkItem(() =>
            {
                #region Load shippers
                BizVo<List<ShipperVo>> getShipperListResult = GBiz.ShipperService.GetSimpleList(-1);
                Dispatcher.Invoke(() => checkComboBox.IsLoading = false);
                if (!getShipperListResult.Flag)
                {
                    return;
                }

                List<ShipperVo> shipperVoList = getShipperListResult.Data;
                // A snapshot of the current list, compared by Id only, so a shipper renamed under
                // the same id does not count as a change.
                List<ShipperViewModel> oldList = viewModel.Shippers.ToList();
                bool dataChanged = false;
                if (shipperVoList != null && shipperVoList.Count > 0)
                {
                    // Example: old ids {1,2}, new {1,2,3} finds 3 here; old {1,2,3}, new {1,2} is
                    // caught by the second loop on 3; new {2,1} is no change.
                    foreach (ShipperVo shipperVo in shipperVoList)
                    {
                        if (!oldList.Any(x => x.Id == shipperVo.Id))
                        {
                            dataChanged = true;
                            break;
                        }
                    }
                    foreach (ShipperViewModel delSV in oldList)
                    {
                        if (shipperVoList.All(x => x.Id != delSV.Id))
                        {
                            dataChanged = true;
                            break;
                        }
                    }
                }
                else if (oldList != null && oldList.Count > 0)
                {
                    // The service returned nothing while the list had entries, so it is treated as
                    // a change and the list is emptied; both empty means no change.
                    dataChanged = true;
                }
                if (dataChanged)
                {
                    // BeginInvoke queues the rebuild without waiting; when ids are unchanged the
                    // existing ShipperViewModel objects are kept, so the ticked items read by
                    // GetSearchShipperIdList still refer to objects in the list.
                    Dispatcher.BeginInvoke(new System.Action(() =>
                    {
                        viewModel.Shippers.Clear();
                        if (shipperVoList != null && shipperVoList.Count > 0)
                        {
                            foreach (ShipperVo shipperVo in shipperVoList)
                            {
                                ShipperViewModel svm = new ShipperViewModel();
                                svm.Id = shipperVo.Id;
                                svm.Name = shipperVo.Name;
                                viewModel.Shippers.Add(svm);
                            }
                        }
                    }));
                }
                #endregion
            });
        }

        // 鼠标划入“达到”按钮
        private void BtnHint_OnMouseEnter(object sender, MouseEventArgs e)
        {
            // Any other sender, or a null IsChecked state, is left alone.
            ToggleButton toggleButton = sender as ToggleButton;
            if (toggleButton != null)
            {
                if (toggleButton.IsChecked != null)
                {
                    if (!toggleButton.IsChecked.Value)
                    {
                        // Hovering checks the toggle, which shows the hint bound to it; the
                        // mouse-leave handler clears it again.
                        toggleButton.IsChecked = true;
                    }
                }
            }
        }

        // 鼠标划出"达到"按钮
        private void BtnHint_OnMouseLeave(object sender, MouseEventArgs e)
        {
            ToggleButton toggleButton = sender as ToggleButton;
            if (toggleButton != null)
            {
                if (toggleButton.IsChecked != null)
                {
                    if (toggleButton.IsChecked.Value)
                    {
                        // Mirrors the mouse-enter handler: leaving unchecks the toggle, and an
                        // already unchecked or null state is not touched.
                        toggleButton.IsChecked = false;
                    }
                }
            }
        }

        // 商品下拉框Opened事件
        private void ChkCboProducts_OnDropDownOpened(object sender, EventArgs e)
        {
            DropDownBox ddb = sender as DropDownBox;
            RemainFormViewModel viewModel = DataContext as RemainFormViewModel;
            // Same reload pattern as the shipper dropdown: the set of ids is compared and the list
            // is rebuilt only when it differs.
            ddb.IsLoading = true;
            FutureUtils.QueueWorkItem(() =>
            {
                #region Load products
                BizVo<List<ProductVo>> getProductListResult = GBiz.ProductService.GetSimpleList(null, -1);
                Dispatcher.Invoke(() => ddb.IsLoading = false);
                if (!getProductListResult.Flag)
                {
                    return;
                }

                List<ProductVo> productVoList = getProductListResult.Data;
                // Compared by Id only; a product whose features changed but whose id stayed is not
                // reloaded here.
                List<ProductViewModel> oldList = viewModel.Products.ToList();
                bool dataChanged = false;
                if (productVoList != null && productVoList.Count > 0)
                {
                    foreach (ProductVo productVo in productVoList)
                    {
                        if (!oldList.Any(x => x.Id == productVo.Id))
                        {
                            dataChanged = true;
                            break;
                        }
                    }
                    foreach (ProductViewModel productViewModel in oldList)
                    {
                        if (productVoList.All(x => x.Id != productViewModel.Id))
                        {
                            dataChanged = true;
                            break;
                        }
                    }
                }
                else if (oldList != null && oldList.Count > 0)
                {
                    dataChanged = true;
                }
                if (dataChanged)
                {
                    Dispatcher.BeginInvoke(new System.Action(() =>
                    {
                        viewModel.Products.Clear();
                        if (productVoList != null && productVoList.Count > 0)
                        {
                            foreach (ProductVo productVo in productVoList)
                            {
                                ProductViewModel pvm = new ProductViewModel();
                                pvm.Id = productVo.Id;
                                pvm.Name = productVo.Name;
                                // Unlike the first-load product list, this rebuild also copies
                                // each product's features, with a display name of the form
                                // "Feature(Product)".
                                foreach (ProductFeatureVo productFeatureVo in productVo.ProductFeatures)
                                {
                                    ProductFeatureViewModel pfvm = new ProductFeatureViewModel();
                                    pfvm.FeatureId = productFeatureVo.Id;
                                    pfvm.FeatureName = productFeatureVo.Name;
                                    pfvm.Sequence = productFeatureVo.Sequence;
                                    pfvm.DisplayName = productFeatureVo.Name + "(" + pvm.Name + ")";
                                    pvm.ProductFeatures.Add(pfvm);
                                }
                                viewModel.Products.Add(pvm);
                            }
                        }
                    }));
                }
                #endregion
            });
        }

        // 商品规格下拉框Opened事件
        private void ChkCboFeatures_OnDropDownOpened(object sender, EventArgs e)
        {
            // The control is reached by its field name rather than the sender, so the flag is set
            // on this feature box.
            ChkCboProductFeatures.IsLoading = true;
            RemainFormViewModel viewModel = DataContext as RemainFormViewModel;
            // Read on the UI thread before queuing; an empty list is passed as is when no product
            // is ticked.
            List<string> productIdList = GetSearchProductIdList();
            FutureUtils.QueueWorkItem(() =>
            {
                #region Load productFeatures
                BizVo<List<ProductFeatureVo>> getProductFeatureListResult = GBiz.ProductFeatureService.GetListByProductIdList(productIdList);
                Dispatcher.Invoke(() => ChkCboProductFeatures.IsLoading = false);
                if (!getProductFeatureListResult.Flag)
                {
                    return;
                }

                List<ProductFeatureVo> productFeatureVoList = getProductFeatureListResult.Data;
                bool dataChanged = false;

                // A null or empty result counts as a change, so the feature list is cleared below.
                if (productFeatureVoList == null || productFeatureVoList.Count == 0)
                {
                    dataChanged = true;
                }
                // The comparison runs inside Invoke because it reads viewModel.ProductFeatures,
                // which belongs to the UI thread.
                Dispatcher.Invoke(() =>
                {
                    if (!dataChanged)
                    {
                        // Two checks, both by FeatureId: a returned feature that is not listed, or
                        // a listed feature that is no longer returned, each marks the list as
                        // changed.
                        foreach (ProductFeatureVo productFeatureVo in productFeatureVoList)
                        {
                            if (!viewModel.ProductFeatures.Any(x => x.FeatureId == productFeatureVo.Id))
                            {
                                if (dataChanged == true)
                                {
                                    break;
                                }
                                dataChanged = true;
                                break;
                            }
                        }

                        foreach (ProductFeatureViewModel productFeatureViewModel in viewModel.ProductFeatures)
                        {
                            if (productFeatureVoList.All(x => x.Id != productFeatureViewModel.FeatureId))
                            {
                                if (dataChanged == true)
                                {
                                    break;
                                }
                                dataChanged = true;
                                break;
                            }
                        }
                    }
                    if (dataChanged)
                    {
                        // A rebuild replaces every item, so any feature selection tied to the old
                        // objects no longer matches items in the list.
                        viewModel.ProductFeatures.Clear();
                        if (productFeatureVoList != null && productFeatureVoList.Count > 0)
                        {
                            foreach (ProductFeatureVo productFeatureVo in productFeatureVoList)
                            {
                                ProductFeatureViewModel pfvm = new ProductFeatureViewModel();
                                pfvm.FeatureId = productFeatureVo.Id;
                                pfvm.FeatureName = productFeatureVo.Name;
                                // The display name uses the product name carried on the feature
                                // itself, e.g. "Feature(Product)"; the fixed single price and rank
                                // difference price are copied for the bound view.
                                pfvm.DisplayName = productFeatureVo.Name + "(" + productFeatureVo.ProductName + ")";
                                pfvm.FixSinglePrice = productFeatureVo.FixSinglePrice;
                                pfvm.RankDifferPrice = productFeatureVo.RankDifferPrice;
                                viewModel.ProductFeatures.Add(pfvm);
                            }
                        }
                    }
                });

                #endregion
            });
        }
    }
}
