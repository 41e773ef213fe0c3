/*
 * Drives a dialog for creating or editing a notepad entry. The owning page first calls PrepareAdd
 * or PrepareEdit to set the heading and reset the bound NotepadDetailViewModel, then shows the
 * dialog. On load, an entry with an Id is fetched on a queued work item, and its fields are copied
 * into the view model and the rich text box on the dispatcher. An entry without an Id starts
 * empty. Saving validates the title and plain-text body, then calls AddNotepad or EditNotepad off
 * the UI thread, and on success hides the dialog and has the owning page reload through
 * RefreshData.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Animation;
using SeldaTro.Support;
using Valnetia.Skin.Windows.Controls;
using Valnetia.SDK.Future;
using Valnetia.Support;
using Valnetia.ViewModels.MyApp.Note;
using ButtonBase = System.Windows.Controls.Primitives.ButtonBase;
using RBO = SeldaTro.Model.Remote.RBO;

namespace Valnetia.Pages.MyApp.Note
{
    /// <summary>
    /// NoteDetailDialog.xaml 的交互逻辑
    /// </summary>
    public partial class NoteDetailDialog : Border
    {
        /// <summary>
        /// Owning list page, kept so that a successful save can call its RefreshData to reload the
        /// list.
        /// </summary>
        private NotepadMainPage noteMainPage;

        /// <summary>
        /// Stops BtnSave_Click from sending a second request while one is pending. Every validation
        /// or remote failure path sets it back to false.
        /// </summary>
        private bool saving;

        public NoteDetailDialog(NotepadMainPage noteMainPage)
        {
            InitializeComponent();
            this.noteMainPage = noteMainPage;
        }

        private void NoteDetailDialog_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Cleared on every load because the page reuses one dialog instance and the success
            // paths of BtnSave_Click leave the flag set.
            saving = false;
            NotepadDetailViewModel notepadDetailViewModel = DataContext as NotepadDetailViewModel;

            // Empties the rich text box first, so text from a previously shown entry does not stay
            // visible while a detail loads or when adding.
            TextRange textRange = new TextRange(RtbContent.Document.ContentStart, RtbContent.Document.ContentEnd);
            textRange.Text = "";
            // A non-blank Id means the dialog was opened through PrepareEdit; otherwise only the
            // title box is focused.
            if (!string.IsNullOrWhiteSpace(notepadDetailViewModel.Id))
            {
                BusyIndicator.Show();
                // The remote call runs on a queued work item to keep the UI thread free, and every
                // UI access inside it goes back through Dispatcher.Invoke.
                FutureUtils.QueueWorkItem(() =>
                {
                    var result = GBiz.NotepadService.GetDetail(notepadDetailViewModel.Id);

                    Dispatcher.Invoke(() =>
                    {
                        // Hidden before the result is checked, so the indicator goes away on both
                        // failure and success.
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
                        // Nullable Top and Myself from the server become 0 when absent.
                        notepadDetailViewModel.Id = noteVo.Id;
                        notepadDetailViewModel.Title = noteVo.Title;
                        notepadDetailViewModel.Content = noteVo.Content;
                        notepadDetailViewModel.Top = noteVo.Top ?? 0;
                        notepadDetailViewModel.Myself = noteVo.Myself ?? 0;
                        notepadDetailViewModel.AddTime = noteVo.AddTime;

                        // Setting Text on a TextRange that spans the whole document replaces all
                        // existing blocks with the plain-text body.
                        textRange = new TextRange(RtbContent.Document.ContentStart, RtbContent.Document.ContentEnd);
                        textRange.Text = noteVo.Content;

                        TxtTitle.Focus();
                    });
                }, priority: WorkItemPriority.AboveNormal);
            }
            else
            {
                TxtTitle.Focus();
            }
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

        /// <summary>
        /// 取消按钮点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogHost.Hide("MainDialogHost");
        }

        /// <summary>
        /// 保存按钮点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnSave_Click(object sender, RoutedEventArgs e)
        {
            if (saving)
            {
                return;
            }
            saving = true;
            NotepadDetailViewModel notepadDetailViewModel = DataContext as NotepadDetailViewModel;

            string title = notepadDetailViewModel.Title;
            var flow = RtbContent.Document;
            TextRange textRange = new TextRange(flow.ContentStart, flow.ContentEnd);
            // TextRange.Text over a FlowDocument ends with a paragraph break, so one trailing CRLF
            // is stripped. For example, a body typed as "abc" reads back as "abc\r\n" and is sent
            // as "abc".
            var content = textRange.Text;

            if (content != null && content.EndsWith("\r\n"))
            {
                content = content.Substring(0, content.Length - 2);
            }

            // Validation runs before any remote call. Each rejection resets saving so the user can
            // correct the input and press Save again.
            if (string.IsNullOrWhiteSpace(title))
            {
                Growl.Error("主题不能为空");
                saving = false;
                return;
            }


            // A body made only of spaces or line breaks is rejected as well, since
            // IsNullOrWhiteSpace treats CR and LF as white space.
            if (string.IsNullOrWhiteSpace(content))
            {
                Growl.Error("正文不能为空");
                saving = false;
                return;
            }


            // A blank Id selects AddNotepad, otherwise EditNotepad is called with the Id. title
            // and content are captured as locals before queuing, so the worker never reads the
            // controls.
            if (string.IsNullOrWhiteSpace(notepadDetailViewModel.Id))
            {
                BusyIndicator.Show();
                FutureUtils.QueueWorkItem(() =>
                {
                    RBO.NotepadVo notepadVo = new RBO.NotepadVo();
                    notepadVo.Content = content;
                    notepadVo.Title = title;
                    notepadVo.Top = notepadDetailViewModel.Top;
                    notepadVo.Myself = notepadDetailViewModel.Myself;

                    var result = GBiz.NotepadService.AddNotepad(notepadVo);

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
                        // Reset on the worker thread so that a failed add can be retried.
                        saving = false;
                        return;
                    }

                    Dispatcher.Invoke(() =>
                    {
                        // On success the dialog closes and the page reloads its list from page
                        // one.
                        DialogHost.Hide("MainDialogHost");
                        Growl.Success("新增成功");
                        noteMainPage.RefreshData();
                    });
                }, priority: WorkItemPriority.AboveNormal);
            }
            else
            {

                if (string.IsNullOrWhiteSpace(notepadDetailViewModel.Id))
                {
                    Growl.Error("记事本ID不能为空");
                    saving = false;
                    return;
                }

                BusyIndicator.Show();
                FutureUtils.QueueWorkItem(() =>
                {
                    RBO.NotepadVo notepadVo = new RBO.NotepadVo();
                    notepadVo.Id = notepadDetailViewModel.Id;
                    notepadVo.Content = content;
                    notepadVo.Title = title;
                    notepadVo.Top = notepadDetailViewModel.Top;
                    notepadVo.Myself = notepadDetailViewModel.Myself;

                    var result = GBiz.NotepadService.EditNotepad(notepadVo);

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
                        saving = false;
                        return;
                    }

                    Dispatcher.Invoke(() =>
                    {
                        DialogHost.Hide("MainDialogHost");
                        Growl.Success("修改成功");
                        noteMainPage.RefreshData();
                    });
                }, priority: WorkItemPriority.AboveNormal);
            }
        }

        /// <summary>
        /// 准备添加
        /// </summary>
        public void PrepareAdd()
        {
            // Reset is called on the shared view model because the page reuses one dialog instance
            // for both add and edit.
            TblTitle.Text = "新增记事本";
            (DataContext as NotepadDetailViewModel).Reset();
        }

        /// <summary>
        /// 准备编辑
        /// </summary>
        /// <param name="notepadViewModel"></param>
        public void PrepareEdit(NotepadViewModel notepadViewModel)
        {
            TblTitle.Text = "编辑记事本";
            NotepadDetailViewModel notepadDetailViewModel = DataContext as NotepadDetailViewModel;
            notepadDetailViewModel.Reset();
            // Only the Id is copied; the full detail is fetched from the service in
            // NoteDetailDialog_OnLoaded.
            notepadDetailViewModel.Id = notepadViewModel.Id;
        }

        private void TxtBlkOnlySeft_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Clicking the label text toggles the checkbox. A null state counts as unchecked, so
            // it becomes true.
            CboSeft.IsChecked = !(CboSeft.IsChecked ?? false);
        }

        private void TxtBlkTop_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            CboTop.IsChecked = !(CboTop.IsChecked ?? false);
        }
    }
}
