/*
 * Shows a remain summary dialog for one shipper and product, and hosts the remain section's
 * subpage switcher. LoadOrder stores the identifiers on the RemainInfoViewModel and fetches
 * per-feature summaries in a queued work item. Back on the dispatcher it rebuilds the feature
 * rows, recomputes the single totals row and pads the grid to six rows. The print button copies
 * both row collections from the view model into a print object and sends it to the remain service
 * in another work item. RemainMasterPage keeps one frame and swaps the subpage shown in it by the
 * clicked radio button, opening the form page on first navigation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using SeldaTro.Utils;
using Valnetia.SDK;
using Valnetia.SDK.Future;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;
using Valnetia.ViewModels.PurchaseSale;
using Valnetia.ViewModels.PurchaseSale.Remain;

namespace Valnetia.Pages.PurchaseSale.Remain
{
    /// <summary>
    /// RemainInfoDialog.xaml 的交互逻辑
    /// </summary>
    public partial class RemainInfoDialog
    {
        public RemainInfoDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Call only after DataContext holds a RemainInfoViewModel. The ids and names are written
        /// to the view model at once, before the fetch completes, and the same values are stamped
        /// onto every fetched feature row.
        /// </summary>
        public void LoadOrder(string shipperId, string productId, string shipperName, string productName)
        {
            var dataContext = DataContext as RemainInfoViewModel;
            dataContext.ShipperId = shipperId;
            dataContext.ShipperName = shipperName;
            dataContext.ProductId = productId;
            dataContext.ProductName = productName;

            Task.Run(() => GBiz.ExchangeRemainService.GetFeatureDetailBy(shipperId, productId));

            // The work item builds no view-model state itself: every change to the view model goes
            // through Dispatcher.Invoke, so the collections are only touched on the dispatcher
            // thread.
            FutureUtils.QueueWorkItem(() =>
            {
                var dataSearchBizVo = GBiz.ExchangeRemainService.GetFeatureDetailBy(shipperId, productId);
                // On a failed result the service response is handed to HandleRemoteResult on the
                // dispatcher and the existing rows and totals are left as they were.
                if (!dataSearchBizVo.Flag)
                {
                    Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(dataSearchBizVo));
                    return;
                }

                var featureRemainSummaryVos = dataSearchBizVo.Data;

                Dispatcher.Invoke(() =>
                {
                    // Clearing first means a repeated LoadOrder replaces the rows instead of
                    // appending to them.
                    dataContext.ShipperProductFeatures.Clear();
                    foreach (var productFeatureRemainSummaryVo in featureRemainSummaryVos)
                    {
                        // One view-model row per returned summary, in the service's order, with
                        // shipper and product taken from the method arguments rather than from the
                        // summary.
                        var remainFeatureInfoViewModel = new RemainFeatureInfoViewModel
                        {
                            ShipperId = shipperId,
                            ShipperName = shipperName,
                            ProductId = productId,
                            ProductName = productName,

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
                        dataContext.ShipperProductFeatures.Add(remainFeatureInfoViewModel);
                    }
                    // The snapshot is taken before padding, so the totals cover only the fetched
                    // rows and never the blank filler rows added further down.
                    var featureList = dataContext.ShipperProductFeatures.ToList();
                    // The totals collection must already contain a row, because only its first
                    // element is updated here and no row is created.
                    var sumFeature = dataContext.SumShipperProductFeatures.FirstOrDefault();
                    sumFeature.CollectAmount = featureList.Sum(x => x.CollectAmount);
                    sumFeature.CollectVolume = featureList.Sum(x => x.CollectVolume);
                    sumFeature.CollectPrice = featureList.Sum(x => x.CollectPrice);
                    sumFeature.CollectTunnage = featureList.Sum(x => x.CollectTunnage);
                    // Average price is total price divided by total volume, and a null or zero
                    // volume gives 0 instead of dividing. For example, a price of 1200 over a
                    // volume of 400 gives 3, subject to the rounding DivideRoundValue applies.
                    sumFeature.CollectAvgPrice = sumFeature.CollectVolume == null || sumFeature.CollectVolume == 0
                        ? 0
                        : CalcUtils.DivideRoundValue(sumFeature.CollectPrice.Value, sumFeature.CollectVolume.Value);
                    // Sale totals follow the same pattern as the collect totals: summed fields,
                    // then an average derived from the summed price and volume.
                    sumFeature.SaleAmount = featureList.Sum(x => x.SaleAmount);
                    sumFeature.SaleVolume = featureList.Sum(x => x.SaleVolume);
                    sumFeature.SalePrice = featureList.Sum(x => x.SalePrice);
                    sumFeature.SaleTunnage = featureList.Sum(x => x.SaleTunnage);

                    sumFeature.SaleAvgPrice = sumFeature.SaleVolume == null || sumFeature.SaleVolume == 0
                        ? 0
                        : CalcUtils.DivideRoundValue(sumFeature.SalePrice.Value, sumFeature.SaleVolume.Value);

                    // Remain totals carry no summed tonnage: the tonnage is recomputed from the
                    // summed remain volume below.
                    sumFeature.RemainAmount = featureList.Sum(x => x.RemainAmount);
                    sumFeature.RemainVolume = featureList.Sum(x => x.RemainVolume);
                    sumFeature.RemainPrice = featureList.Sum(x => x.RemainPrice);

                    sumFeature.RemainAvgPrice = sumFeature.RemainVolume == null || sumFeature.RemainVolume == 0
                        ? 0
                        : CalcUtils.DivideRoundValue(sumFeature.RemainPrice.Value, sumFeature.RemainVolume.Value);

                    // Remain tonnage comes from CalcUtils.Tonnage on the total remain volume,
                    // unlike collect and sale tonnage, which are plain sums of the row values.
                    sumFeature.RemainTonnage = CalcUtils.Tonnage(sumFeature.RemainVolume.Value);

                    // The feature grid is padded to at least six rows with blank entries whose
                    // name and id are empty strings. For example, two fetched features get four
                    // blank rows; six or more get none.
                    if (dataContext.ShipperProductFeatures.Count < 6)
                    {
                        for (int i = dataContext.ShipperProductFeatures.Count; i < 6; i++)
                        {
                            var remainFeatureInfoViewModel = new RemainFeatureInfoViewModel {FeatureName = "", FeatureId = ""};
                            dataContext.ShipperProductFeatures.Add(remainFeatureInfoViewModel);
                        }
                    }
                });
            }, WorkItemPriority.Normal);
        }

        /// <summary>
        /// Builds the print object from the view model's current state, so it reflects the last
        /// completed LoadOrder. The header fields come from the dialog's view model and the rows
        /// from both row collections.
        /// </summary>
        private void BtnPrinter_OnClick(object sender, RoutedEventArgs e)
        {
            var dataContext = DataContext as RemainInfoViewModel;
            var remainInfoPrintVo = new RemainInfoPrintVo();
            remainInfoPrintVo.ProductId = dataContext.ProductId;
            remainInfoPrintVo.ProductName = dataContext.ProductName;

            remainInfoPrintVo.ShipperId = dataContext.ShipperId;
            remainInfoPrintVo.ShipperName = dataContext.ShipperName;
            remainInfoPrintVo.ShipperPhone = dataContext.ShipperPhone;

            // Every row is copied, including the blank filler rows added by LoadOrder, so the
            // printed table has at least as many rows as the grid.
            remainInfoPrintVo.ShipperProductFeatures = new List<RemainInfoItemPrintVo>();
            foreach (var shipperProductFeature in dataContext.ShipperProductFeatures)
            {
                var remainInfoItemPrintVo = new RemainInfoItemPrintVo
                {
                    ShipperId = shipperProductFeature.ShipperId,
                    ShipperName = shipperProductFeature.ShipperName,
                    ShipperPhone = shipperProductFeature.ShipperPhone,
                    ProductId = shipperProductFeature.ProductId,
                    ProductName = shipperProductFeature.ProductName,

                    FeatureId = shipperProductFeature.FeatureId,
                    FeatureName = shipperProductFeature.FeatureName,

                    CollectAmount = shipperProductFeature.CollectAmount,
                    CollectVolume = shipperProductFeature.CollectVolume,
                    CollectPrice = shipperProductFeature.CollectPrice,
                    CollectTunnage = shipperProductFeature.CollectTunnage,
                    CollectAvgPrice = shipperProductFeature.CollectAvgPrice,

                    SaleAmount = shipperProductFeature.SaleAmount,
                    SaleVolume = shipperProductFeature.SaleVolume,
                    SalePrice = shipperProductFeature.SalePrice,
                    SaleAvgPrice = shipperProductFeature.SaleAvgPrice,
                    SaleTunnage = shipperProductFeature.SaleTunnage,

                    RemainAmount = shipperProductFeature.RemainAmount,
                    RemainVolume = shipperProductFeature.RemainVolume,
                    RemainPrice = shipperProductFeature.RemainPrice,
                    RemainAvgPrice = shipperProductFeature.RemainAvgPrice,
                    RemainTonnage = shipperProductFeature.RemainTonnage
                };
                remainInfoPrintVo.ShipperProductFeatures.Add(remainInfoItemPrintVo);
            }

            // The totals rows are copied field by field in the same way as the feature rows.
            remainInfoPrintVo.SumShipperProductFeatures = new List<RemainInfoItemPrintVo>();
            foreach (var shipperProductFeature in dataContext.SumShipperProductFeatures)
            {
                var remainInfoItemPrintVo = new RemainInfoItemPrintVo
                {
                    ShipperId = shipperProductFeature.ShipperId,
                    ShipperName = shipperProductFeature.ShipperName,
                    ShipperPhone = shipperProductFeature.ShipperPhone,
                    ProductId = shipperProductFeature.ProductId,
                    ProductName = shipperProductFeature.ProductName,

                    FeatureId = shipperProductFeature.FeatureId,
                    FeatureName = shipperProductFeature.FeatureName,

                    CollectAmount = shipperProductFeature.CollectAmount,
                    CollectVolume = shipperProductFeature.CollectVolume,
                    CollectPrice = shipperProductFeature.CollectPrice,
                    CollectTunnage = shipperProductFeature.CollectTunnage,
                    CollectAvgPrice = shipperProductFeature.CollectAvgPrice,

                    SaleAmount = shipperProductFeature.SaleAmount,
                    SaleVolume = shipperProductFeature.SaleVolume,
                    SalePrice = shipperProductFeature.SalePrice,
                    SaleAvgPrice = shipperProductFeature.SaleAvgPrice,
                    SaleTunnage = shipperProductFeature.SaleTunnage,

                    RemainAmount = shipperProductFeature.RemainAmount,
                    RemainVolume = shipperProductFeature.RemainVolume,
                    RemainPrice = shipperProductFeature.RemainPrice,
                    RemainAvgPrice = shipperProductFeature.RemainAvgPrice,
                    RemainTonnage = shipperProductFeature.RemainTonnage
                };
                remainInfoPrintVo.SumShipperProductFeatures.Add(remainInfoItemPrintVo);
            }

            // The print request runs in a queued work item. Only a failed result is reported back
            // through the dispatcher; success produces no UI feedback here.
            FutureUtils.QueueWorkItem(() =>
            {
                var bizVo = GBiz.ExchangeRemainService.PrintInfo(remainInfoPrintVo);
                if (!bizVo.Flag)
                {
                    Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(bizVo));
                    return;
                }
            }, WorkItemPriority.Normal);
        }

        /// <summary>
        /// Copies the company name, contact and phone from LocalSession into the view model. A null
        /// or whitespace company name becomes an empty string, while the contact fields are copied
        /// as they are.
        /// </summary>
        public void RefreshPurchaser()
        {
            var dataContext = DataContext as RemainInfoViewModel;

            dataContext.CompanyName = string.IsNullOrWhiteSpace(LocalSession.CompanyName) ? string.Empty : LocalSession.CompanyName;
            dataContext.ContactName = LocalSession.CompanyContact;
            dataContext.ContactPhone = LocalSession.CompanyPhone;
        }

        /// <summary>
        /// Runs on every Loaded event, so the company details are re-read from LocalSession each
        /// time the dialog is shown.
        /// </summary>
        private void RemainInfoDialog_OnLoaded(object sender, RoutedEventArgs e)
        {
            RefreshPurchaser();
        }

        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            // Hides the dialog host registered under the identifier "MainDialogHost".
            DialogHost.Hide("MainDialogHost");
        }
    }

    /// <summary>
    /// RemainMasterPage.xaml 的交互逻辑
    /// </summary>
    public partial class RemainMasterPage : Border, IPage
    {
        public RemainMasterPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Set on the first OnNavigatedTo so that the default subpage is loaded only once.
        /// </summary>
        private bool firstRendered;

        /// <summary>
        /// These IPage members have no behaviour on this page.
        /// </summary>
        public void OnFragmentNavigation(FragmentNavigationEventArgs e)
        {
        }

        public void OnNavigatedFrom(NavigationEventArgs e)
        {
        }

        public void OnSelfNavigated(NavigationEventArgs e)
        {
        }

        /// <summary>
        /// On the first navigation the form radio button is checked and the form page loaded. Later
        /// navigations keep whichever subpage the frame already shows.
        /// </summary>
        public void OnNavigatedTo(NavigationEventArgs e)
        {
            if (!firstRendered)
            {
                firstRendered = true;
                // Setting IsChecked in code does not raise Click, so the form page is loaded by an
                // explicit call instead of through RioBtnForm_Click.
                RioBtnForm.IsChecked = true;
                RedirectForm();
            }
        }

        public void OnNavigatingFrom(NavigatingCancelEventArgs e)
        {
        }

        /// <summary>
        /// Each radio button handler loads its matching subpage into RemainPageFrame.
        /// </summary>
        private void RioBtnDetail_Click(object sender, RoutedEventArgs e)
        {
            RedirectDetail();
        }

        private void RioBtnProduct_Click(object sender, RoutedEventArgs e)
        {
            RedirectProduct();
        }

        private void RioBtnShipper_Click(object sender, RoutedEventArgs e)
        {
            RedirectShipper();
        }

        private void RioBtnForm_Click(object sender, RoutedEventArgs e)
        {
            RedirectForm();
        }

        private void RioBtnOrder_Click(object sender, RoutedEventArgs e)
        {
            RedirectOrder();
        }

        /// <summary>
        /// Each redirect passes the page's pack path and null as the second argument to GoToPage.
        /// </summary>
        private void RedirectDetail()
        {
            RemainPageFrame.GoToPage("/Pages/PurchaseSale/Remain/RemainDetailPage.xaml", null);
        }

        private void RedirectShipper()
        {
            RemainPageFrame.GoToPage("/Pages/PurchaseSale/Remain/RemainShipperPage.xaml", null);
        }

        private void RedirectProduct()
        {
            RemainPageFrame.GoToPage("/Pages/PurchaseSale/Remain/RemainProductPage.xaml", null);
        }

        private void RedirectForm()
        {
            RemainPageFrame.GoToPage("/Pages/PurchaseSale/Remain/RemainFormPage.xaml", null);
        }

        private void RedirectOrder()
        {
            RemainPageFrame.GoToPage("/Pages/PurchaseSale/Remain/RemainOrderPage.xaml", null);
        }
    }
}
