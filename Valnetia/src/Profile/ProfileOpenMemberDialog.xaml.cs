/*
 * Dialog for buying a membership. On load it fetches the member products on a worker thread, binds
 * them to the list and selects the first. Open sends the selected product's id to create a pay
 * order; on success it closes this dialog on MainDialogHost and passes the order data to the main
 * window's pay dialog. The privilege button likewise closes this dialog before the main window
 * opens the privilege dialog.
 */
using System.Windows;
using System.Windows.Controls;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using Valnetia.SDK.Future;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;

namespace Valnetia.Pages.Profile
{
    /// <summary>
    /// 开通会员对话框：选会员产品，生成支付单后打开扫码支付
    /// </summary>
    public partial class ProfileOpenMemberDialog : Border
    {
        /// <summary>
        /// Owner window that opens the pay and privilege dialogs after this one closes.
        /// </summary>
        private readonly MainWindow mainWindow;

        public ProfileOpenMemberDialog(MainWindow mainWindow)
        {
            InitializeComponent();
            this.mainWindow = mainWindow;
        }

        private void ProfileOpenMemberDialog_OnLoaded(object sender, RoutedEventArgs e)
        {
            FutureUtils.QueueWorkItem(() =>
            {
                var resVo = GBiz.PurchaserService.ListMemberProduct();
                Dispatcher.Invoke(() =>
                {
                    if (!resVo.Flag)
                    {
                        UIHelper.HandleRemoteResult(resVo);
                        return;
                    }
                    ListBoxMemberProduct.ItemsSource = resVo.Data;
                    // Preselects the first product, so Open can be pressed without picking one
                    // first.
                    ListBoxMemberProduct.SelectedIndex = 0;
                });
            });
        }

        private void BtnOpen_OnClick(object sender, RoutedEventArgs e)
        {
            var memberProduct = ListBoxMemberProduct.SelectedItem as SysMemberProductVo;
            if (memberProduct == null)
            {
                Growl.Error("请选择会员产品");
                return;
            }

            // The busy mask covers the pay-order request and is removed on the UI thread before
            // the result is checked.
            BusyIndicator.Show();
            FutureUtils.QueueWorkItem(() =>
            {
                var resVo = GBiz.PurchaserService.CreateMemberPayOrder(memberProduct.Id);
                Dispatcher.Invoke(() =>
                {
                    BusyIndicator.Hide();
                    if (!resVo.Flag)
                    {
                        UIHelper.HandleRemoteResult(resVo);
                        return;
                    }
                    // This dialog is hidden before the pay dialog for the created order is shown.
                    DialogHost.Hide("MainDialogHost");
                    mainWindow.ShowPayDialog(resVo.Data);
                });
            });
        }

        private void BtnPrivilege_OnClick(object sender, RoutedEventArgs e)
        {
            DialogHost.Hide("MainDialogHost");
            mainWindow.ShowOpenPrivilege();
        }

        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            DialogHost.Hide("MainDialogHost");
        }
    }
}
