/*
 * Confirms and removes the notepad in DataContext. The service call runs as an AboveNormal work
 * item behind a busy indicator; on success the host dialog is hidden and whichever opener is set
 * in Own is refreshed.
 */
using System.Windows;
using System.Windows.Controls;
using SeldaTro.Support;
using Valnetia.SDK.Future;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;
using Valnetia.ViewModels.MyApp.Note;

namespace Valnetia.Pages.MyApp.Note
{
    /// <summary>
    /// 删除记事本确认框
    /// </summary>
    public partial class NoteDeleteDialog : Border
    {
        public NoteDeleteDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 打开删除框的界面（记事本主页或详情框）
        /// </summary>
        public object Own { get; set; }

        private void BtnDelete_OnClick(object sender, RoutedEventArgs e)
        {
            NotepadViewModel notepadViewModel = DataContext as NotepadViewModel;
            // The Id is read before queuing, so the work item needs only the string.
            string notepadId = notepadViewModel.Id;
            BusyIndicator.Show();
            FutureUtils.QueueWorkItem(() =>
            {
                var result = GBiz.NotepadService.Remove(notepadId);
                // Hidden before the result check, so the indicator goes away on success and
                // failure alike.
                Dispatcher.Invoke(() => BusyIndicator.Hide());
                if (!result.Flag)
                {
                    Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(result));
                    return;
                }
                Dispatcher.Invoke(() =>
                {
                    Growl.Success("删除成功");
                    DialogHost.Hide("MainDialogHost");
                    // Any other Own value, including null, means nothing else is refreshed after
                    // deletion.
                    if (Own is NotepadMainPage notepadMainPage)
                    {
                        notepadMainPage.RefreshData();
                    }
                    else if (Own is NoteInfoDialog noteInfoDialog)
                    {
                        noteInfoDialog.CloseAndMainRefresh();
                    }
                });
            }, priority: WorkItemPriority.AboveNormal);
        }

        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            DialogHost.Hide("MainDialogHost");
        }
    }
}
