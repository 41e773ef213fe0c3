/*
 * Drives a contacts page with a group list beside a paged contacts grid, plus dialogs for adding,
 * editing, moving and deleting entries and groups. On load, groups are fetched on a worker thread
 * and the list is rebuilt. Setting the selected item then raises SelectionChanged, which stores
 * the group as the filter and calls RefreshData to fetch page 1. Scrolling the grid to its bottom
 * calls RefreshPageData, which appends later pages until an empty page clears canRefreshPage;
 * RefreshData sets it again. Remote results return to the UI thread through Dispatcher.Invoke, and
 * list and filter state live in the PhoneBookMainViewModel taken from DataContext.
 */
using SeldaTro.Support;
using SeldaTro.Model.Vo;
using Valnetia.SDK.Future;
using Valnetia.Skin.Helper;
using Valnetia.Skin.Windows.Controls;
using Valnetia.ViewModels.MyApp.Contacts;
using Microsoft.Win32;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Valnetia.Support;

namespace Valnetia.Pages.MyApp.Contacts
{
    /// <summary>
    /// PhoneBookMainPage.xaml 的交互逻辑
    /// </summary>
    public partial class PhoneBookMainPage : Border
    {
        //对话框
        private PhoneBookDetailDialog phoneBookDetailDialog;
        private PhoneBookGroupDetailDialog phoneBookGroupDetailDialog;

        /// <summary>
        /// Like the two detail dialogs above, these are created on first use and reused, each
        /// constructed with this page; their data is assigned just before each show, so a reused
        /// instance always reflects the current selection.
        /// </summary>
        private PhoneBookMoveDialog phoneBookMoveDialog;
        private PhoneBookDeleteBatchDialog phoneBookDeleteBatchDialog;
        private PhoneBookDeleteDialog phoneBookDeleteDialog;
        private PhoneBookGroupDeleteDialog phoneBookGroupDeleteDialog;

        /// <summary>
        /// 列表滚动条
        /// </summary>
        private ScrollViewer dataGridScrollViewer;

        /// <summary>
        /// 是否可以刷新页面并加载下一页
        /// </summary>
        private bool canRefreshPage = true;

        /// <summary>
        /// 构造函数
        /// </summary>
        public PhoneBookMainPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Contacts are not fetched here directly: they load through the selection change that
        /// RefreshGroupData causes when it reselects a group.
        /// </summary>
        private void PhoneBookMain_OnLoaded(object sender, RoutedEventArgs e)
        {     
            RefreshGroupData();
        }

