/*
 * Shows stock held per shipper: a paged list of shippers with their remaining volume and tonnage,
 * and, for the selected shipper, a paged and filterable list of products and features, each list
 * with its own totals. Each new search queues two background work items: one loads the first page
 * and one loads the summary, then waits on the first item's result, reports the first failure
 * through UIHelper and writes the totals. View-model collections are changed through the
 * Dispatcher. Picking a shipper reloads the product filters and the product list, and scrolling a
 * list to its bottom appends the next page until an empty page turns paging off.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using Valnetia.Pages.PurchaseSale.Collect;
using Valnetia.SDK.Future;
using Valnetia.Skin.Helper;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;
using Valnetia.ViewModels;
using Valnetia.ViewModels.PurchaseSale;
using Valnetia.ViewModels.PurchaseSale.Remain;

namespace Valnetia.Pages.PurchaseSale.Remain
{
    /// <summary>
    /// 按发货人查看库存页面
    /// </summary>
    public partial class RemainShipperPage
    {
        /// <summary>
        /// 销售出口订单对话框
        /// </summary>
        private RemainProductExOrderDialog remainProductExOrderDialog;

        /// <summary>
        /// 零散收购编辑订单详情对话框
        /// </summary>
        private CollectOrderDetailEditDialog collectOrderDetailDialog;

        /// <summary>
        /// 查看零散收购订单对话框
        /// </summary>
        private CollectOrderInfoDialog collectOrderInfoDialog;

        /// <summary>
        /// 零散收购单成功后的对话框
        /// </summary>
        private CollectOrderSuccessDialog collectOrderSuccessDialog;

        /// <summary>
        /// 删除收购订单提示对话框
        /// </summary>
        private CollectOrderDeleteDialog collectOrderDeleteDialog;

        /// <summary>
        /// 发货人列表滚动条
        /// </summary>
        private ScrollViewer dataGridShipperScrollViewer = null;

        /// <summary>
        /// 产品列表滚动条
        /// </summary>
        private ScrollViewer dataGridProductScrollViewer = null;

        /// <summary>
        /// 发货人列表是否能刷新分页
        /// </summary>
        private bool canShipperRefreshPage = false;

        /// <summary>
        /// 产品列表是否能刷新分页
        /// </summary>
        private bool canProductRefreshPage = false;

        /// <summary>
        /// 是否正在检索发货人库存
        /// </summary>
        private bool scanning = false;

        /// <summary>
        /// 检索发货人库存的锁
        /// </summary>
        private object scanLock = new object();

        /// <summary>
        /// 初始化一个 <see cref="RemainShipperPage" /> 类型的新实例。
        /// </summary>
        public RemainShipperPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 事件：页面加载完成
        /// </summary>
        /// <param name="sender">事件发布者</param>
        /// <param name="e">数据对象</param>
        private void RemainShipperPage_OnLoaded(object sender, RoutedEventArgs e)
        {
            RemainShipperViewModel remainShipperViewModel = this.DataContext as RemainShipperViewModel;

            // Clears the keyword, both lists and the selection, so each load starts an unfiltered
            // search and RefreshShipperRemainData can auto-select the first shipper it returns.
            remainShipperViewModel.Keyword = null;
            remainShipperViewModel.ShipperRemainInfos.Clear();
            remainShipperViewModel.ShipperProducts.Clear();
            ListBoxShipperRemain.SelectedItem = null;
            // Clearing the flag lets the refresh below start even if a search was still marked as
            // running.
            this.scanning = false;
            this.RefreshShipperRemainData();

            // Looks up and caches both ScrollViewers once the visual tree exists; the return
            // values are not needed here.
            GetDataGridShipperScrollViewer();
            GetDataGridProductScrollViewer();
        }

        /// <summary>
        /// 按钮事件：按条件检索零散收购库存列表
        /// </summary>
        /// <param name="sender">事件发布者</param>
        /// <param name="e">数据对象</param>
        private void BtnSearchShipperRemainInfo_Click(object sender, RoutedEventArgs e)
        {
            // Restarts the shipper search at page 1 with the current keyword; the click is ignored
            // while an earlier search is still running.
            this.RefreshShipperRemainData();
        }

        /// <summary>
        /// Finds the ScrollViewer inside ListBoxShipperRemain on the first call and caches it; a
        /// null result is not cached, so the lookup is retried on the next call.
        /// </summary>
        private ScrollViewer GetDataGridShipperScrollViewer()
        {
            if (dataGridShipperScrollViewer == null)
            {
                dataGridShipperScrollViewer = VisualHelper.GetChild<ScrollViewer>(ListBoxShipperRemain);
            }
            return dataGridShipperScrollViewer;
        }

        /// <summary>
        /// Same lazy lookup and caching as GetDataGridShipperScrollViewer, here for the
        /// ScrollViewer inside DgProductRemains.
        /// </summary>
        private ScrollViewer GetDataGridProductScrollViewer()
        {
            if (dataGridProductScrollViewer == null)
            {
                dataGridProductScrollViewer = VisualHelper.GetChild<ScrollViewer>(DgProductRemains);
            }
            return dataGridProductScrollViewer;
        }

        /// <summary>
        /// 根据条件重新检索产品列表
        /// </summary>
        public void RefreshProductData()
        {
            RemainShipperViewModel remainShipperViewModel = this.DataContext as RemainShipperViewModel;
            // A new product search always restarts at page 1; storing 1 in the view model lets
            // RefreshProductPageData continue from page 2.
            int pageIndex = remainShipperViewModel.ProductPageIndex = 1;
            int pageSize = remainShipperViewModel.ProductPageSize;

            // Turns scroll paging back on, since RefreshProductPageData turns it off after an
            // empty page.
            canProductRefreshPage = true;

            // Filters are read here on the UI thread and captured by the work items. Only the
            // first selected shipper is used, and shipperId is null when no shipper is selected.
            // Empty product or feature selections are passed as empty lists.
            List<string> shipperIdList = GetSearchShipperIdList();
            string shipperId = shipperIdList.FirstOrDefault();

            List<string> productIdList = GetSearchProductIdList();
            List<string> productFeatureIdList = GetSearchProductFeatureIdList();

            // The first work item loads page 1 and returns its BizVo as the item's result, so the
            // second item can check it after its own summary call.
            IWorkItemResult mainWir = FutureUtils.QueueWorkItem((state) =>
            {
                var mainBizVo = GBiz.ExchangeRemainService.GetProductListByShipperId(shipperId, productIdList, productFeatureIdList, pageIndex, pageSize);

                // The list is cleared before Flag is checked, so a failed request leaves the
                // product grid empty instead of showing the previous shipper's rows.
                this.Dispatcher.Invoke(() =>
                {
                    remainShipperViewModel.ShipperProducts.Clear();
                });

                if (mainBizVo.Flag)
                {
                    List<ShipperProductVo> shipperProductVoList = mainBizVo.Data;

                    this.Dispatcher.Invoke(() =>
                    {
                        // Maps each ShipperProductVo to one row view model, keeping the order the
                        // service returned.
                        foreach (var shipperProduct in shipperProductVoList)
                        {
                            ShipperProductViewModel shipperProductViewModel = new ShipperProductViewModel
                            {
                                ProductId = shipperProduct.ProductId,
                                ProductName = shipperProduct.ProductName,
                                FeatureId = shipperProduct.ProductFeatureId,
                                FeatureName = shipperProduct.ProductFeatureName,
                                CollectVolume = shipperProduct.CollectVolume,
                                SaleVolume = shipperProduct.SaleVolume,
                                RemainVolume = shipperProduct.RemainVolume,
                                RemainTonnage = shipperProduct.RemainTonnage
                            };
                            remainShipperViewModel.ShipperProducts.Add(shipperProductViewModel);
                        }


                        // Moves the grid back to the top, so a new search does not open at the
                        // previous scroll position.
                        this.GetDataGridProductScrollViewer().ScrollToTop();
                    });
                }
                return mainBizVo;
            });

            // Runs at high priority and sends the summary request at once, so it overlaps with the
            // page request. Only afterwards does it wait on mainWir for the page result.
            FutureUtils.QueueWorkItem(() =>
            {
                var summaryBizVo = GBiz.ExchangeRemainService.GetProductListSummaryByShipperId(shipperId, productIdList, productFeatureIdList);

                // A failed page request is reported and the summary is dropped. A failed summary
                // is reported only when the page succeeded, so one search shows at most one error.
                var mainBizVo = mainWir.GetResult() as BizVo<List<ShipperProductVo>>;

                if (!mainBizVo.Flag)
                {
                    this.Dispatcher.Invoke(new Func<bool>(() =>
                    {
                        return UIHelper.HandleRemoteResult(mainBizVo);
                    }));
                    return;
                }

                if (!summaryBizVo.Flag)
                {
                    this.Dispatcher.Invoke(new Func<bool>(() =>
                    {
                        return UIHelper.HandleRemoteResult(summaryBizVo);
                    }));
                    return;
                }

                RemainDetailSummaryVo remainDetailSummaryVo = summaryBizVo.Data;

                // A successful summary without data is replaced by an empty RemainDetailSummaryVo,
                // so the totals fall back to that object's defaults instead of keeping the
                // previous shipper's values.
                if (remainDetailSummaryVo == null)
                {
                    remainDetailSummaryVo = new RemainDetailSummaryVo();
                }

                // Copies all ten summary totals to the view model in a single Dispatcher call.
                this.Dispatcher.Invoke(() =>
                {
                    remainShipperViewModel.TotalCollectPrice = remainDetailSummaryVo.TotalCollectPrice;
                    remainShipperViewModel.TotalCollectVolume = remainDetailSummaryVo.TotalCollectVolume;
                    remainShipperViewModel.TotalOrderNumber = remainDetailSummaryVo.TotalOrderNumber;
                    remainShipperViewModel.TotalProductNumber = remainDetailSummaryVo.TotalProductNumber;
                    remainShipperViewModel.TotalShipperNumber = remainDetailSummaryVo.TotalShipperNumber;
                    remainShipperViewModel.TotalSaleVolume = remainDetailSummaryVo.TotalSaleVolume;
                    remainShipperViewModel.TotalSalePrice = remainDetailSummaryVo.TotalSalePrice;
                    remainShipperViewModel.TotalProductFeatureNumber = remainDetailSummaryVo.TotalProductFeatureNumber;
                    remainShipperViewModel.TotalRemainVolume = remainDetailSummaryVo.TotalRemainVolume;
                    remainShipperViewModel.TotalRemainTonnage = remainDetailSummaryVo.TotalRemainTonnage;
                });
            }, WorkItemPriority.High);
        }

        /// <summary>
        /// 按发货人刷新库存列表
        /// </summary>
        public void RefreshShipperRemainData()
        {
            // The first check runs without the lock, so a call made during a running search
            // returns at once. The check is repeated inside the lock so two callers cannot both
            // start a search.
            if (!this.scanning)
            {
                lock (this.scanLock)
                {
                    if (!this.scanning)
                    {
                        // Set before any work is queued and cleared only by the second work item
                        // below. Clicks and reloads are therefore ignored until both requests have
                        // returned.
                        this.scanning = true;

                        RemainShipperViewModel remainShipperViewModel = this.DataContext as RemainShipperViewModel;
                        string keyword = remainShipperViewModel.Keyword;
                        // Shipper searches restart at page 1; RefreshShipperPageData continues
                        // from the stored index.
                        int pageIndex = remainShipperViewModel.ShipperPageIndex = 1;
                        int pageSize = remainShipperViewModel.ShipperPageSize;

                        // Turns scroll paging for the shipper list back on after a previous search
                        // ran out of pages.
                        canShipperRefreshPage = true;

                        IWorkItemResult mainWir = FutureUtils.QueueWorkItem((state) =>
                        {
                            var mainBizVo = GBiz.ExchangeRemainService.GetRemainInfoByShipperPage(keyword, pageIndex, pageSize);

                            // Cleared before Flag is checked, so a failed search leaves the
                            // shipper list empty.
                            this.Dispatcher.Invoke(() =>
                            {
                                remainShipperViewModel.ShipperRemainInfos.Clear();
                            });

                            if (mainBizVo.Flag)
                            {
                                List<RemainShipperInfoVo> shipperRemainInfoVoList = mainBizVo.Data;

                                this.Dispatcher.Invoke(() =>
                                {
                                    foreach (var shipperRemainInfo in shipperRemainInfoVoList)
                                    {
                                        // Builds one list item per RemainShipperInfoVo; the
                                        // service's RemainTunnage feeds the item's RemainTonnage.
                                        ShipperRemainInfoViewModel shipperRemainInfoViewModel = new ShipperRemainInfoViewModel
                                        {
                                            ShipperId = shipperRemainInfo.ShipperId,
                                            ShipperName = shipperRemainInfo.ShipperName,
                                            ImageUrl = shipperRemainInfo.ShipperImgUrl,
                                            ShipperPhone = shipperRemainInfo.ShipperPhone,
                                            ProductNumber = shipperRemainInfo.ProductNumber,
                                            FeatureNumber = shipperRemainInfo.FeatureNumber,
                                            RemainVolume = shipperRemainInfo.RemainVolume,
                                            RemainTonnage = shipperRemainInfo.RemainTunnage
                                        };
                                        remainShipperViewModel.ShipperRemainInfos.Add(shipperRemainInfoViewModel);
                                    }

                                    // Returns the shipper list to the top for the new result.
                                    this.GetDataGridShipperScrollViewer().ScrollToTop();
                                });
                            }

                            return mainBizVo;
                        });

                        // Shown on the UI thread right after the page request is queued, and
                        // hidden by the second work item once both requests have returned.
                        BusyIndicator.Show();

                        FutureUtils.QueueWorkItem(() =>
                        {
                            var summaryBizVo = GBiz.ExchangeRemainService.GetRemainInfoSummaryByShipper(keyword);

                            // Waits for the page BizVo; the summary call above has already run
                            // alongside it.
                            var mainBizVo = mainWir.GetResult() as BizVo<List<RemainShipperInfoVo>>;

                            // The indicator is hidden and scanning is cleared before any result is
                            // checked, so a failed search still allows the next one.
                            this.Dispatcher.Invoke(() => { BusyIndicator.Hide(); });
                            this.scanning = false;

                            // The page failure is reported first and ends the step; the summary
                            // failure is reported only when the page succeeded.
                            if (!mainBizVo.Flag)
                            {
                                this.Dispatcher.Invoke(new Func<bool>(() =>
                                {
                                    return UIHelper.HandleRemoteResult(mainBizVo);
                                }));
                                return;
                            }

                            if (!summaryBizVo.Flag)
                            {
                                this.Dispatcher.Invoke(new Func<bool>(() =>
                                {
                                    return UIHelper.HandleRemoteResult(summaryBizVo);
                                }));
                                return;
                            }

                            RemainShipperInfoSummaryVo summaryVo = summaryBizVo.Data;
                            // A successful summary without data is treated as all-default totals.
                            if (summaryVo == null)
                            {
                                summaryVo = new RemainShipperInfoSummaryVo();
                            }

                            this.Dispatcher.Invoke(() =>
                            {
                                remainShipperViewModel.TotalShipperProductNumber = summaryVo.TotalProductNumber;
                                remainShipperViewModel.TotalShipperRemainTunnage = summaryVo.TotalRemainTunnage;
                                remainShipperViewModel.TotalShipperShipperNumber = summaryVo.TotalShipperNumber;
                                remainShipperViewModel.TotalShipperRemainVolume = summaryVo.TotalRemainVolume;

                                // Selects the first shipper only when the list has rows and
                                // nothing is selected. Setting SelectedItem raises
                                // ListBoxShipperRemain_OnSelectionChanged, which loads that
                                // shipper's product filters and products.
                                if (remainShipperViewModel.ShipperRemainInfos.Count > 0 && ListBoxShipperRemain.SelectedItem == null)
                                {
                                    ListBoxShipperRemain.SelectedItem =
                                        remainShipperViewModel.ShipperRemainInfos.FirstOrDefault();
                                }
                            });
                        }, WorkItemPriority.High);
                    }
                }
            }
        }

        /// <summary>
        /// 刷新查询搜索产品
        /// </summary>
        public void RefreshSearchProducts()
        {
            RemainShipperViewModel remainShipperViewModel = this.DataContext as RemainShipperViewModel;
            List<string> shipperIdList = GetSearchShipperIdList();
            // Uses the first selected shipper only; shipperId is null when none is selected.
            string shipperId = shipperIdList.FirstOrDefault();

            FutureUtils.QueueWorkItem(() =>
            {
                // Loads the shipper's products with their features for the product filter. On
                // failure the error is shown and Products keeps its old content.
                BizVo<List<ProductVo>> bizVo = GBiz.ExchangeRemainService.GetProductSimpleListByShipperId(shipperId);
                if (!bizVo.Flag)
                {
                    this.Dispatcher.Invoke(new Func<bool>(() =>
                    {
                        return UIHelper.HandleRemoteResult(bizVo);
                    }));
                    return;
                }

                List<ProductVo> productVoList = bizVo.Data;

                this.Dispatcher.Invoke(() =>
                {
                    // Products is rebuilt completely; a null or empty result leaves it empty.
                    remainShipperViewModel.Products.Clear();
                    if (productVoList != null && productVoList.Count > 0)
                    {
                        foreach (ProductVo productVo in productVoList)
                        {
                            ProductViewModel productViewModel = new ProductViewModel();
                            productViewModel.Id = productVo.Id;
                            productViewModel.Name = productVo.Name;

                            // Each feature becomes a child of its product. DisplayName joins the
                            // feature and product names, so feature "Large" of product "Pear"
                            // shows as "Large(Pear)".
                            foreach (ProductFeatureVo productFeatureVo in productVo.ProductFeatures)
                            {
                                ProductFeatureViewModel productFeatureViewModel = new ProductFeatureViewModel();
                                productFeatureViewModel.FeatureId = productFeatureVo.Id;
                                productFeatureViewModel.FeatureName = productFeatureVo.Name;
                                productFeatureViewModel.Sequence = productFeatureVo.Sequence;
                                productFeatureViewModel.DisplayName = productFeatureVo.Name + "(" +
                                                                      productViewModel.Name + ")";

                                productViewModel.ProductFeatures.Add(productFeatureViewModel);
                            }

                            remainShipperViewModel.Products.Add(productViewModel);
                        }
                    }
                });
            }, WorkItemPriority.High);
        }

        /// <summary>
        /// 获取检索条件中产品的Id列表
        /// </summary>
        /// <returns>获取检索条件中产品的Id列表</returns>
        private List<string> GetSearchProductIdList()
        {
            // Only ProductViewModel entries in the selection are used; an empty selection gives an
            // empty list.
            return ChkCboProducts.SelectedItems.OfType<ProductViewModel>().Select((p) => p.Id).ToList();
        }

        /// <summary>
        /// 获取检索条件中产品款项的Id列表
        /// </summary>
        /// <returns>获取检索条件中产品款项的Id列表</returns>
        private List<string> GetSearchProductFeatureIdList()
        {
            // Only ProductFeatureViewModel entries in the selection are used; an empty selection
            // gives an empty list.
            return ChkCboProductFeatures.SelectedItems.OfType<ProductFeatureViewModel>().Select((pf) => pf.FeatureId).ToList();
        }

        /// <summary>
        /// 获取发货人Id列表
        /// </summary>
        /// <returns>获取发货人Id列表</returns>
        private List<string> GetSearchShipperIdList()
        {
            // Returns the ids of every selected shipper; callers use only the first one.
            return ListBoxShipperRemain.SelectedItems.OfType<ShipperRemainInfoViewModel>().Select((s) => s.ShipperId).ToList();
        }

        /// <summary>
        /// 按钮事件：按条件检索产品列表
        /// </summary>
        /// <param name="sender">数据对象</param>
        /// <param name="e">事件对象</param>
        private void BtnSearchProduct_Click(object sender, RoutedEventArgs e)
        {
            // Restarts the product list at page 1 with the current shipper and filters.
            RefreshProductData();
        }

        /// <summary>
        /// 产品列表按钮销售出口订单事件
        /// </summary>
        /// <param name="sender">数据对象</param>
        /// <param name="e">事件对象</param>
        private void BtnProductExOrder_Click(object sender, RoutedEventArgs e)
        {
            // The clicked button sits in a product row, so its DataContext is that row's
            // ShipperProductViewModel.
            var shipperProductViewModel = (sender as Button).DataContext as ShipperProductViewModel;

            // The dialog is created on the first click and reused later; Load refills it each time
            // before it is shown.
            if (this.remainProductExOrderDialog == null)
            {
                this.remainProductExOrderDialog = new RemainProductExOrderDialog(this);
            }

            // The shipper comes from the first selected shipper, which is the same one
            // RefreshProductData used to load the product rows.
            var shipperRemainInfoViewModel = ListBoxShipperRemain.SelectedItems.OfType<ShipperRemainInfoViewModel>().FirstOrDefault();

            remainProductExOrderDialog.Load(shipperRemainInfoViewModel.ShipperId, shipperRemainInfoViewModel.ShipperName,
                shipperProductViewModel.ProductId, shipperProductViewModel.ProductName, shipperProductViewModel.FeatureId,
                shipperProductViewModel.FeatureName);

            DialogHost.Show(this.remainProductExOrderDialog, true);
        }

        private void ListBoxShipperRemain_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Reacts only when a shipper is added to the selection; clearing the selection leaves
            // the product panel as it is. Both the filter options and the product list are
            // reloaded for the first selected shipper. The product and feature filters keep their
            // current selection for the new request.
            if (e.AddedItems != null && e.AddedItems.Count > 0)
            {
                RefreshSearchProducts();

                RefreshProductData();
            }
        }


        /// <summary>
        /// 产品规格选择项呈现
        /// </summary>
        /// <param name="sender">数据对象</param>
        /// <param name="e">事件对象</param>
        private void ChkCboProductFeatures_OnDropDownOpened(object sender, EventArgs e)
        {
            // Reloads the feature options each time the dropdown opens, so they follow the current
            // product selection.
            RefreshProductFeature();
        }

        /// <summary>
        /// 刷新产品规格
        /// </summary>
        public void RefreshProductFeature()
        {
            RemainShipperViewModel remainShipperViewModel = this.DataContext as RemainShipperViewModel;
            List<string> productIdList = GetSearchProductIdList();

            // With no product selected, features are requested for every product in the filter
            // list, that is, all products RefreshSearchProducts loaded for the shipper.
            if (productIdList == null || productIdList.Count == 0)
            {
                productIdList = remainShipperViewModel.Products.Select((x) => x.Id).ToList();
            }

            // Shows the loading state on the feature combo. The work item clears it before Flag is
            // checked, so a failed request ends the loading state as well.
            ChkCboProductFeatures.IsLoading = true;

            FutureUtils.QueueWorkItem(() =>
            {
                var bizVo = GBiz.ProductFeatureService.GetListByProductIdList(productIdList);

                this.Dispatcher.Invoke(() => { return ChkCboProductFeatures.IsLoading = false; });

                // A failed request is dropped without a message, and the current options are kept.
                if (!bizVo.Flag)
                {
                    return;
                }

                List<ProductFeatureVo> productFeatureVoList = bizVo.Data;
                bool dataChanged = false;

                // A null or empty result counts as a change, so the options are cleared.
                if (productFeatureVoList == null || productFeatureVoList.Count == 0)
                {
                    dataChanged = true;
                }

                this.Dispatcher.Invoke(() =>
                {
                    // Compares the id sets in both directions: a result id missing from
                    // ProductFeatures, or an existing id missing from the result, triggers a
                    // rebuild. For example, current {f1, f2} with result {f2, f1} leaves the list
                    // untouched, while result {f1} is caught by the second loop because f2 is
                    // gone. Only ids are compared, so a new name or price on the same ids does not
                    // cause a rebuild.
                    if (!dataChanged)
                    {
                        foreach (var productFeatureVo in productFeatureVoList)
                        {
                            if (!remainShipperViewModel.ProductFeatures.Any((x) => x.FeatureId == productFeatureVo.Id))
                            {
                                if (!dataChanged)
                                {
                                    dataChanged = true;
                                }

                                break;
                            }
                        }

                        foreach (ProductFeatureViewModel productFeatureViewModel in remainShipperViewModel.ProductFeatures)
                        {
                            if (productFeatureVoList.All((x) => x.Id != productFeatureViewModel.FeatureId))
                            {
                                dataChanged = true;
                                break;
                            }
                        }
                    }

                    // Rebuilds the options from the result. Here DisplayName takes the product
                    // name from the feature's own ProductName and also carries both prices.
                    if (dataChanged)
                    {
                        remainShipperViewModel.ProductFeatures.Clear();
                        if (productFeatureVoList != null && productFeatureVoList.Count > 0)
                        {
                            foreach (ProductFeatureVo productFeatureVo in productFeatureVoList)
                            {
                                ProductFeatureViewModel productFeatureViewModel = new ProductFeatureViewModel
                                {
                                    FeatureId = productFeatureVo.Id,
                                    FeatureName = productFeatureVo.Name,
                                    DisplayName = productFeatureVo.Name + "(" + productFeatureVo.ProductName + ")",
                                    FixSinglePrice = productFeatureVo.FixSinglePrice,
                                    RankDifferPrice = productFeatureVo.RankDifferPrice
                                };

                                remainShipperViewModel.ProductFeatures.Add(productFeatureViewModel);
                            }
                        }
                    }
                });
            }, WorkItemPriority.High);
        }

        /// <summary>
        /// 显示收购成功对话框
        /// </summary>
        /// <param name="orderId">订单Id</param>
        /// <param name="orderSn">订单SN</param>
        public void ShowSuccessDialog(string orderId, string orderSn)
        {
            // Created on first use and reused afterwards; LoadCollectOrder refills it with the
            // order before it is shown.
            if (this.collectOrderSuccessDialog == null)
            {
                this.collectOrderSuccessDialog = new CollectOrderSuccessDialog(this);
            }

            this.collectOrderSuccessDialog.LoadCollectOrder(orderId);

            DialogHost.Show(this.collectOrderSuccessDialog);
        }

        /// <summary>
        /// 显示零散收购订单详情对话框
        /// </summary>
        /// <param name="orderId">订单ID</param>
        public void ShowInfoDialog(string orderId)
        {
            // Created on first use and reused afterwards; LoadOrder refills it with the order
            // before it is shown.
            if (this.collectOrderInfoDialog == null)
            {
                this.collectOrderInfoDialog = new CollectOrderInfoDialog(this);
            }

            this.collectOrderInfoDialog.LoadOrder(orderId);

            DialogHost.Show(this.collectOrderInfoDialog);
        }

        /// <summary>
        /// Shows the delete prompt for one order item. The callback is assigned on every call, so
        /// calling without one clears the callback from an earlier call.
        /// </summary>
        public void ShowDeleteDialog(string orderId,string orderItemId,Action<string,string,bool> postDeleteAction=null)
        {
            if (this.collectOrderDeleteDialog == null)
            {
                this.collectOrderDeleteDialog = new CollectOrderDeleteDialog(this);
            }

            collectOrderDeleteDialog.OnPostDeleteAction = postDeleteAction;
            this.collectOrderDeleteDialog.LoadOrder(orderId,orderItemId);

            DialogHost.Show(this.collectOrderDeleteDialog);
        }

        /// <summary>
        /// 显示零散收购订单编辑页面
        /// </summary>
        /// <param name="orderId">订单Id</param>
        public void ShowEditDetailDialog(string orderId)
        {
            // Created on first use and reused afterwards; PrepareEditCollectOrder loads the order
            // before the dialog is shown.
            if (this.collectOrderDetailDialog == null)
            {
                this.collectOrderDetailDialog = new CollectOrderDetailEditDialog(this);
            }

            this.collectOrderDetailDialog.PrepareEditCollectOrder(orderId);

            DialogHost.Show(this.collectOrderDetailDialog);
        }


        /// <summary>
        /// 列表发生滚动
        /// </summary>
        /// <param name="sender">数据对象</param>
        /// <param name="e">事件对象</param>
        private void ListBox_OnScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // OriginalSource is the ScrollViewer that moved; its ScrollableHeight is compared with
            // the new offset.
            var scrollViewer = e.OriginalSource as ScrollViewer;
            // Only vertical movement counts. A change to the extent or the viewport alone has a
            // VerticalChange of 0 and is ignored.
            if (e.VerticalChange != 0)
            {
                double verticalOffset = e.VerticalOffset;
                double scrollableHeight = scrollViewer.ScrollableHeight;

                // Loads the next page only when the offset is exactly at the bottom, for example
                // an offset of 600 with a ScrollableHeight of 600, and only while shipper paging
                // is enabled.
                if (verticalOffset == scrollableHeight)
                {
                    if (canShipperRefreshPage)
                    {
                        RefreshShipperPageData();
                    }
                }
            }
        }


        /// <summary>
        /// 刷新发货人分页
        /// </summary>
        private void RefreshShipperPageData()
        {
            RemainShipperViewModel remainShipperViewModel = this.DataContext as RemainShipperViewModel;
            string keyword = remainShipperViewModel.Keyword;
            // Advances the stored page index before the request, for example from 1 to 2 after the
            // first page. The keyword is read again here, so a keyword edited since the last
            // search applies to this page.
            int pageIndex = remainShipperViewModel.ShipperPageIndex = remainShipperViewModel.ShipperPageIndex + 1;
            int pageSize = remainShipperViewModel.ShipperPageSize;

            FutureUtils.QueueWorkItem(() =>
            {
                // Results are appended to ShipperRemainInfos without clearing it, so the list
                // grows page by page.
                var bizVo = GBiz.ExchangeRemainService.GetRemainInfoByShipperPage(keyword, pageIndex, pageSize);

                if (!bizVo.Flag)
                {
                    this.Dispatcher.Invoke(new Func<bool>(() =>
                    {
                        return UIHelper.HandleRemoteResult(bizVo);
                    }));
                    return;
                }

                List<RemainShipperInfoVo> shipperRemainInfoVoList = bizVo.Data;
                this.Dispatcher.Invoke(() =>
                {
                    foreach (var shipperRemainInfo in shipperRemainInfoVoList)
                    {
                        ShipperRemainInfoViewModel shipperRemainInfoViewModel = new ShipperRemainInfoViewModel
                        {
                            ShipperId = shipperRemainInfo.ShipperId,
                            ShipperName = shipperRemainInfo.ShipperName,
                            ImageUrl = shipperRemainInfo.ShipperImgUrl,
                            ShipperPhone = shipperRemainInfo.ShipperPhone,
                            ProductNumber = shipperRemainInfo.ProductNumber,
                            FeatureNumber = shipperRemainInfo.FeatureNumber,
                            RemainVolume = shipperRemainInfo.RemainVolume,
                            RemainTonnage = shipperRemainInfo.RemainTunnage
                        };
                        remainShipperViewModel.ShipperRemainInfos.Add(shipperRemainInfoViewModel);
                    }
                });

                // Only an empty page turns paging off, until the next RefreshShipperRemainData. A
                // short page that is not empty does not, so one more scroll to the bottom is
                // needed to fetch the empty page.
                if (shipperRemainInfoVoList == null || shipperRemainInfoVoList.Count == 0)
                {
                    canShipperRefreshPage = false;
                }
            }, WorkItemPriority.High);
        }


        /// <summary>
        /// 列表发生滚动
        /// </summary>
        /// <param name="sender">数据对象</param>
        /// <param name="e">事件对象</param>
        private void DataGrid_OnScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // Same bottom-of-list test as ListBox_OnScrollChanged, here for the product grid and
            // its own paging flag.
            var scrollViewer = e.OriginalSource as ScrollViewer;
            if (e.VerticalChange != 0)
            {
                double verticalOffset = e.VerticalOffset;
                double scrollableHeight = scrollViewer.ScrollableHeight;

                if (verticalOffset == scrollableHeight)
                {
                    if (canProductRefreshPage)
                    {
                        RefreshProductPageData();
                    }
                }
            }
        }

        /// <summary>
        /// 刷新产品分页
        /// </summary>
        private void RefreshProductPageData()
        {
            RemainShipperViewModel remainShipperViewModel = this.DataContext as RemainShipperViewModel;
            // Advances ProductPageIndex before the request. The filters are read again, so changes
            // made since the last search apply to this page while earlier pages keep the old
            // filters.
            int pageIndex = remainShipperViewModel.ProductPageIndex =
                remainShipperViewModel.ProductPageIndex + 1;
            int pageSize = remainShipperViewModel.ProductPageSize;


            List<string> shipperIdList = GetSearchShipperIdList();
            string shipperId = shipperIdList.FirstOrDefault();
            List<string> productIdList = GetSearchProductIdList();
            List<string> productFeatureIdList = GetSearchProductFeatureIdList();
 
            FutureUtils.QueueWorkItem(() =>
            {
                
                // Rows from this page are appended to ShipperProducts, not put in place of the old
                // ones.
                var bizVo = GBiz.ExchangeRemainService.GetProductListByShipperId(shipperId, productIdList, productFeatureIdList, pageIndex, pageSize);
                
                if (!bizVo.Flag)
                {
                    this.Dispatcher.Invoke(new Func<bool>(() =>
                    {
                        return UIHelper.HandleRemoteResult(bizVo);
                    }));
                    return;
                }

                List<ShipperProductVo> shipperProductVoList = bizVo.Data;
                this.Dispatcher.Invoke(() =>
                {
                    foreach (var shipperProduct in shipperProductVoList)
                    {
                        ShipperProductViewModel shipperProductViewModel = new ShipperProductViewModel
                        {
                            ProductId = shipperProduct.ProductId,
                            ProductName = shipperProduct.ProductName,
                            FeatureId = shipperProduct.ProductFeatureId,
                            FeatureName = shipperProduct.ProductFeatureName,
                            CollectVolume = shipperProduct.CollectVolume,
                            SaleVolume = shipperProduct.SaleVolume,
                            RemainVolume = shipperProduct.RemainVolume,
                            RemainTonnage = shipperProduct.RemainTonnage
                        };
                        remainShipperViewModel.ShipperProducts.Add(shipperProductViewModel);
                    }
                });

                // An empty page turns product paging off until RefreshProductData turns it on
                // again.
                if (shipperProductVoList == null || shipperProductVoList.Count == 0)
                {
                    canProductRefreshPage = false;
                }
            }, WorkItemPriority.High);
        }

        private void ChkCboProducts_OnSelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            // Any change to the product filter reloads the feature options for the products now
            // selected.
            RefreshProductFeature();
        }

        private void BtnReset_OnClick(object sender, RoutedEventArgs e)
        {
            // Clears only the filter selections; the product list stays as it is until a search
            // runs.
            ChkCboProducts.SelectedItems.Clear();
            ChkCboProductFeatures.SelectedItems.Clear();
        }
    }
}
