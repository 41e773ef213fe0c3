/*
 * Lists the member's purchase orders in a data grid bound to ProfileMemberBuyOrderViewModel.
 * RefreshData fetches one page of orders with ListMemberOrder on a background task and rebuilds
 * the view model's collection on the UI thread. It runs on every Loaded event and when
 * ProfileMasterPage.RefreshLogin calls it. The buy button hands off to the hosting MainWindow.
 */
using System.Windows;
using System.Windows.Controls;
using SeldaTro.Support;
using Valnetia.Skin.Windows.Controls;
using System.Threading.Tasks;
using SeldaTro.Model.Vo;
using Valnetia.Support;
using Valnetia.ViewModels.Profile;

namespace Valnetia.Pages.Profile
{
    /// <summary>
    /// ProfileMemberBuyOrderPage.xaml 的交互逻辑
    /// </summary>
    public partial class ProfileMemberBuyOrderPage : Border
    {
        private ProfileOpenMemberDialog profileOpenMemberDialog;
        private ProfilePayQrCodeDialog profilePayQrCodeDialog;

        public ProfileMemberBuyOrderPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Loaded fires each time the element joins a loaded tree, so a cached instance shown again
        /// by ProfileMasterPage fetches its orders again.
        /// </summary>
        private void ProfileMemberProductOrderPage_OnLoaded(object sender, RoutedEventArgs e)
        {
            RefreshData();
        }

        public void RefreshData()
        {
            // Paging values are read here on the calling thread so the background task gets plain
            // ints and never touches the view model.
            ProfileMemberBuyOrderViewModel vm = this.DataContext as ProfileMemberBuyOrderViewModel;
            int pageIndex = vm.PageIndex;
            int pageSize = vm.PageSize;

            BusyIndicator.Show();
            Task.Run(() =>
            {
                return GBiz.PurchaserService.ListMemberOrder(pageIndex, pageSize);
            }).ContinueWith(task =>
            {
                // The continuation runs on the synchronization context captured when RefreshData
                // was called, so RefreshData must be called on the UI thread for the collection
                // and grid to be updated there.
                BusyIndicator.Hide();
                if (task.IsCompleted)
                {
                    BizVo<System.Collections.Generic.List<PurchaserMemberProductOrderVo>> vo = task.Result;
                    if (!vo.Flag)
                    {
                        UIHelper.HandleRemoteResult(vo);
                        return;
                    }
                    System.Collections.Generic.List<PurchaserMemberProductOrderVo> memberProductOrders = vo.Data;
                    // The collection is cleared and refilled, so a refresh replaces the shown page
                    // rather than appending to it; a null SalePrice becomes 0.
                    vm.MemberProductOrders.Clear();
                    foreach (PurchaserMemberProductOrderVo product in memberProductOrders)
                    {
                        ProfileMemberProductOrderViewModel submitProduct = new ProfileMemberProductOrderViewModel();
                        submitProduct.Id = product.Id;
                        submitProduct.Sn = product.Sn;
                        submitProduct.MemberProductName = product.MemberProductName;
                        submitProduct.SalePrice = product.SalePrice.GetValueOrDefault();
                        submitProduct.PayChannel = product.PayChannel;
                        submitProduct.AddTime = product.AddTime;
                        vm.MemberProductOrders.Add(submitProduct);
                    }

                    // Scrolls back to the first row after a refill; skipped when the result is
                    // empty because Items[0] would not exist.
                    if (vm.MemberProductOrders.Count > 0)
                    {
                        DgMemberOrder.ScrollIntoView(DgMemberOrder.Items[0]);
                    }
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        private void BtnBuy_OnClick(object sender, RoutedEventArgs e)
        {
            // Requires the hosting window to be MainWindow; otherwise the as cast yields null.
            MainWindow mainWindow = Window.GetWindow(this) as MainWindow;
            mainWindow.ShowOpenMember();
        }
    }
}
