/*
 * Code-behind for a dialog in which the user chooses a product that is stored under the
 * "HomeProduct" data-config key. When the dialog loads, it fetches the product list and the stored
 * value off the UI thread, then fills the HomeSearchProductViewModel on the UI thread. Clicking a
 * product saves its id under the same key in the background. On success it refreshes the
 * ProportionParts passed in and closes the dialog host.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using Valnetia.Pages.Profile;
using Valnetia.SDK.Future;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;
using Valnetia.ViewModels;
using Valnetia.ViewModels.Home;
using Valnetia.ViewModels.Profile;

namespace Valnetia.Pages.Home
{
    /// <summary>
    /// HomeSearchProductDialog.xaml 的交互逻辑
    /// </summary>
    public partial class HomeSearchProductDialog : Border
    {
        /// <summary>
        /// Supplied by the caller and refreshed after a successful save.
        /// </summary>
        private readonly ProportionParts proportionParts;
        public HomeSearchProductDialog(ProportionParts proportionParts)
        {
            InitializeComponent();
            this.proportionParts = proportionParts;
        }

        /// <summary>
        /// Runs each time the dialog loads, so the list is fetched again whenever it is shown.
        /// </summary>
        private void HomeSearchProductDialog_OnLoaded(object sender, RoutedEventArgs e)
        {
            RefreshSearchProducts();
        }

        public void RefreshSearchProducts()
        {
            HomeSearchProductViewModel viewModel = this.DataContext as HomeSearchProductViewModel;

            #region 启动异步线程
            FutureUtils.QueueWorkItem(() =>
            {
                BizVo<List<ProductVo>> result = GBiz.ProductService.GetSimpleList(null, -1);
                // On a failed fetch, the result is reported on the UI thread and the existing
                // Products list is left as it was.
                if (!result.Flag)
                {
                    this.Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(result));
                    return;
                }
                // The stored selection is read on the worker thread, after the list fetch and
                // before the switch to the UI thread.
                string productId = GBiz.DataConfigService.GetDataConfigValue("HomeProduct");
                List<ProductVo> productVoList = result.Data;
                this.Dispatcher.Invoke(() =>
                {
                    viewModel.Products.Clear();
                    if (productVoList != null && productVoList.Count > 0)
                    {
                        foreach (ProductVo sm in productVoList)
                        {
                            ProductViewModel productViewModel = new ProductViewModel();
                            productViewModel.Id = sm.Id;
                            productViewModel.Name = sm.Name;
                            viewModel.Products.Add(productViewModel);
                        }
                    }

                    // ProductId is set after the list is rebuilt, and it is set even when the list
                    // is empty.
                    viewModel.ProductId = productId;

                });
            },WorkItemPriority.Highest);
            #endregion

            
        }

        private void BtnSelectedItem_OnClick(object sender, RoutedEventArgs e)
        {
            HomeSearchProductViewModel viewModel = this.DataContext as HomeSearchProductViewModel;

           
            // The clicked Button's DataContext is the ProductViewModel of its item, and its id
            // becomes the selection at once, before the save completes.
            Button sm = sender as Button;
            ProductViewModel productViewModel = sm.DataContext as ProductViewModel;
            viewModel.ProductId = productViewModel.Id;

            // SetDataConfig runs off the UI thread; any non-null return counts as success, and
            // null becomes a failure BizVo.
            Task.Run(()=>
            {
                return GBiz.DataConfigService.SetDataConfig("HomeProduct", productViewModel.Id) != null
                    ? BizVo.Success()
                    : BizVo.Failure("获得商品失败");
            }
                ).ContinueWith(task =>
                {
                    // The continuation is scheduled on the synchronization context captured in
                    // this click handler, so UIHelper and DialogHost are called on the UI thread.
                    if (task.IsCompleted)
                    {
                        BizVo result = task.Result;
                        // On failure the dialog stays open and the proportion panel is not
                        // refreshed.
                        if (!result.Flag)
                        {
                            UIHelper.HandleRemoteResult(result);
                            return;
                        }

                        ////刷新商品占比
                        proportionParts.RefreshData();
                        // The dialog host named "MainDialogHost" is closed only after the panel
                        // refresh.
                        DialogHost.Hide("MainDialogHost");
                    }
                    
                },TaskScheduler.FromCurrentSynchronizationContext());
        }

        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            // Closes the dialog without saving anything.
            DialogHost.Hide("MainDialogHost");
        }
    }
}
