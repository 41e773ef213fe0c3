/*
 * Deletes a set of contacts with one server call from a confirmation dialog. The dialog's
 * DataContext supplies the selected PhoneBookViewModel list. The click handler joins their Ids,
 * sends them on a worker thread, and passes every UI change back through the Dispatcher. On
 * success it closes the MainDialogHost dialog and asks the owning PhoneBookMainPage to reload its
 * list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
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
    /// PhoneBookDeleteBatchDialog.xaml 的交互逻辑
    /// </summary>
    public partial class PhoneBookDeleteBatchDialog
    {
        /// <summary>
        /// 通讯录主页
        /// </summary>
        private PhoneBookMainPage phoneBookMainPage;
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="phoneBookMainPage">通讯录主页</param>
        public PhoneBookDeleteBatchDialog(PhoneBookMainPage phoneBookMainPage)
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
            // A DataContext that is null or not a List<PhoneBookViewModel> gives null here. That
            // case is rejected along with an empty list, so no request is sent.
            List<PhoneBookViewModel> list = this.DataContext as List<PhoneBookViewModel>;
            if (list == null || list.Count == 0)
            {
                Growl.Error("必须至少选择一个通信录");
                return;
            }

            // Ids are sent as one comma-separated string; Ids 3, 7 and 12 become "3,7,12".
            List<string> longs = list.Select(x => Convert.ToString(x.Id)).ToList();
            var idss = string.Join(",", longs);

            // The service call runs off the UI thread, so each UI change below goes through
            // Dispatcher.Invoke.
            FutureUtils.QueueWorkItem(() =>
            {
                BizVo vo = GBiz.PhoneBookService.RemoveBatch(idss);

                this.Dispatcher.Invoke(() =>
                {
                    BusyIndicator.Hide();
                });

                // On failure the dialog stays open and the result is handed to UIHelper for
                // display. The list is not refreshed.
                if (!vo.Flag)
                {
                    this.Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(vo));
                    return;
                }

                this.Dispatcher.Invoke(() =>
                {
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
            // Closes the shared dialog host without sending any delete request.
            DialogHost.Hide("MainDialogHost");
        }
    }
}
