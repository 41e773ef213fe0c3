/*
 * Shows one notepad entry in the "MainDialogHost" dialog and offers close, cancel-top, edit and
 * delete actions on it. On load and on cancel-top, the service call runs on a queued work item off
 * the UI thread. The busy indicator, error reporting and view-model updates are then marshalled
 * back through Dispatcher.Invoke. Actions that change the list close the dialog and call the
 * owning NotepadMainPage to refresh or edit. Delete hands the dialog itself to the page's Del, and
 * the public CloseAndMainRefresh lets outside code close the dialog and reload the page.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using SeldaTro.Support;
using Valnetia.Skin.Windows.Controls;
using Valnetia.SDK.Future;
using Valnetia.Support;
using Valnetia.ViewModels.MyApp.Note;
using ButtonBase = System.Windows.Controls.Primitives.ButtonBase;

namespace Valnetia.Pages.MyApp.Note
{
    /// <summary>
    /// NoteInfoDialog.xaml 的交互逻辑
    /// </summary>
    public partial class NoteInfoDialog : Border
    {
        /// <summary>
        /// Owning page, kept for refresh, edit and delete after the dialog acts.
        /// </summary>
        private NotepadMainPage noteMainPage;

        public NoteInfoDialog(NotepadMainPage noteMainPage)
        {
            InitializeComponent();
            this.noteMainPage = noteMainPage;
        }

        private void NoteInfoDialog_OnLoaded(object sender, RoutedEventArgs e)
        {
            // The view model is read here on the UI thread because DataContext is a dependency
            // property and cannot be read from the worker thread.
            NotepadInfoViewModel notepadInfoViewModel = DataContext as NotepadInfoViewModel;
            BusyIndicator.Show();
            FutureUtils.QueueWorkItem(() =>
            {
                var result = GBiz.NotepadService.GetDetail(notepadInfoViewModel.Id);

                // The indicator is hidden before Flag is checked, so it goes away on both success
                // and failure.
                Dispatcher.Invoke(() =>
                {
                    BusyIndicator.Hide();
                });

                if (!result.Flag)
                {

                    Dispatcher.Invoke(() =>
                    {
                        UIHelper.HandleRemoteResult(result);
                    });

                    return;
                }

                var noteVo = result.Data;

                Dispatcher.Invoke(() =>
                {
                    notepadInfoViewModel.Id = noteVo.Id;

                    notepadInfoViewModel.Id = noteVo.Id;
                    notepadInfoViewModel.UserId = noteVo.UserId;
                    notepadInfoViewModel.UserName = noteVo.UserName;
                    notepadInfoViewModel.Title = noteVo.Title;
                    notepadInfoViewModel.Content = noteVo.Content;
                    // Nullable Top and Myself fall back to 0 when the detail leaves them unset.
                    notepadInfoViewModel.Top = noteVo.Top ?? 0;
                    notepadInfoViewModel.Myself = noteVo.Myself ?? 0;
                    notepadInfoViewModel.AddTime = noteVo.AddTime;
                });
            }, priority: WorkItemPriority.AboveNormal);
        }

        /// <summary>
        /// 关闭按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            DialogHost.Hide("MainDialogHost");
        }

        private void BtnCancelTop_Click(object sender, RoutedEventArgs e)
        {
            NotepadInfoViewModel notepadInfoViewModel = DataContext as NotepadInfoViewModel;
            BusyIndicator.Show();
            FutureUtils.QueueWorkItem(() =>
            {
                var result = GBiz.NotepadService.CancelTop(notepadInfoViewModel.Id);

                Dispatcher.Invoke(() =>
                {
                    BusyIndicator.Hide();
                });

                if (!result.Flag)
                {

                    Dispatcher.Invoke(() =>
                    {
                        UIHelper.HandleRemoteResult(result);
                    });

                    return;
                }

                // On success, a toast is shown, the dialog closes and the page reloads so its list
                // reflects the cleared top flag.
                Dispatcher.Invoke(() =>
                {
                    Growl.Success("取消置顶成功");
                    DialogHost.Hide("MainDialogHost");
                    noteMainPage.RefreshData();
                });
            }, priority: WorkItemPriority.AboveNormal);
        }

        private void BtnEdit_Click(object sender, RoutedEventArgs e)
        {
            NotepadInfoViewModel notepadInfoViewModel = DataContext as NotepadInfoViewModel;
            DialogHost.Hide("MainDialogHost");
            // Editing works on the view model's Notepad object rather than its Id.
            noteMainPage.Edit(notepadInfoViewModel.Notepad);
        }

        private void BtnDelete_Click(object sender, RoutedEventArgs e)
        {
            NotepadInfoViewModel notepadInfoViewModel = DataContext as NotepadInfoViewModel;
            // Unlike edit, delete leaves the dialog open and passes it to the page, so the page
            // can close it afterwards.
            noteMainPage.Del(this, notepadInfoViewModel.Notepad);
        }

        /// <summary>
        /// Same close-then-reload pair as a successful cancel-top.
        /// </summary>
        public void CloseAndMainRefresh()
        {
            DialogHost.Hide("MainDialogHost");
            noteMainPage.RefreshData();
        }
    }
}
