/*
 * Lists products in a data grid, one page at a time, and opens the add, edit, delete and check-one
 * dialogs from its buttons. RefreshData clears the list and loads page 1 for the current keyword.
 * RefreshPageData is called when the grid is scrolled to the bottom, and it appends the next page.
 * Both run the service call on a worker thread through FutureUtils and touch the view model only
 * inside Dispatcher.Invoke. They share PageIndex in the view model and the canRefreshPage flag,
 * which stops scroll paging once an empty page comes back and turns it on again with the next
 * RefreshData.
 */
using SeldaTro.Support;
using SeldaTro.Utils;
using Valnetia.SDK.Future;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;
using Valnetia.ViewModels;
using Valnetia.ViewModels.Manage.Product;
using System;
using System.Windows;
using System.Windows.Controls;
using Valnetia.Skin.Helper;

namespace Valnetia.Pages.Manage.Product
{
    /// <summary>
    /// Product
    /// </summary>
    public partial class ProductMainPage : IPage
    {
        /// <summary>
        /// The dialogs are created on first use and then kept for later clicks. The add, edit and
        /// delete dialogs receive this page when they are built.
        /// </summary>
        private ProductCheckOneDialog _productCheckOneDialog;

        private ProductAddDialog _productAddDialog;

        private ProductEditDialog _productEditDialog;

        private ProductConfirmDeleteDialog productConfirmDeleteDialog;


        /// <summary>
        /// Found once by GetDataGridScrollViewer and kept afterwards.
        /// </summary>
        private ScrollViewer dataGridScrollViewer;

        /// <summary>
        /// Gate for paging on scroll. RefreshData sets it to true, RefreshPageData sets it to false
        /// after an empty page, and DataGrid_OnScrollChanged reads it.
        /// </summary>
        private bool canRefreshPage = true;

        /// <summary>
        /// Product
        /// </summary>
        public ProductMainPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// BtnAddProduct_Click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnAddProduct_Click(object sender, RoutedEventArgs e)
        {
            if (_productAddDialog == null)
            {
                _productAddDialog=new ProductAddDialog(this);
            }
            // The same dialog instance is reused, so PrepareAdd runs on every click before Show.
            _productAddDialog.PrepareAdd();
            DialogHost.Show(_productAddDialog);
        }

        /// <summary>
        /// ProductContent_OnLoaded 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ProductContent_OnLoaded(object sender, RoutedEventArgs e)
        {
            
        }

        /// <summary>
        /// OnFragmentNavigation
        /// </summary>
        /// <param name="e"></param>
        public void OnFragmentNavigation(FragmentNavigationEventArgs e)
        {
           
        }

        /// <summary>
        /// OnNavigatedFrom
        /// </summary>
        /// <param name="e"></param>
        public void OnNavigatedFrom(NavigationEventArgs e)
        {
           
        }

        /// <summary>
        /// OnSelfNavigated
        /// </summary>
        /// <param name="e"></param>
        public void OnSelfNavigated(NavigationEventArgs e)
        {
           
        }

        /// <summary>
        /// OnNavigatedTo
        /// </summary>
        /// <param name="e"></param>
        public void OnNavigatedTo(NavigationEventArgs e)
        {
            (this.DataContext as ProductMainViewModel).Keyword = null;
            // Keyword was cleared just above, so arriving at the page reloads page 1 with no
            // search term rather than the last one entered.
            RefreshData();
        }

        /// <summary>
        /// OnNavigatingFrom
        /// </summary>
        /// <param name="e"></param>
        public void OnNavigatingFrom(NavigatingCancelEventArgs e)
        {
            
        }

        private ScrollViewer GetDataGridScrollViewer()
        {
            // Searches DgProducts' visual tree only on the first call and keeps the first
            // ScrollViewer found.
            if (dataGridScrollViewer == null)
            {
                dataGridScrollViewer = VisualHelper.GetChild<ScrollViewer>(DgProducts);
            }
            return dataGridScrollViewer;
        }

        /// <summary>
        /// RefreshData
        /// </summary>
        public void RefreshData()
        {
            ProductMainViewModel productMainViewModel = this.DataContext as ProductMainViewModel;
            string keyword = productMainViewModel.Keyword;
            // Resets PageIndex in the view model to 1. Keyword, index and size are copied into
            // locals, so the worker thread uses the values from this moment.
            int pageIndex =  productMainViewModel.PageIndex = 1;
            int pageSize = productMainViewModel.PageSize;

            // Turns paging on scroll back on in case an earlier empty page turned it off.
            canRefreshPage = true;

            BusyIndicator.Show();

            FutureUtils.QueueWorkItem(()=>
            {
                // Runs on a worker thread. Anything bound to the UI is changed only inside
                // Dispatcher.Invoke.
                var bizVo = GBiz.ProductService.GetAllPage(keyword, pageIndex, pageSize);

                this.Dispatcher.Invoke(() =>
                {
                    // Hidden before the result is checked, so the indicator goes away on both
                    // failure and success.
                    BusyIndicator.Hide();
                });

                // A failed result is passed to UIHelper on the UI thread, and the current list
                // stays as it was.
                if (!bizVo.Flag)
                {
                    this.Dispatcher.Invoke(() =>
                    {
                        return UIHelper.HandleRemoteResult(bizVo);
                    });
                    return;
                }
                var productVoList = bizVo.Data;

                this.Dispatcher.Invoke(() =>
                {
                    // Replaces the list instead of appending to it. Each returned item becomes a
                    // new ProductViewModel.
                    productMainViewModel.Products.Clear();
                    foreach (var productVo in productVoList)
                    {
                        ProductViewModel productViewModel=new ProductViewModel();
                        productViewModel.Id=productVo.Id;
                        productViewModel.Name = productVo.Name;
                        productViewModel.ImageUrl = productVo.ImageUrl;
                        productViewModel.ImageSource = ImageUtils.GetResourceImage(productVo.ImageUrl);
                        productViewModel.Status = Convert.ToString(productVo.Enabled);
                        productViewModel.AddTime = productVo.AddTime;
                        productMainViewModel.Products.Add(productViewModel);
                    }
                    
                    // Returns the grid to the top so the new first page is in view.
                    GetDataGridScrollViewer().ScrollToTop();

                });
            }, WorkItemPriority.Normal);
        }

