/*
 * Shows a paged, searchable list of notepad entries and opens the add, edit, view and delete
 * dialogs over it. RefreshData reloads from page one and replaces the rows. Scrolling the grid to
 * its bottom calls RefreshPageData, which fetches the next page and appends it. Both fetch through
 * GBiz.NotepadService.GetAllByPage on a queued work item and apply the results on the dispatcher.
 * canRefreshPage is cleared once a page comes back empty and set again by the next full refresh,
 * and the dialogs are created on first use and then reused.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using SeldaTro.Model.Remote.RBO;
using SeldaTro.Support;
using Valnetia.Skin.Helper;
using Valnetia.Skin.Windows.Controls;
using Valnetia.SDK.Future;
using Valnetia.Support;
using Valnetia.ViewModels.MyApp.Note;
using Button = System.Windows.Controls.Button;
using ScrollChangedEventArgs = System.Windows.Controls.ScrollChangedEventArgs;
using ScrollViewer = System.Windows.Controls.ScrollViewer;
using DataGrid = System.Windows.Controls.DataGrid;
using DataGridRow = System.Windows.Controls.DataGridRow;
using DataGridCell = System.Windows.Controls.DataGridCell;

namespace Valnetia.Pages.MyApp.Note
{
    /// <summary>
    /// NotepadMainPage.xaml 的交互逻辑
    /// </summary>
    public partial class NotepadMainPage : Border
    {

        /// <summary>
        /// Created lazily and reused; the detail dialog receives this page so it can call
        /// RefreshData after saving.
        /// </summary>
        private NoteDetailDialog noteDetailDialog;
        private NoteInfoDialog noteInfoDialog;
        private NoteDeleteDialog noteDeleteDialog;

        /// <summary>
        /// True while more pages may exist. RefreshPageData clears it on an empty or null page, and
        /// RefreshData sets it again.
        /// </summary>
        bool canRefreshPage = true;

        public NotepadMainPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 页面载入完成事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void NoteMainPage_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Loads page one each time the page loads. Keyword is cleared on unload, so a later
            // visit starts with the unfiltered list.
            RefreshData();
        }

        #region 顶部按钮事件相关

        /// <summary>
        /// 返回按钮的点击事件
        /// </summary>
        /// <param name="sender">事件触发对象</param>
        /// <param name="e">点击时的传递的对象</param>
        private void BtnReturn_OnClick(object sender, RoutedEventArgs e)
        {
            UIPage.GoToPage("/Pages/MyApp/MyAppGuidePage.xaml");
        }

        /// <summary>
        /// 添加按钮点击事件
        /// </summary>
        /// <param name="sender">事件触发对象</param>
        /// <param name="e">点击时的传递的对象</param>
        private void BtnAdd_Click(object sender, RoutedEventArgs e)
        {
            if (noteDetailDialog == null)
            {
                noteDetailDialog = new NoteDetailDialog(this);
            }
            // PrepareAdd runs before Show so the heading and view model are reset before the
            // dialog's Loaded handler reads the Id.
            noteDetailDialog.PrepareAdd();
            DialogHost.Show(noteDetailDialog);
        }


        /// <summary>
        /// 搜索按钮的点击事件
        /// </summary>
        /// <param name="sender">事件触发对象</param>
        /// <param name="e">点击时的传递的对象</param>
        private void BtnSearch_Click(object sender, RoutedEventArgs e)
        {
            RefreshData();
        }


        /// <summary>
        /// 刷新数据
        /// </summary>
        public void RefreshData()
        {
            NoteMainViewModel noteMainViewModel = DataContext as NoteMainViewModel;

            var keyword = noteMainViewModel.Keyword;
            // PageIndex is set to 1 in the view model and the same value is captured, so the next
            // RefreshPageData increments it to request page 2.
            var pageIndex = noteMainViewModel.PageIndex = 1;
            var pageSize = noteMainViewModel.PageSize;
            // Re-enables loading more on scroll, since a new search may have more pages than the
            // previous one.
            canRefreshPage = true;

            BusyIndicator.Show();
            FutureUtils.QueueWorkItem(() =>
            {
                // Uses the captured keyword, page and size, so edits to the view model during the
                // request do not change it.
                var result = GBiz.NotepadService.GetAllByPage(keyword, pageIndex, pageSize);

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

                var notepadVoList = result.Data;
                Dispatcher.Invoke(() =>
                {
                    // Clearing happens only after a successful result, so a failed request leaves
                    // the old rows in place.
                    noteMainViewModel.Notepads.Clear();
                    if (notepadVoList != null && notepadVoList.Count > 0)
                    {
                        foreach (var notepadVo in notepadVoList)
                        {
                            NotepadViewModel notepadViewModel = new NotepadViewModel();
                            notepadViewModel.Id = notepadVo.Id;
                            notepadViewModel.Title = notepadVo.Title;
                            notepadViewModel.UserId = notepadVo.UserId;
                            notepadViewModel.UserName = notepadVo.UserName;
                            notepadViewModel.AddTime = notepadVo.AddTime;
                            notepadViewModel.Top = notepadVo.Top ?? 0;
                            notepadViewModel.Myself = notepadVo.Myself ?? 0;
                            noteMainViewModel.Notepads.Add(notepadViewModel);
                        }
                    }
                    // Returns the grid to its first row after the rows are replaced.
                    GetDataGridScrollViewer().ScrollToTop();
                });
            }, priority: WorkItemPriority.AboveNormal);
        }

        ScrollViewer dataGridScrollViewer = null;
        /// <summary>
        /// Finds the grid's inner ScrollViewer with VisualHelper.GetChild on the first call and
        /// caches it for later calls.
        /// </summary>
        private ScrollViewer GetDataGridScrollViewer()
        {
            if (dataGridScrollViewer == null)
            {
                dataGridScrollViewer = VisualHelper.GetChild<ScrollViewer>(DgNotes);
            }
            return dataGridScrollViewer;
        }

        private void DataGrid_OnScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            ScrollViewer scrollViewer = e.OriginalSource as System.Windows.Controls.ScrollViewer;
            // Only vertical movement is considered, so horizontal-only scrolling does not trigger
            // a fetch.
            if (e.VerticalChange != 0)
            {
                //e.VerticalOffset 当前滑块位置 
                //scrollViewer.ScrollableHeight 当前滚动条高度
                double currentScrollPosition = e.VerticalOffset;
                double scrollingRange = scrollViewer.ScrollableHeight;
                // Fetches the next page only when the offset equals ScrollableHeight exactly. For
                // example, with ScrollableHeight 500, an offset of 500 triggers a fetch and 499.5
                // does not.
                if (currentScrollPosition == scrollingRange && canRefreshPage)
                {
                    RefreshPageData();
                }
            }
        }

        private void RefreshPageData()
        {
            NoteMainViewModel noteMainViewModel = DataContext as NoteMainViewModel;
            var keyword = noteMainViewModel.Keyword;
            // The increment is stored before the request, so each later scroll asks for the
            // following page. With PageIndex at 1, this requests page 2.
            var pageIndex = noteMainViewModel.PageIndex += 1;
            var pageSize = noteMainViewModel.PageSize;

            // No busy indicator is shown here, and the fetched rows are appended instead of
            // replacing the list.
            FutureUtils.QueueWorkItem(() =>
            {
                var result = GBiz.NotepadService.GetAllByPage(keyword, pageIndex, pageSize);
                if (!result.Flag)
                {
                    Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(result));
                    return;
                }

                var notepadVoList = result.Data;
                // An empty or null page ends paging: canRefreshPage is cleared, so reaching the
                // bottom again sends no request until RefreshData runs.
                if (notepadVoList != null && notepadVoList.Count > 0)
                {
                    Dispatcher.Invoke(() =>
                    {
                        foreach (var notepadVo in notepadVoList)
                        {
                            noteMainViewModel.Notepads.Add(new NotepadViewModel
                            {
                                Id = notepadVo.Id,
                                Title = notepadVo.Title,
                                UserId = notepadVo.UserId,
                                UserName = notepadVo.UserName,
                                AddTime = notepadVo.AddTime,
                                Top = notepadVo.Top ?? 0,
                                Myself = notepadVo.Myself ?? 0
                            });
                        }
                    });
                }
                else
                {
                    canRefreshPage = false;
                }
            }, priority: WorkItemPriority.AboveNormal);
        }

        #endregion

        #region 内容区域

        private void BtnScan_Click(object sender, RoutedEventArgs e)
        {
            if (noteInfoDialog == null)
            {
                noteInfoDialog = new NoteInfoDialog(this);
            }

            // The clicked button's DataContext is the row's NotepadViewModel, and its fields are
            // copied into the view dialog's view model.
            NotepadViewModel notepadViewModel = ((Button)sender).DataContext as NotepadViewModel;


            NotepadInfoViewModel notepadInfoViewModel = noteInfoDialog.DataContext as NotepadInfoViewModel;
            notepadInfoViewModel.Id = notepadViewModel.Id;
            notepadInfoViewModel.Title = notepadViewModel.Title;
            notepadInfoViewModel.Content = notepadViewModel.Content;
            notepadInfoViewModel.Top = notepadViewModel.Top;
            notepadInfoViewModel.Myself = notepadViewModel.Myself;
            notepadInfoViewModel.AddTime = notepadViewModel.AddTime;
            // The row object itself is also kept on the info view model, next to the copied
            // fields.
            notepadInfoViewModel.Notepad = notepadViewModel;

            DialogHost.Show(noteInfoDialog);
        }
        #endregion


        #region 编辑、删除所需方法

        /// <summary>
        /// 删除记事本
        /// </summary>
        /// <param name="own"></param>
        /// <param name="notepadViewModel"></param>
        public void Del(object own, NotepadViewModel notepadViewModel)
        {
            if (noteDeleteDialog == null)
            {
                // Own and DataContext are replaced on every call, so the reused dialog acts on the
                // row passed in.
                noteDeleteDialog = new NoteDeleteDialog();
            }
            noteDeleteDialog.Own = own;
            noteDeleteDialog.DataContext = notepadViewModel;
            DialogHost.Show(noteDeleteDialog);
        }

        /// <summary>
        /// 编辑记事本
        /// </summary>
        /// <param name="notepad"></param>
        public void Edit(NotepadViewModel notepad)
        {
            if (noteDetailDialog == null)
            {
                noteDetailDialog = new NoteDetailDialog(this);
            }
            // PrepareEdit copies only the Id; the detail dialog loads the rest when it loads.
            noteDetailDialog.PrepareEdit(notepad);
            DialogHost.Show(noteDetailDialog);
        }
        #endregion

        /// <summary>
        /// Clears the search keyword when the page unloads, so the next load starts unfiltered.
        /// </summary>
        private void NotepadMainPage_OnUnloaded(object sender, RoutedEventArgs e)
        {
            (DataContext as NoteMainViewModel).Keyword = null;
        }
    }
}
