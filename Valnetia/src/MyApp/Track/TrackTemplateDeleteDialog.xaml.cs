/*
 * Confirms and performs the deletion of one track print template. The constructor keeps the owning
 * TrackPrintTemplatePage so its list can be refreshed after a successful remove. BtnDelete_Click
 * reads the template Id from the TrackTemplateViewModel data context, calls the service on a work
 * item, and does all UI work through the Dispatcher: hiding the indicator, handling errors,
 * closing the dialog, showing a message and refreshing the page.
 */
using System.Windows;
using System.Windows.Controls;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using Valnetia.SDK.Future;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;
using Valnetia.ViewModels.MyApp.Track;

namespace Valnetia.Pages.MyApp.Track {
    /// <summary>
    /// 任务打印模板删除对话框
    /// </summary>
    public partial class TrackTemplateDeleteDialog : Border {

        /// <summary>
        /// The page whose list is reloaded after a successful delete.
        /// </summary>
        private TrackPrintTemplatePage trackPrintTemplatePage;

        public TrackTemplateDeleteDialog(TrackPrintTemplatePage trackPrintTemplatePage) {
            this.InitializeComponent();
            this.trackPrintTemplatePage = trackPrintTemplatePage;
        }

        private void BtnDelete_Click(object sender, RoutedEventArgs e) {
            var trackTemplateViewModel = this.DataContext as TrackTemplateViewModel;

            TrackBusyIndicator.Show(null);
            FutureUtils.QueueWorkItem(() => {
                // 删除
                BizVo bizVo = GBiz.TrackTemplateService.Remove(trackTemplateViewModel.Id);

                // 隐藏进度指示器
                this.Dispatcher.Invoke(() => {
                    TrackBusyIndicator.Hide();
                });

                // On failure the dialog stays open and the page's list is not reloaded.
                if (!bizVo.Flag) {
                    // 处理自定义错误结果
                    this.Dispatcher.Invoke(() => {
                        return ValnetiaApp.HandleTrackRemoteResult(bizVo);
                    });
                    return;
                }

                // 显示成功
                this.Dispatcher.Invoke(() => {
                    // Closing the dialog comes before the message and the list reload, so the
                    // refreshed page is visible once the dialog is gone.
                    TrackDialogHost.Hide();
                    Growl.Success("TrackGrowlPanel", "删除成功");

                    // 刷新列表
                    this.trackPrintTemplatePage.RefreshData();
                });
            });
        }

        private void BtnClose_OnClick(object sender, RoutedEventArgs e) {
            // Closes without deleting anything.
            TrackDialogHost.Hide();
        }
    }
}