        /// <summary>
        /// BtnSearch_Click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnSearch_Click(object sender, RoutedEventArgs e)
        {
            RefreshData();
        }

        /// <summary>
        /// BtnDeleteProduct_Click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnDeleteProduct_Click(object sender, RoutedEventArgs e)
        {
            // Without the "manage:product" permission the click does nothing.
            if (!UI.CheckPerms("manage:product"))
            {
                return;
            }

            // When the list holds exactly one product, the check-one dialog is shown instead and
            // the delete dialog is not opened.
            if ((this.DataContext as ProductMainViewModel).Products.Count == 1)
            {
                if (_productCheckOneDialog == null)
                {
                    _productCheckOneDialog = new ProductCheckOneDialog();
                }
                DialogHost.Show(_productCheckOneDialog);
                return;
            }

            Button deleteBtn = sender as Button;
            if (productConfirmDeleteDialog == null)
            {
                productConfirmDeleteDialog = new ProductConfirmDeleteDialog(this);
            }
            // The clicked button's DataContext is the row's ProductViewModel. Its Id is copied
            // into the delete dialog's view model before the dialog is shown. If either object is
            // not of the expected type, no dialog appears.
            ProductViewModel productViewModel = deleteBtn.DataContext as ProductViewModel;
            if (productViewModel != null)
            {
                ProductDeleteViewModel productDeleteViewModel = productConfirmDeleteDialog.DataContext as ProductDeleteViewModel;
                if (productDeleteViewModel != null)
                {
                    productDeleteViewModel.Id = productViewModel.Id;

                    DialogHost.Show(productConfirmDeleteDialog); ;

                }
            }
        }

        /// <summary>
        /// BtnEditProduct_Click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnEditProduct_Click(object sender, RoutedEventArgs e)
        {
            Button editBtn = sender as Button;
            if (_productEditDialog == null)
            {
                _productEditDialog = new ProductEditDialog(this);
            }
            // The row's Id goes to PrepareEdit so the shared dialog loads that product before it
            // is shown.
            ProductViewModel productViewModel = editBtn.DataContext as ProductViewModel;
            _productEditDialog.PrepareEdit(productViewModel.Id);
            DialogHost.Show(_productEditDialog);
        }

        private void DataGrid_OnScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            var srollViewer = e.OriginalSource as ScrollViewer;
            // Only vertical movement counts, so horizontal scrolling never loads a page.
            if (e.VerticalChange != 0)
            {
                double verticalOffset = e.VerticalOffset;
                double scrollableHeight = srollViewer.ScrollableHeight;
                // Loads more only when the offset exactly equals ScrollableHeight. For example,
                // with ScrollableHeight 500 an offset of 500 triggers a load and 499 does not.
                if (verticalOffset == scrollableHeight && canRefreshPage)
                {
                    RefreshPageData();
                }
            }
        }

        private void RefreshPageData()
        {
            ProductMainViewModel productMainViewModel = this.DataContext as ProductMainViewModel;
            string keyword = productMainViewModel.Keyword;
            // Pre-increment: with PageIndex at 1, this stores 2 and requests page 2. The next call
            // asks for page 3, and RefreshData sets it back to 1. Unlike RefreshData, no busy
            // indicator is shown here.
            int pageIndex = ++productMainViewModel.PageIndex;
            int pageSize = productMainViewModel.PageSize;

            FutureUtils.QueueWorkItem(() =>
            {

                var bizVo = GBiz.ProductService.GetAllPage(keyword, pageIndex, pageSize);
                
                // On failure the result goes to UIHelper on the UI thread and nothing is appended.
                if (!bizVo.Flag)
                {
                  this.Dispatcher.Invoke(() => { return UIHelper.HandleRemoteResult(bizVo); });
                  return;
                }
                var productVoList = bizVo.Data;

                this.Dispatcher.Invoke(() =>
                {
                    // Appends after the rows already loaded instead of clearing them.
                    foreach (var productVo in productVoList)
                    {
                        ProductViewModel productViewModel = new ProductViewModel();
                        productViewModel.Id = productVo.Id;
                        productViewModel.Name = productVo.Name;
                        productViewModel.ImageUrl = productVo.ImageUrl;
                        productViewModel.ImageSource = ImageUtils.GetResourceImage(productVo.ImageUrl);
                        productViewModel.Status = Convert.ToString(productVo.Enabled);
                        productViewModel.AddTime = productVo.AddTime;
                        productMainViewModel.Products.Add(productViewModel);
                    }

                    // An empty page turns paging on scroll off until the next RefreshData.
                    if (productVoList == null || productVoList.Count == 0)
                    {
                        canRefreshPage = false;
                    }
                });
            }, WorkItemPriority.Normal);

        }
    }
}
