/*
 * Deletes a single contact after confirmation. The contact comes from the dialog's DataContext as
 * a PhoneBookViewModel, and its Id is sent to the phone book service on a worker thread. The busy
 * indicator, error display, dialog closing and main page refresh all run on the UI thread via the
 * Dispatcher.
 */
using System.Windows;
using System.Windows.Controls;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using Valnetia.Skin.Windows.Controls;
using Growl = Valnetia.Skin.Windows.Controls.Growl;
using Valnetia.SDK.Future;
using Valnetia.Support;
using Valnetia.ViewModels.MyApp.Contacts;

namespace Valnetia.Pages.MyApp.Contacts
{
    /// <summary>
    /// PhoneBookDeleteDialog.xaml 的交互逻辑
    /// </summary>
    public partial class PhoneBookDeleteDialog
    {
        /// <summary>
        /// 通讯录主页
        /// </summary>
        private PhoneBookMainPage phoneBookMainPage;

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="phoneBookMainPage">通讯录主页</param>
        public PhoneBookDeleteDialog(PhoneBookMainPage phoneBookMainPage)
        {
            this.InitializeComponent();
            this.phoneBookMainPage = phoneBookMainPage;
        }

        /// <summary>
        /// 删除按钮被点击
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">RoutedEventArgs</param>
        private void BtnDelete_OnClick(object sender, RoutedEventArgs e)
        {
            // The view model is captured here on the UI thread, so the worker only reads its Id.
            var phoneBookViewModel = this.DataContext as PhoneBookViewModel;

            FutureUtils.QueueWorkItem(() =>
            {
                BizVo vo = GBiz.PhoneBookService.Remove(phoneBookViewModel.Id);



                this.Dispatcher.Invoke(() =>
                {
                    BusyIndicator.Hide();
                });

                // A failed result leaves the dialog open and shows the error through UIHelper; the
                // main page is not refreshed.
                if (!vo.Flag)
                {
                    this.Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(vo));
                    return;
                }

                this.Dispatcher.Invoke(() =>
                {
                    // Closing the shared MainDialogHost and then telling the main page to reload
                    // makes the removed contact drop out of its list.
                    DialogHost.Hide("MainDialogHost");
                    Growl.Success("删除成功");
                    phoneBookMainPage.RefreshData();
                });
            }, priority: WorkItemPriority.High);
        }

        /// <summary>
        /// 按钮被点击
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">RoutedEventArgs</param>
        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            // Closes the dialog without deleting anything.
            DialogHost.Hide("MainDialogHost");
        }
    }
}