        /// <summary>
        /// 刷新分组数据
        /// </summary>
        public void RefreshGroupData()
        {
            // Read on the UI thread before queuing, because DataContext is a dependency property
            // and cannot be read from the worker thread.
            var phoneBookMainViewModel = (this.DataContext as PhoneBookMainViewModel);
            BusyIndicator.Show();
            //获取分组数据
            FutureUtils.QueueWorkItem(() =>
            {
                // Runs on the worker thread, so the blocking service call does not freeze the
                // page.
                var bizVo = GBiz.PhoneBookGroupService.SimpleList();
                // Hidden before Flag is checked, so the indicator is cleared on failure as well as
                // on success.
                this.Dispatcher.Invoke(() => { BusyIndicator.Hide(); });
                //错误提示
                if (!bizVo.Flag)
                {
                    this.Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(bizVo));
                    return;
                }
                var phoneBookGroupVoList = bizVo.Data;
                this.Dispatcher.Invoke(() =>
                {
                    // Clearing drops the selected item, which raises SelectionChanged with no
                    // added items, so no contact query runs until the reselection below.
                    phoneBookMainViewModel.PhoneBookGroups.Clear();
                    var defaultGroup = new PhoneBookGroupViewModel();
                    defaultGroup.Id = 0;
                    defaultGroup.Name = "未分组";
                    defaultGroup.Sequence = 0;
                    // Enabled is false only for this placeholder and true for every group that
                    // comes from the service.
                    defaultGroup.Enabled = false;
                    // When the service returns null Data, the list stays empty, without even the
                    // placeholder, and the lookup below finds nothing.
                    if (phoneBookGroupVoList != null)
                    {
                        //初始化存放列表
                        phoneBookMainViewModel.PhoneBookGroups.Add(defaultGroup);
                        foreach (var phoneBookGroupVo in phoneBookGroupVoList)
                        {
                            var phoneBookGroup = new PhoneBookGroupViewModel();
                            // A null Id becomes 0, the same Id as the placeholder, so the
                            // FirstOrDefault lookup below would match the placeholder first.
                            phoneBookGroup.Id = phoneBookGroupVo.Id.GetValueOrDefault();
                            phoneBookGroup.Name = phoneBookGroupVo.Name;
                            phoneBookGroup.Sequence = phoneBookGroupVo.Sequence.GetValueOrDefault();
                            phoneBookGroup.AddTime = phoneBookGroupVo.AddTime;
                            phoneBookGroup.Enabled = true;
                            phoneBookMainViewModel.PhoneBookGroups.Add(phoneBookGroup);
                        }
                    }
                    // Reselects the group that was filtered before the rebuild; for example, with
                    // SearchPhoneBookGroupId 0 the placeholder is selected. The items are new
                    // objects, so setting SelectedItem raises SelectionChanged, which reloads the
                    // contacts; a null match selects nothing and no reload happens.
                    var selectedPhoneBookGroup = phoneBookMainViewModel.PhoneBookGroups.FirstOrDefault(x => x.Id == phoneBookMainViewModel.SearchPhoneBookGroupId);
                    ListBoxPhoneBookGroup.SelectedItem = selectedPhoneBookGroup;
                });
            },WorkItemPriority.Normal);
        }

