/*
 * Asks whether to revoke a sealing account record and, on confirm, removes it on a background work
 * item using the Id of the SealingAccountViewModel in its DataContext. The owning page is passed
 * in so its list can be reloaded after a successful removal.
 */
using System.Windows;
using System.Windows.Controls;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using Valnetia.SDK;
using Valnetia.SDK.Future;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;
using Valnetia.ViewModels;

namespace Valnetia.Pages.Setting
{
    /// <summary>
    /// 撤销封账对话框
    /// </summary>
    public partial class SettingSealingAccountDeleteDialog
    {
        private readonly SettingSealingAccountPage settingSealingAccountPage;

        public SettingSealingAccountDeleteDialog(SettingSealingAccountPage settingSealingAccountPage)
        {
            InitializeComponent();

            this.settingSealingAccountPage = settingSealingAccountPage;
        }

        //提交
        private void BtnDelete_Click(object sender, RoutedEventArgs e)
        {
            var sealingAccountViewModel = DataContext as SealingAccountViewModel;

            //开始请求
            BusyIndicator.Show();

            // On failure the error is shown and the dialog stays open. On success the main dialog
            // host is closed, a message is shown and the page reloads.
            FutureUtils.QueueWorkItem(() =>
            {
                var tempResult = GBiz.SealingAccountService.RemoveSealingAccount(
                    sealingAccountViewModel.Id
                );


                //取消请求状态
                this.Dispatcher.Invoke(() => BusyIndicator.Hide());
                //加载远程数据失败
                if (tempResult.Flag == false)
                {
                    this.Dispatcher.Invoke(() => { return UIHelper.HandleRemoteResult(tempResult); });
                    return;
                }
                // 加载远程数据成功
                this.Dispatcher.Invoke(() =>
                {
                    DialogHost.Hide("MainDialogHost");
                    Growl.Success("撤销成功");
                    settingSealingAccountPage.RefreshData();
                });
            }, WorkItemPriority.High);
        }

        //点击关闭按钮
        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            DialogHost.Hide("MainDialogHost");
        }
    }
}
