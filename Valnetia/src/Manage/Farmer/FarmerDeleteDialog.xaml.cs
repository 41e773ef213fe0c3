/*
 * Confirmation dialog that deletes the farmer bound as its DataContext: the remote removal runs on
 * a worker thread, and the continuation either shows the failure or closes the shared dialog host
 * and asks the owning main page to reload.
 */
using System.Windows;
using SeldaTro.Support;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;
using Valnetia.ViewModels;

namespace Valnetia.Pages.Manage.Farmer
{
    /// <summary>
    /// FarmerDeleteDialog.xaml 的交互逻辑
    /// </summary>
    public partial class FarmerDeleteDialog
    {
        /// <summary>
        /// Owning page, kept so a successful delete can refresh its farmer list.
        /// </summary>
        private readonly FarmerMainPage farmerMainPage;

        public FarmerDeleteDialog(FarmerMainPage farmerMainPage)
        {
            InitializeComponent();
            this.farmerMainPage = farmerMainPage;
        }

        /// <summary>
        /// [确认删除]
        /// </summary>
        private void BtnDeleteFarmer_Click(object sender, RoutedEventArgs e)
        {
            var farmerViewModel = DataContext as FarmerViewModel;

            // The service call runs off the UI thread so the dialog stays responsive while the
            // request is pending.
            var task = System.Threading.Tasks.Task.Run(() =>
            {
                // 远程调用
                return GBiz.FarmerService.RemoveFarmer(farmerViewModel.Id);
            });
            // Scheduling on the current synchronization context runs this continuation on the UI
            // thread, which the dialog host, Growl and the page refresh need.
            task.ContinueWith(t =>
            {
                if (t.IsCompleted)
                {
                    // 获取结果
                    var result = t.Result;
                    // On a failed result the dialog stays open.
                    if (!result.Flag)
                    {
                        // 检验是否被使用并显示
                        UIHelper.HandleRemoteResult(result);
                        return;
                    }

                    DialogHost.Hide("MainDialogHost");
                    Growl.Success("删除成功");
                    farmerMainPage.RefreshData();
                }
            }, System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());
        }

        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            DialogHost.Hide("MainDialogHost");
        }
    }
}