        /// <summary>
        /// 刷新数据
        /// </summary>
        public void RefreshData()
        {
            var phoneBookMainViewModel = (this.DataContext as PhoneBookMainViewModel);
            // Every new search starts again from page 1, and RefreshPageData counts up from here.
            var pageIndex = phoneBookMainViewModel.PageIndex = 1;
            var pageSize = phoneBookMainViewModel.PageSize;
            // Re-enables scroll loading that an earlier empty page may have turned off.
            canRefreshPage = true;
            // The filters are copied on the UI thread, so edits made while the request runs do not
            // change it.
            var keyword = phoneBookMainViewModel.Keyword;
            var searchPhoneBookGroupId = phoneBookMainViewModel.SearchPhoneBookGroupId;
            BusyIndicator.Show();
            FutureUtils.QueueWorkItem(() => {
                var bizVo = GBiz.PhoneBookService.GetAllByPage(keyword, searchPhoneBookGroupId, pageIndex, pageSize);
                this.Dispatcher.Invoke(() => { BusyIndicator.Hide(); });
                //错误提示
                if (!bizVo.Flag)
                {
                    this.Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(bizVo));
                    return;
                }
                var phoneBookVoList = bizVo.Data;
                this.Dispatcher.Invoke(() =>
                {
                    // On failure the method returns before this point, so the old rows stay
                    // visible.
                    phoneBookMainViewModel.PhoneBooks.Clear();
                    if (phoneBookVoList != null && phoneBookVoList.Count > 0)
                    {
                        foreach (var phoneBookVo in phoneBookVoList)
                        {
                            var phoneBook = new PhoneBookViewModel();
                            phoneBook.Id = phoneBookVo.Id.GetValueOrDefault();
                            phoneBook.ContactName = phoneBookVo.ContactName;
                            phoneBook.ContactPhone = phoneBookVo.ContactPhone;
                            // A missing gender is stored as 1.
                            phoneBook.Gender = phoneBookVo.Gender ?? 1;
                            phoneBook.Address = phoneBookVo.Address;
                            phoneBook.Remark = phoneBookVo.Remark;
                            phoneBook.PhoneBookGroupId = phoneBookVo.PhoneBookGroupId.GetValueOrDefault();
                            phoneBook.PhoneBookGroupName = phoneBookVo.PhoneBookGroupName;
                            phoneBook.WorkerId = phoneBookVo.WorkerId;
                            phoneBook.WorkerName = phoneBookVo.WorkerName;
                            phoneBookMainViewModel.PhoneBooks.Add(phoneBook);
                        }
                        // Scrolling back to the top applies only when rows came back, so the new
                        // first page is shown from its start.
                        this.GetDataGridScrollViewer().ScrollToTop();
                    }
                    //刷新全选状态
                    phoneBookMainViewModel.RefreshAllCheck();
                });
            });
        }

        /// <summary>
        /// 获取数据表格滚动条
        /// </summary>
        private ScrollViewer GetDataGridScrollViewer()
        {
            // The DataGrid's inner ScrollViewer exists only once its template is applied, so it is
            // looked up on first use and cached. A null result is not cached and is looked up
            // again on the next call.
            if (dataGridScrollViewer == null)
            {
                dataGridScrollViewer = VisualHelper.GetChild<ScrollViewer>(DgPhoneBooks);
            }
            return dataGridScrollViewer;
        }

        /// <summary>
        /// 返回应用向导页
        /// </summary>
        private void BtnReturn_OnClick(object sender, RoutedEventArgs e)
        {
            UIPage.GoToPage("/Pages/MyApp/MyAppGuidePage.xaml", null);
        }

        /// <summary>
        /// 选择分组
        /// </summary>
        private void ListBoxPhoneBookGroup_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // AddedItems is empty when the selection is cleared, for example when RefreshGroupData
            // clears the list, so no query runs in that case.
            if (e.AddedItems != null && e.AddedItems.Count > 0)
            {
                var phoneBookMainViewModel = this.DataContext as PhoneBookMainViewModel;
                var phoneBookGroup = e.AddedItems[0] as PhoneBookGroupViewModel;
                // Stored before RefreshData because RefreshData reads the filter from the view
                // model, not from this event.
                phoneBookMainViewModel.SearchPhoneBookGroupId = phoneBookGroup.Id;
                RefreshData();
            }
        }

        /// <summary>
        /// 添加通信录
        /// </summary>
        private void BtnAdd_Click(object sender, RoutedEventArgs e)
        {
            // The same dialog instance serves both add and edit; BtnEdit_Click creates it the same
            // way if this runs second.
            if (phoneBookDetailDialog == null)
            {
                phoneBookDetailDialog = new PhoneBookDetailDialog(this);
            }
            phoneBookDetailDialog.PrepareAdd();
            DialogHost.Show(phoneBookDetailDialog);
        }

        /// <summary>
        /// 导出excel
        /// </summary>
        private void BtnExportExcel_Click(object sender, RoutedEventArgs e)
        {
            var saveFileDialog = new SaveFileDialog();
            saveFileDialog.Filter = "files(*.xls)|*.xls";
            saveFileDialog.FileName = "PhoneBook.xls";
            // ShowDialog returns a nullable bool, and only true, a confirmed file name, proceeds;
            // false or null means the dialog was cancelled.
            bool? result = saveFileDialog.ShowDialog();
            if (result == true)
            {
                var phoneBookMainViewModel = (this.DataContext as PhoneBookMainViewModel);
                // The export uses the current keyword and group filter, not the pages loaded in
                // the grid, and the values are copied here on the UI thread.
                var keyword = phoneBookMainViewModel.Keyword;
                var searchPhoneBookGroupId = phoneBookMainViewModel.SearchPhoneBookGroupId;
                var saveFileName = saveFileDialog.FileName;
                var task = Task.Run(() =>
                {
                    return GBiz.PhoneBookService.Export(keyword, searchPhoneBookGroupId, saveFileName);
                });
                BusyIndicator.Show();
                // FromCurrentSynchronizationContext is taken on the UI thread here, so the
                // continuation runs there and can hide the indicator and show messages directly.
                task.ContinueWith(task1 =>
                {
                    BusyIndicator.Hide();
                    if (task1.IsCompleted)
                    {
                        var bizVo = task1.Result;
                        if (!bizVo.Flag)
                        {
                            UIHelper.HandleRemoteResult(bizVo);
                            return;
                        }
                        Growl.Success("导出成功");
                    }
                }, TaskScheduler.FromCurrentSynchronizationContext());
            }
        }

        /// <summary>
        /// 搜索
        /// </summary>
        private void BtnSearch_Click(object sender, RoutedEventArgs e)
        {
            RefreshData();
        }

        /// <summary>
        /// 数据表格滚动变化
        /// </summary>
        private void DataGrid_OnScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            var scrollViewer = e.OriginalSource as ScrollViewer;
            // Loads more only when the grid moved vertically and reached its exact bottom; for
            // example, with ScrollableHeight 400, an offset of 400 loads the next page. Horizontal
            // scrolls have VerticalChange 0 and are ignored, and canRefreshPage stops loading once
            // the data runs out.
            if (e.VerticalChange != 0 && e.VerticalOffset == scrollViewer.ScrollableHeight && canRefreshPage)
            {
                RefreshPageData();
            }
        }

        /// <summary>
        /// 加载下一页数据
        /// </summary>
        private void RefreshPageData()
        {
            var phoneBookMainViewModel = (this.DataContext as PhoneBookMainViewModel);
            // The index is raised in the view model before the request, so after RefreshData the
            // first bottom reached asks for page 2, then 3. A failed request still leaves the
            // index advanced.
            var pageIndex = phoneBookMainViewModel.PageIndex += 1;
            var pageSize = phoneBookMainViewModel.PageSize;
            var keyword = phoneBookMainViewModel.Keyword;
            var searchPhoneBookGroupId = phoneBookMainViewModel.SearchPhoneBookGroupId;
            FutureUtils.QueueWorkItem(() => {
                var bizVo = GBiz.PhoneBookService.GetAllByPage(keyword, searchPhoneBookGroupId, pageIndex, pageSize);
                //错误提示
                if (!bizVo.Flag)
                {
                    this.Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(bizVo));
                    return;
                }
                var phoneBookVoList = bizVo.Data;
                if (phoneBookVoList == null || phoneBookVoList.Count == 0)
                {
                    // Set from the worker thread; it stays false until RefreshData resets it, so
                    // further scrolling makes no more requests.
                    canRefreshPage = false;
                    return;
                }
                this.Dispatcher.Invoke(() =>
                {
                    foreach (var phoneBookVo in phoneBookVoList)
                    {
                        // Rows are appended without clearing or scrolling, so the user's position
                        // in the grid is kept.
                        phoneBookMainViewModel.PhoneBooks.Add(new PhoneBookViewModel
                        {
                            Id = phoneBookVo.Id.GetValueOrDefault(),
                            ContactName = phoneBookVo.ContactName,
                            ContactPhone = phoneBookVo.ContactPhone,
                            Gender = phoneBookVo.Gender ?? 1,
                            Address = phoneBookVo.Address,
                            Remark = phoneBookVo.Remark,
                            PhoneBookGroupId = phoneBookVo.PhoneBookGroupId.GetValueOrDefault(),
                            PhoneBookGroupName = phoneBookVo.PhoneBookGroupName,
                            WorkerId = phoneBookVo.WorkerId,
                            WorkerName = phoneBookVo.WorkerName
                        });
                    }
                    //刷新全选状态
                    phoneBookMainViewModel.RefreshAllCheck();
                });
            });
        }

        /// <summary>
        /// 编辑通信录
        /// </summary>
        private void BtnEdit_Click(object sender, RoutedEventArgs e)
        {
            // The button sits in a grid row, so its DataContext is that row's PhoneBookViewModel.
            var phoneBookViewModel = (sender as Button).DataContext as PhoneBookViewModel;
            if (phoneBookDetailDialog == null)
            {
                phoneBookDetailDialog = new PhoneBookDetailDialog(this);
            }
            phoneBookDetailDialog.PrepareEdit(phoneBookViewModel);
            DialogHost.Show(phoneBookDetailDialog);
        }

        /// <summary>
        /// 移动到指定分组
        /// </summary>
        private void BtnPhoneBookMove_Click(object sender, RoutedEventArgs e)
        {
            if (phoneBookMoveDialog == null)
            {
                phoneBookMoveDialog = new PhoneBookMoveDialog(this);
            }
            var phoneBookMoveViewModel = phoneBookMoveDialog.DataContext as PhoneBookMoveViewModel;
            // Cleared before the selection check, so an empty selection also leaves the dialog's
            // list empty.
            phoneBookMoveViewModel.ChoosePhoneBooks.Clear();
            // Only rows already loaded into the grid can be checked, so later unloaded pages are
            // never included.
            var chooosePhoneBooks = (this.DataContext as PhoneBookMainViewModel).PhoneBooks.Where(x => x.IsChecked).ToList();
            if (chooosePhoneBooks ==null || chooosePhoneBooks.Count==0)
            {
                Growl.Error("必须至少选择一个通信录");
                return;
            }
            foreach (var chooosePhoneBook in chooosePhoneBooks)
            {
                phoneBookMoveViewModel.ChoosePhoneBooks.Add(chooosePhoneBook);
            }
            DialogHost.Show(phoneBookMoveDialog);
        }

        /// <summary>
        /// 删除通信录
        /// </summary>
        private void BtnDel_Click(object sender, RoutedEventArgs e)
        {
            if (phoneBookDeleteDialog == null)
            {
                phoneBookDeleteDialog = new PhoneBookDeleteDialog(this);
            }
            var phoneBookViewModel = (sender as Button).DataContext as PhoneBookViewModel;
            // The dialog is bound to the row's own view model object.
            phoneBookDeleteDialog.DataContext = phoneBookViewModel;
            DialogHost.Show(phoneBookDeleteDialog);
        }

        /// <summary>
        /// 批量删除通信录
        /// </summary>
        private void BtnDelBatch_Click(object sender, RoutedEventArgs e)
        {
            if (phoneBookDeleteBatchDialog == null)
            {
                phoneBookDeleteBatchDialog = new PhoneBookDeleteBatchDialog(this);
            }
            var chooosePhoneBooks = (this.DataContext as PhoneBookMainViewModel).PhoneBooks.Where(x => x.IsChecked).ToList();
            if (chooosePhoneBooks == null || chooosePhoneBooks.Count == 0)
            {
                Growl.Error("必须至少选择一个通信录");
                return;
            }
            // The dialog gets a List built at click time, so checking or unchecking rows
            // afterwards does not change what it holds.
            phoneBookDeleteBatchDialog.DataContext = chooosePhoneBooks;
            DialogHost.Show(phoneBookDeleteBatchDialog);
        }

        #region 分组处理

        /// <summary>
        /// 分组添加
        /// </summary>
        private void BtnAddGroup_OnClick(object sender, RoutedEventArgs e)
        {
            if (phoneBookGroupDetailDialog == null)
            {
                phoneBookGroupDetailDialog = new PhoneBookGroupDetailDialog(this);
            }
            phoneBookGroupDetailDialog.PrepareAdd();
            DialogHost.Show(phoneBookGroupDetailDialog);
        }

        /// <summary>
        /// 全选/取消全选
        /// </summary>
        private void BtnAllChk_OnClick(object sender, RoutedEventArgs e)
        {
            // Applies only to rows loaded so far.
            var chk = sender as CheckBox;
            foreach (var phoneBook in (this.DataContext as PhoneBookMainViewModel).PhoneBooks)
            {
                // An indeterminate (null) state counts as unchecked, so it clears every row.
                phoneBook.IsChecked = chk.IsChecked.HasValue ? chk.IsChecked.Value : false;
            }
        }

        /// <summary>
        /// 选择
        /// </summary>
        private void BtnChk_OnClick(object sender, RoutedEventArgs e)
        {
            (this.DataContext as PhoneBookMainViewModel).RefreshAllCheck();
        }

        /// <summary>
        /// 编辑分组
        /// </summary>
        private void BtnEditGroup_OnClick(object sender, RoutedEventArgs e)
        {
            if (phoneBookGroupDetailDialog == null)
            {
                phoneBookGroupDetailDialog = new PhoneBookGroupDetailDialog(this);
            }
            var btn = sender as Button;
            var phoneBookGroupViewModel = btn.DataContext as PhoneBookGroupViewModel;
            //隐藏菜单（父窗口）
            var radioBtn = btn.Tag as RadioButton;
            phoneBookGroupDetailDialog.PrepareEdit(phoneBookGroupViewModel);
            DialogHost.Show(phoneBookGroupDetailDialog);
            // Here the menu is closed after the dialog is shown, while the move and delete
            // handlers close it first.
            if (radioBtn != null)
            {
                radioBtn.IsChecked = false;
            }            
        }

        /// <summary>
        /// 上移
        /// </summary>
        private void BtnMoveUpGroup_OnClick(object sender, RoutedEventArgs e)
        {
            var btn = sender as Button;
            var phoneBookGroupViewModel = btn.DataContext as PhoneBookGroupViewModel;
            //隐藏菜单（父窗口）
            var radioBtn = btn.Tag as RadioButton;
            if (radioBtn!=null)
            {
                radioBtn.IsChecked = false;
            }
            // The move runs on a worker thread; the second argument is 0 here and 1 in
            // BtnMoveDownGroup_OnClick.
            FutureUtils.QueueWorkItem(() =>
            {
                var bizVo = GBiz.PhoneBookGroupService.Move(phoneBookGroupViewModel.Id, 0);
                this.Dispatcher.Invoke(() => { BusyIndicator.Hide(); });
                //错误提示
                if (!bizVo.Flag)
                {
                    this.Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(bizVo));
                    return;
                }
                // Reloading the groups also reselects the filtered group, which in turn reloads
                // the contacts through SelectionChanged.
                this.Dispatcher.Invoke(() =>
                {
                    //刷新数据
                    RefreshGroupData();
                });
            });
        }

        /// <summary>
        /// 删除分组
        /// </summary>
        private void BtnDeleteGroup_OnClick(object sender, RoutedEventArgs e)
        {
            var btn = sender as Button;
            var phoneBookGroupViewModel = btn.DataContext as PhoneBookGroupViewModel;
            //隐藏菜单（父窗口）
            var radioBtn = btn.Tag as RadioButton;
            if (radioBtn != null)
            {
                radioBtn.IsChecked = false;
            }
            if (phoneBookGroupDeleteDialog == null)
            {
                phoneBookGroupDeleteDialog = new PhoneBookGroupDeleteDialog(this);
            }
            // The dialog is bound to the group's own view model object.
            phoneBookGroupDeleteDialog.DataContext = phoneBookGroupViewModel;
            DialogHost.Show(phoneBookGroupDeleteDialog);
        }

        /// <summary>
        /// 下移
        /// </summary>
        private void BtnMoveDownGroup_OnClick(object sender, RoutedEventArgs e)
        {
            var btn = sender as Button;
            var phoneBookGroupViewModel = btn.DataContext as PhoneBookGroupViewModel;
            //隐藏菜单（父窗口）
            var radioBtn = btn.Tag as RadioButton;
            if (radioBtn != null)
            {
                radioBtn.IsChecked = false;
            }
            FutureUtils.QueueWorkItem(() =>
            {
                // Same flow as BtnMoveUpGroup_OnClick, with direction argument 1.
                var bizVo = GBiz.PhoneBookGroupService.Move(phoneBookGroupViewModel.Id, 1);
                this.Dispatcher.Invoke(() => { BusyIndicator.Hide(); });
                //错误提示
                if (!bizVo.Flag)
                {
                    this.Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(bizVo));
                    return;
                }
                this.Dispatcher.Invoke(() =>
                {
                    //刷新数据
                    RefreshGroupData();
                });
            });
        }

        #endregion

        /// <summary>
        /// Only Keyword is reset when the page unloads. SearchPhoneBookGroupId is kept, so the next
        /// load reselects the same group without the old search text.
        /// </summary>
        private void PhoneBookMainPage_OnUnloaded(object sender, RoutedEventArgs e)
        {
            (this.DataContext as PhoneBookMainViewModel).Keyword = null;
        }
    }
}
