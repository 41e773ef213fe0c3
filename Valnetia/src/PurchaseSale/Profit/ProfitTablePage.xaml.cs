/*
 * Code-behind for a profit table view that fills the product, shipper and feature pickers from
 * remote services, loads per-feature profit rows for one selected product, and sends those rows to
 * print or on to a statistics report. Each remote call runs in a work item queued through
 * FutureUtils, and controls and the ProfitTableViewModel are updated from those work items only
 * through the Dispatcher. The view model taken from DataContext is the shared state, and the
 * Get...IdList helpers turn the combo-box selections into the filters that RefreshData,
 * BuildReport and the print handler send. On load, the product list is synced first, a saved
 * product id is reselected, and only then is RefreshData run, because it refuses to query with no
 * product selected.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using Valnetia.SDK.Future;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;
using Valnetia.ViewModels;
using Valnetia.ViewModels.PurchaseSale.Profit;

namespace Valnetia.Pages.PurchaseSale.Profit
{
    /// <summary>
    /// ProfitTablePage.xaml 的交互逻辑
    /// </summary>
    public partial class ProfitTablePage : Border
    {
        private ProfitStatisticsDialog _profitStatisticsDialog = null;
        /// <summary>
        /// Created on the first click of the description button and reused for every later click.
        /// </summary>
        private ProfitDescDialog _profitDescDialog = null;
        /// <summary>
        /// Owning page, set once in the constructor and used only by BuildReport to navigate to the
        /// statistics page.
        /// </summary>
        private readonly ProfitMainPage _profitMainPage = null;

        public ProfitTablePage(ProfitMainPage profitMainPage)
        {
            InitializeComponent();
            _profitMainPage = profitMainPage;
        }

        /// <summary>
        /// 往来客户下拉面板打开事件
        /// </summary>
        private void ChkCboShippers_OnDropDownOpened(object sender, EventArgs e)
        {
            // DataContext is read here on the UI thread and captured for the work item; the
            // handler assumes it is a ProfitTableViewModel, otherwise the later dereference
            // throws.
            var viewModel = DataContext as ProfitTableViewModel;
            ChkCboShippers.IsLoading = true;
            FutureUtils.QueueWorkItem(() =>
            {
                BizVo<List<ShipperVo>> bizVo = GBiz.ShipperService.GetSimpleList(-1);
                // BeginInvoke queues the merge without blocking the worker; IsLoading is cleared
                // first so the spinner stops even when the call failed.
                this.Dispatcher.BeginInvoke(new System.Action(() =>
                {
                    ChkCboShippers.IsLoading = false;
                    // A failed call leaves the current shipper list untouched.
                    if (!bizVo.Flag) return;
                    var shipperList = bizVo.Data;
                    // Merge by Id so existing ShipperViewModel instances are kept rather than
                    // recreated: new ids are appended and known ids get their Name updated in
                    // place. A null or empty result skips the merge and the removal below.
                    // Example: view holds {1:A, 2:B} and the server returns {2:B2, 3:C}; 2 is
                    // renamed to B2, 3 is added, then the next loop removes 1.
                    if (shipperList != null && shipperList.Count > 0)
                    {
                        foreach (var shipperVo in shipperList)
                        {
                            ShipperViewModel shipperVm = viewModel.Shippers.FirstOrDefault(x => x.Id == shipperVo.Id);
                            if (shipperVm == null)
                            {
                                ShipperViewModel item = new ShipperViewModel();
                                item.Id = shipperVo.Id;
                                item.Name = shipperVo.Name;
                                viewModel.Shippers.Add(item);
                            }
                            else
                            {
                                if (shipperVm.Name != shipperVo.Name)
                                {
                                    shipperVm.Name = shipperVo.Name;
                                }
                            }
                        }
                        // ToList snapshots the collection so items can be removed while iterating;
                        // 'any' is true when no fetched shipper carries this id.
                        foreach (var delSV in viewModel.Shippers.ToList())
                        {
                            bool any = shipperList.All(x => x.Id != delSV.Id);
                            if (any)
                            {
                                viewModel.Shippers.Remove(delSV);
                            }
                        }
                    }
                }));
            }, WorkItemPriority.Normal);
        }

        private void ChkCboProducts_OnDropDownOpened(object sender, EventArgs e)
        {
            // Captured on the UI thread for use inside the work item, as in the shipper handler.
            var viewModel = DataContext as ProfitTableViewModel;
            ChkCboProducts.IsLoading = true;
            FutureUtils.QueueWorkItem(() =>
            {
                BizVo<List<ProductVo>> bizVo = GBiz.ProductService.GetSimpleList();
                // Invoke blocks the worker until the spinner is cleared; a failed call then
                // returns with the product list unchanged.
                this.Dispatcher.Invoke(() =>
                {
                    return ChkCboProducts.IsLoading = false;
                });
                if (!bizVo.Flag) return;
                var productVoList = bizVo.Data;
                this.Dispatcher.Invoke(() =>
                {
                    // Products are compared only by their set of ids: any id present on one side
                    // but not the other marks the list for a full rebuild. Example: view {1,2} and
                    // server {1,2} gives no change, even if names differ; server {1,3} clears the
                    // list and rebuilds it as 1, 3.
                    List<ProductViewModel> originProducts = viewModel.Products.ToList();
                    bool needRefresh = false;
                    if (productVoList != null && productVoList.Count > 0)
                    {
                        foreach (var productVo in productVoList)
                        {
                            if (!originProducts.Any(x => x.Id == productVo.Id))
                            {
                                needRefresh = true;
                                break;
                            }
                        }
                        foreach (var originProduct in originProducts)
                        {
                            if (productVoList.All(x => x.Id != originProduct.Id))
                            {
                                needRefresh = true;
                                break;
                            }
                        }
                    }
                    else if (originProducts != null && originProducts.Count > 0)
                    {
                        // The server returned no products while the view still has some, so the
                        // list is emptied below.
                        needRefresh = true;
                    }
                    if (needRefresh)
                    {
                        // A rebuild recreates every ProductViewModel, so the previous instances,
                        // including one held as ChkCboProducts.SelectedItem, are no longer in the
                        // list.
                        viewModel.Products.Clear();
                        if (productVoList != null && productVoList.Count > 0)
                        {
                            foreach (var productVo in productVoList)
                            {
                                ProductViewModel productVm = new ProductViewModel();
                                productVm.Id = productVo.Id;
                                productVm.Name = productVo.Name;
                                viewModel.Products.Add(productVm);
                            }
                        }
                    }
                });
            }, WorkItemPriority.Normal);
        }


        /// <summary>
        /// Shows the same description dialog instance on each click, creating it on the first.
        /// </summary>
        private void BtnDescription_OnClick(object sender, RoutedEventArgs e)
        {
            if (_profitDescDialog == null)
            {
                _profitDescDialog = new ProfitDescDialog();
            }
            DialogHost.Show(_profitDescDialog);
        }

        /// <summary>
        /// Load-time setup with two independent work items: one for the company name, and one that
        /// syncs products, restores the last used product and runs the first query. Which of them
        /// finishes first is not fixed.
        /// </summary>
        private void ProfitMainPage_OnLoaded(object sender, RoutedEventArgs e)
        {
            var viewModel = DataContext as ProfitTableViewModel;
            FutureUtils.QueueWorkItem(() =>
            {
                // The session value is read off the UI thread; only the assignment to the view
                // model is marshalled.
                var companyName = LocalSession.CompanyName;
                this.Dispatcher.Invoke(() =>
                {
                    viewModel.CompanyName = companyName;
                });
            }, WorkItemPriority.Normal);
            FutureUtils.QueueWorkItem(() =>
            {
                BizVo<List<ProductVo>> bizVo = GBiz.ProductService.GetSimpleList();
                // Both reads happen on the worker before marshalling. The config value holds the
                // comma-joined product ids that RefreshData saves after a successful query.
                var cacheProductName = GBiz.DataConfigService.GetDataConfigValue("UsedProfitProduct");
                this.Dispatcher.Invoke(() =>
                {
                    // On failure the method returns before selecting anything or calling
                    // RefreshData, so no initial query runs.
                    if (!bizVo.Flag) return;
                    var productVoList = bizVo.Data;
                    // Appends unknown products, then removes those the server no longer lists,
                    // keeping the existing instances. A null or empty list skips both steps.
                    if (productVoList != null && productVoList.Count > 0)
                    {
                        foreach (var productVo in productVoList)
                        {
                            if (viewModel.Products.Any(x => x.Id == productVo.Id)) continue;
                            ProductViewModel productVm = new ProductViewModel();
                            productVm.Id = productVo.Id;
                            productVm.Name = productVo.Name;
                            viewModel.Products.Add(productVm);
                        }
                        foreach (var delProduct in viewModel.Products.ToList())
                        {
                            bool any = productVoList.All(x => x.Id != delProduct.Id);
                            if (any)
                            {
                                viewModel.Products.Remove(delProduct);
                            }
                        }
                    }
                    // With no saved value, the first product is selected if any exists; otherwise
                    // nothing is selected and RefreshData below only shows its no-product error.
                    if (string.IsNullOrWhiteSpace(cacheProductName))
                    {
                        ChkCboProducts.SelectedItem = null;
                        if (viewModel.Products.Count > 0)
                        {
                            ChkCboProducts.SelectedItem = viewModel.Products[0];
                        }
                    }
                    else
                    {
                        // Only the first saved id is used. Example: a saved value of "7,9" looks
                        // up product 7; if 7 is not in the list, the selection stays null.
                        var productIds = cacheProductName.Split(',');
                        ChkCboProducts.SelectedItem = null;
                        if (productIds != null )
                        {
                            if (productIds.Length > 0)
                            {
                                var cacheProductId = productIds[0];
                                ProductViewModel item = viewModel.Products.FirstOrDefault(x => x.Id == cacheProductId);
                                if (item != null)
                                {
                                    ChkCboProducts.SelectedItem = item;
                                }
                            }
                        }
                    }
                    // Runs on the UI thread, which RefreshData needs because it reads the combo
                    // selections and DataContext directly.
                    RefreshData();
                });
            }, WorkItemPriority.Normal);
        }

        /// <summary>
        /// Features are reloaded each time the drop-down opens, for the product selected at that
        /// moment.
        /// </summary>
        private void ChkCboFeatures_OnDropDownOpened(object sender, RoutedEventArgs e)
        {
            RefreshProductFeature();
        }


        /// <summary>
        /// 刷新商品的特征规格
        /// </summary>
        public void RefreshProductFeature()
        {
            // Uses the first, and only, selected product id. With no product selected nothing is
            // fetched and the feature list is left as it is.
            var profitTableViewModel = DataContext as ProfitTableViewModel;
            List<string> productIdList = this.GetSearchProductIdList();
            if (productIdList != null && productIdList.Count > 0)
            {
                var productId = productIdList[0];
                ChkCboFeatures.IsLoading = true;
                FutureUtils.QueueWorkItem(() =>
                {
                    var bizVo = GBiz.ProductFeatureService.GetListByProductId(productId);
                    // The spinner is cleared before the Flag check so it also stops on failure; a
                    // failed call keeps the existing features.
                    this.Dispatcher.Invoke(() => ChkCboFeatures.IsLoading = false);
                    if (bizVo.Flag == false) return;
                    var productFeatureVoList = bizVo.Data;
                    this.Dispatcher.Invoke(() =>
                    {
                        // Merge by FeatureId: new features are added with their name and both
                        // price fields, and entries already present keep their current fields.
                        if (productFeatureVoList != null && productFeatureVoList.Count > 0)
                        {
                            foreach (var productFeatureVo in productFeatureVoList)
                            {
                                var recordExit = profitTableViewModel.ProductFeatures.Any(x => x.FeatureId == productFeatureVo.Id);
                                if (!recordExit)
                                {
                                    var item = new ProductFeatureViewModel();
                                    item.FeatureId = productFeatureVo.Id;
                                    item.FeatureName = productFeatureVo.Name;
                                    item.FixSinglePrice = productFeatureVo.FixSinglePrice;
                                    item.RankDifferPrice = productFeatureVo.RankDifferPrice;
                                    profitTableViewModel.ProductFeatures.Add(item);
                                }
                            }
                            //找出vo中不存在的元素，通过所有条件进行删除
                            var originProductFeatures = new List<ProductFeatureViewModel>();
                            // Stale entries are collected first and removed afterwards, because
                            // removing from ProductFeatures while this foreach enumerates it would
                            // throw.
                            foreach (ProductFeatureViewModel productFeatureViewModel in profitTableViewModel.ProductFeatures)
                            {
                                var delAny = productFeatureVoList.All(x => x.Id != productFeatureViewModel.FeatureId);
                                if (delAny)
                                {
                                    originProductFeatures.Add(productFeatureViewModel);
                                }
                            }
                            if (originProductFeatures.Count > 0)
                            {
                                foreach (var originProductFeature in originProductFeatures)
                                {
                                    profitTableViewModel.ProductFeatures.Remove(originProductFeature);
                                }
                            }
                        }
                        else
                        {
                            // A null or empty result clears every feature, unlike the product and
                            // shipper merges, which leave their lists as they are in that case.
                            profitTableViewModel.ProductFeatures.Clear();
                        }
                    });
                }, WorkItemPriority.Normal);
            }
        }

        /// <summary>
        /// 刷新数据
        /// </summary>
        public void RefreshData()
        {
            // Dates become yyyy-MM-dd strings, or null when unset. These and the three id lists
            // are captured on the UI thread before the query is queued.
            var viewModel = DataContext as ProfitTableViewModel;
            string sTime = viewModel.StartDateTime?.ToString("yyyy-MM-dd");
            string eTime = viewModel.EndDateTime?.ToString("yyyy-MM-dd");
            List<string> productIdList = this.GetSearchProductIdList();
            List<string> shipperIdList = this.GetSearchShipperIdList();
            List<string> featureIdList = this.GetSearchFeatureIdList();
            // GetSearchProductIdList never returns null, so this guard fires exactly when no
            // product is selected, and no request is made.
            if (productIdList == null || productIdList.Count == 0)
            {
                Growl.Error("至少要选择一种商品");
                return;
            }
            // The indicator is hidden right after the call returns, before success is checked, so
            // it closes on both paths.
            BusyIndicator.Show();
            FutureUtils.QueueWorkItem(() =>
            {
                // Only productIdList[0] is sent, since the helper yields at most one id. Empty
                // shipper or feature lists are passed through as they are.
                var bizVo = GBiz.ProfitService.ListProduct(sTime, eTime, shipperIdList, productIdList[0], featureIdList);
                this.Dispatcher.Invoke(() =>
                {
                    BusyIndicator.Hide();
                });
                if (bizVo.Flag == false)
                {
                    this.Dispatcher.Invoke(() =>
                    {
                        UIHelper.HandleRemoteResult(bizVo);
                    });
                    return;
                }
                var profitProductVoList = bizVo.Data;
                this.Dispatcher.Invoke(() =>
                {
                    // The table is replaced, not merged: it is cleared and then refilled from the
                    // result, and an empty result leaves it empty. Null numeric fields become 0 in
                    // each row.
                    viewModel.ProfitInfoList.Clear();
                    if (profitProductVoList != null && profitProductVoList.Count > 0)
                    {
                        foreach (var profitProductVo in profitProductVoList)
                        {
                            var item = new ProfitInfoViewModel();
                            item.ProductId = profitProductVo.ProductId;
                            item.ProductName = profitProductVo.ProductName;
                            item.FeatureId = profitProductVo.FeatureId;
                            item.FeatureName = profitProductVo.FeatureName;
                            item.ExchangeCollectVolume = profitProductVo.ExchangeCollectVolume ?? 0;
                            item.ExchangeCollectPrice = profitProductVo.ExchangeCollectPrice ?? 0;
                            item.ExchangeCollectAvgPrice = profitProductVo.ExchangeCollectAvgPrice ?? 0;
                            item.ExchangeSaleVolume = profitProductVo.ExchangeSaleVolume ?? 0;
                            item.ExchangeSalePrice = profitProductVo.ExchangeSalePrice ?? 0;
                            item.ExchangeSaleAvgPrice = profitProductVo.ExchangeSaleAvgPrice ?? 0;
                            item.RemainPrice = profitProductVo.RemainPrice ?? 0;
                            item.RemainVolume = profitProductVo.RemainVolume ?? 0;
                            item.RemainActualCost = profitProductVo.RemainActualCost ?? 0;
                            item.RemainAvgPrice = profitProductVo.RemainAvgPrice ?? 0;
                            item.RemainProfitLossCost = profitProductVo.RemainProfitLossCost ?? 0;
                            item.ProfitRate = profitProductVo.ProfitRate ?? 0;
                            item.ProfitLossPrice = profitProductVo.ProfitLossPrice ?? 0;
                            item.ProfitLossRate = profitProductVo.ProfitLossRate ?? 0;
                            item.TotalAssetPrice = profitProductVo.TotalAssetPrice ?? 0;
                            viewModel.ProfitInfoList.Add(item);
                        }
                    }
                    // Called after all rows are added, and also when the table ended up empty, so
                    // the totals follow the current rows.
                    viewModel.RefreshSumData();
                });
                // Runs on the worker after the synchronous Invoke above has finished, and only on
                // success. With one selected product the saved value is a single id, e.g. "7",
                // which the load handler reads back.
                var usedProfitProduct = string.Join(",", productIdList);
                GBiz.DataConfigService.SetDataConfig("UsedProfitProduct", usedProfitProduct);
            }, WorkItemPriority.Normal);
        }

        /// <summary>
        /// 获取查询条件下 选中的商品id列表
        /// </summary>
        /// <returns></returns>
        private List<string> GetSearchProductIdList()
        {
            // Returns an empty list, never null, when nothing is selected or the selection is not
            // a ProductViewModel; otherwise it returns exactly one id.
            List<string> productIdList = new List<string>();
            if (ChkCboProducts.SelectedItem != null)
            {
                var productVm = ChkCboProducts.SelectedItem as ProductViewModel;
                if (productVm != null)
                {
                    productIdList.Add(productVm.Id);
                }
            }
            return productIdList;
        }

        private List<string> GetSearchShipperIdList()
        {
            // Ids of the checked shippers; empty when none are checked.
            List<string> shipperIdList = ChkCboShippers.SelectedItems.OfType<ShipperViewModel>().Select(s => s.Id).ToList();
            return shipperIdList;
        }

        private List<string> GetSearchFeatureIdList()
        {
            // Ids of the checked features; empty when none are checked.
            List<string> features = ChkCboFeatures.SelectedItems.OfType<ProductFeatureViewModel>().Select(s => s.FeatureId).ToList();
            return features;
        }

        private void BtnPrint_OnClick(object sender, RoutedEventArgs e)
        {
            var viewModel = DataContext as ProfitTableViewModel;
            ProductViewModel productViewModel = ChkCboProducts.SelectedItem as ProductViewModel;
            if (productViewModel == null)
            {
                Growl.Error("商品至少要选择一个");
                return;
            }
            string productName = productViewModel.Name;
            // Rows and dates are snapshotted on the UI thread. The shipper and product header text
            // comes from the combo selections at click time, which may differ from the filters
            // used when the rows were loaded.
            var profitInfoViewModels = viewModel.ProfitInfoList.ToList();
            string startTime = viewModel.StartDateTime?.ToString("yyyy-MM-dd");
            string endTime = viewModel.EndDateTime?.ToString("yyyy-MM-dd");
            string shipperName = "";
            List<ShipperViewModel> shipperList = ChkCboShippers.SelectedItems.OfType<ShipperViewModel>().ToList();
            // Shipper header text: one checked shipper gives its name, several give the count
            // followed by a suffix (3 checked gives "3 个"), and none gives the all label.
            if (shipperList != null && shipperList.Count > 0)
            {
                if (shipperList.Count == 1)
                {
                    shipperName = shipperList[0].Name;
                }
                else
                {
                    shipperName = shipperList.Count + " 个";
                }
            }
            else
            {
                shipperName = "全部";
            }
            ProfitPrintVO printVO = new ProfitPrintVO();
            printVO.StartTime = startTime;
            printVO.EndTime = endTime;
            printVO.ShipperName = shipperName;
            printVO.ProductName = productName;
            List<ProfitProductPrintVO> profitProductList = new List<ProfitProductPrintVO>();
            // Copies every displayed row into the print VO field by field, so the zero defaults
            // set in RefreshData carry over.
            foreach (ProfitInfoViewModel profitInfoViewModel in profitInfoViewModels)
            {
                ProfitProductPrintVO product = new ProfitProductPrintVO();
                product.ProductId = profitInfoViewModel.ProductId;
                product.ProductName = profitInfoViewModel.ProductName;
                product.FeatureId = profitInfoViewModel.FeatureId;
                product.FeatureName = profitInfoViewModel.FeatureName;
                product.ExchangeCollectVolume = profitInfoViewModel.ExchangeCollectVolume;
                product.ExchangeCollectPrice = profitInfoViewModel.ExchangeCollectPrice;
                product.ExchangeCollectAvgPrice = profitInfoViewModel.ExchangeCollectAvgPrice;
                product.ExchangeSaleVolume = profitInfoViewModel.ExchangeSaleVolume;
                product.ExchangeSalePrice = profitInfoViewModel.ExchangeSalePrice;
                product.ExchangeSaleAvgPrice = profitInfoViewModel.ExchangeSaleAvgPrice;
                product.RemainPrice = profitInfoViewModel.RemainPrice;
                product.RemainVolume = profitInfoViewModel.RemainVolume;
                product.RemainActualCost = profitInfoViewModel.RemainActualCost;
                product.RemainAvgPrice = profitInfoViewModel.RemainAvgPrice;
                product.RemainProfitLossCost = profitInfoViewModel.RemainProfitLossCost;
                product.ProfitRate = profitInfoViewModel.ProfitRate;
                product.ProfitLossPrice = profitInfoViewModel.ProfitLossPrice;
                product.ProfitLossRate = profitInfoViewModel.ProfitLossRate;
                product.TotalAssetPrice = profitInfoViewModel.TotalAssetPrice;
                profitProductList.Add(product);
            }
            printVO.ProfitProductList = profitProductList;
            BusyIndicator.Show();
            FutureUtils.QueueWorkItem(() =>
            {
                // PrintProduct runs on the worker. On success a toast is shown and the dialog host
                // named MainDialogHost is hidden.
                var msg = GBiz.ProfitService.PrintProduct(printVO);
                this.Dispatcher.Invoke(() =>
                {
                    BusyIndicator.Hide();
                });
                // Failure is reported through UIHelper.HandleRemoteResult on the UI thread, and no
                // dialog is hidden.
                if (!msg.Flag)
                {
                    this.Dispatcher.Invoke(() =>
                    {
                        return UIHelper.HandleRemoteResult(msg);
                    });
                    return;
                }
                this.Dispatcher.Invoke(() =>
                {
                    Growl.Success("打印成功");
                    DialogHost.Hide("MainDialogHost");
                });
            }, WorkItemPriority.Normal);
        }

        private void BtnSearch_OnClick(object sender, RoutedEventArgs e)
        {
            RefreshData();
        }

        private void BtnReset_OnClick(object sender, RoutedEventArgs e)
        {
            var viewModel = DataContext as ProfitTableViewModel;
            // Reset handles the view model's own values. Shipper and feature checks live in the
            // controls' SelectedItems, so they are cleared here separately. The product selection
            // is left alone and no query runs.
            viewModel.Reset();

            ChkCboShippers.SelectedItems.Clear();
            ChkCboFeatures.SelectedItems.Clear();
        }


        private void BtnBuildReport_OnClick(object sender, RoutedEventArgs e)
        {
            BuildReport();
        }

        /// <summary>
        /// 生成利润统计报表
        /// </summary>
        public void BuildReport()
        {
            // Same filter capture and no-product guard as RefreshData, but it calls
            // StatisticsReport. On success with non-null data it hands the date strings and the
            // report to the owning page.
            var viewModel = DataContext as ProfitTableViewModel;
            string sTime = viewModel.StartDateTime?.ToString("yyyy-MM-dd");
            string eTime = viewModel.EndDateTime?.ToString("yyyy-MM-dd");
            List<string> productIdList = this.GetSearchProductIdList();
            List<string> shipperIdList = this.GetSearchShipperIdList();
            List<string> featureIdList = this.GetSearchFeatureIdList();
            if (productIdList == null || productIdList.Count == 0)
            {
                Growl.Error("至少要选择一种商品");
                return;
            }
            BusyIndicator.Show();
            FutureUtils.QueueWorkItem(() =>
            {
                var bizVo = GBiz.ProfitService.StatisticsReport(sTime, eTime, shipperIdList, productIdList[0], featureIdList);
                this.Dispatcher.Invoke(() =>
                {
                    BusyIndicator.Hide();
                });
                if (bizVo.Flag == false)
                {
                    this.Dispatcher.Invoke(() =>
                    {
                        UIHelper.HandleRemoteResult(bizVo);
                    });
                    return;
                }
                var profitStatisticsReportVo = bizVo.Data;
                // Null report data ends the work item without navigation or message.
                if (profitStatisticsReportVo != null)
                {
                    this.Dispatcher.Invoke(() =>
                    {
                        _profitMainPage.GoProfitStatisticsPage(sTime, eTime, profitStatisticsReportVo);
                    });
                }
            }, WorkItemPriority.Normal);
        }

        /// <summary>
        /// 打开打印设帮助教程
        /// </summary>
        private void BtnPrinterSetHelp_OnClick(object sender, RoutedEventArgs e)
        {
            // Fetches the documentation URLs for the key "printerTutorial" and passes the first
            // entry's DocUrl to Process.Start.
            BusyIndicator.Show();
            FutureUtils.QueueWorkItem(() =>
            {
                var msg = GBiz.CommonService.GetDocUrlList("printerTutorial");
                this.Dispatcher.Invoke(() => BusyIndicator.Hide());

                if (!msg.Flag)
                {
                    this.Dispatcher.Invoke(() =>
                    {
                        return UIHelper.HandleRemoteResult(msg);
                    });
                    return;
                }

                var upgradeInfoVo = msg.Data;
                // A null or empty list ends here with no message; only entry 0 is used.
                if (upgradeInfoVo!=null && upgradeInfoVo.Count > 0)
                {
                    var goUrl = upgradeInfoVo[0].DocUrl;
                    this.Dispatcher.Invoke(() =>
                    {
                        try
                        {
                            // Called on the UI thread inside the dispatcher callback, so the error
                            // toasts below can be shown directly.
                            Process.Start(goUrl);
                        }
                        catch (Win32Exception win32Excep)
                        {
                            // A Win32Exception produces a message only when its ErrorCode equals
                            // this value; any other Win32Exception ends here without one. Other
                            // exception types show a prefixed message with the exception text.
                            if (win32Excep.ErrorCode == -2147467259)
                            {
                                Growl.Error(win32Excep.Message);
                            }
                        }
                        catch (Exception ex)
                        {
                            Growl.Error("打开浏览器失败，原因：" + ex.Message);
                        }
                    });
                }
            }, WorkItemPriority.Normal);
        }



    }
}
