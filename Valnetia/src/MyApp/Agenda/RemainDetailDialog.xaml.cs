/*
 * Code-behind for a dialog that adds or edits one reminder item. The opener calls PrepareAdd or
 * PrepareEdit, and PrepareEdit resets the view model and stores the item Id. On Loaded, a
 * non-empty Id makes a background work item fetch the detail and copy it into the view model and
 * rich text box on the UI thread. Save checks the text, builds a RemindVo from the view model, and
 * calls AddRemind when Id is empty or EditRemind otherwise. On success it closes MainDialogHost
 * and refreshes the owner page. The saving flag is shared by the UI thread and the worker and
 * blocks a second save while one is running.
 */
using System;
using SeldaTro.Service;
using SeldaTro.Support;
using Valnetia.SDK.Future;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;
using Valnetia.ViewModels.MyApp.Remind;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using SeldaTro.Model.Vo;

namespace Valnetia.Pages.MyApp.Agenda
{
    public partial class RemainDetailDialog
    {
        /// <summary>
        /// The page that opened the dialog. After a successful save it is refreshed only if it is a
        /// RemindMainListPage or a RemindMainCalendarPage; any other type is left alone.
        /// </summary>
        private object owner;
        /// <summary>
        /// Set at the start of a save and cleared on empty text or a failed service call. A
        /// successful save leaves it true because the dialog closes, and the next Loaded clears it.
        /// </summary>
        private bool saving;

        public RemainDetailDialog(object owner)
        {
            InitializeComponent();
            this.owner = owner;

            // The hour, minute and reminder combo sources are filled once per dialog instance, not
            // on each load.
            CboHour.ItemsSource = DataConstantService.HourDictionary;
            CboMinute.ItemsSource = DataConstantService.MinuteDictionary;
            CboRemindMinute.ItemsSource = DataConstantService.RemindPreHintTimeDictionary;
            CboRemindFrequency.ItemsSource = DataConstantService.RemindFrequencyDictionary;
        }

        private void RemainDetailDialog_OnLoaded(object sender, RoutedEventArgs e)
        {
            saving = false;

            // DataContext must already be a RemainDetailViewModel, because vm is used below
            // without a null check.
            RemainDetailViewModel vm = DataContext as RemainDetailViewModel;

            // The editor is cleared before the Id check, so an add starts blank and no text from
            // an earlier use of the same instance remains.
            TextRange textRange = new TextRange(RtbContent.Document.ContentStart, RtbContent.Document.ContentEnd);
            textRange.Text = "";

            if (string.IsNullOrWhiteSpace(vm.Id))
            {
                // 如果此时待办ID为空，表示为新增，不做数据初始化
                return;
            }

            // 如果此时有待办ID，则根据ID先查询待办事项数据
            BusyIndicator.Show();
            FutureUtils.QueueWorkItem(new Valnetia.SDK.Future.Action(() =>
            {
                BizVo<RemindVo> remindResult = GBiz.RemindService.GetDetail(vm.Id);

                // The busy indicator is hidden before Flag is checked, so it clears on failure
                // too. On failure the form keeps its reset values.
                Dispatcher.Invoke(() => BusyIndicator.Hide());

                if (!remindResult.Flag)
                {
                    return;
                }

                RemindVo remindVo = remindResult.Data;

                Dispatcher.Invoke(() =>
                {
                    vm.Id = remindVo.Id;
                    // Null fields fall back to fixed defaults: frequency 1, reminder minute 3,
                    // reminder off (0) and level 1.
                    vm.RemindFrequency = remindVo.RemindFrequency ?? 1;
                    vm.RemindMinute = remindVo.RemindMinute ?? 3;
                    vm.RemindOpen = remindVo.RemindOpen ?? 0;
                    vm.RemindLevel = remindVo.RemindLevel ?? 1;

                    // RegTime is read with DateTime.Parse, which throws on a string it cannot
                    // read. For example, "… 09:05" yields RegHour 9 and RegMinute 5 for the two
                    // combos.
                    DateTime regTime = DateTime.Parse(remindVo.RegTime);
                    vm.RegDate = regTime;
                    vm.RegHour = regTime.Hour;
                    vm.RegMinute = regTime.Minute;

                    textRange = new TextRange(RtbContent.Document.ContentStart, RtbContent.Document.ContentEnd);
                    textRange.Text = remindVo.Content;

                    // The level combo is synced by Tag rather than by binding, so it has to be
                    // refreshed after RemindLevel changes.
                    RefreshRemindLevel();
                });
            }), WorkItemPriority.High);
        }

        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            DialogHost.Hide("MainDialogHost");
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogHost.Hide("MainDialogHost");
        }

        private void BtnSave_Click(object sender, RoutedEventArgs e)
        {
            if (saving)
            {
                return;
            }

            saving = true;

            RemainDetailViewModel vm = DataContext as RemainDetailViewModel;
            var doc = RtbContent.Document;
            var range = new TextRange(doc.ContentStart, doc.ContentEnd);
            var text = range.Text;
            // The text of a FlowDocument ends with a paragraph break, so one typed line "abc"
            // reads as "abc\r\n". Only that trailing "\r\n" is removed.
            if (!string.IsNullOrWhiteSpace(text) && text.EndsWith("\r\n"))
            {
                text = text.Substring(0, text.Length - 2);
            }

            // Text that is empty or only whitespace is rejected, and saving is cleared so the user
            // can correct it and try again.
            if (string.IsNullOrWhiteSpace(text))
            {
                Growl.Error("代办内容不能为空");
                saving = false;
                return;
            }

            // An empty Id means the dialog is adding a new item; otherwise it edits an existing
            // one.
            if (string.IsNullOrWhiteSpace(vm.Id))
            {
                // ID为空表示为新增
                BusyIndicator.Show();
                FutureUtils.QueueWorkItem(new Valnetia.SDK.Future.Action(() =>
                {
                    RemindVo remindVo = new RemindVo();
                    // RegTime is built as "yyyy-MM-dd HH:mm" with hour and minute padded to two
                    // digits, so hour 9 and minute 5 give "… 09:05". This is the form the Loaded
                    // handler parses back.
                    string regDate = vm.RegDate.ToString("yyyy-MM-dd");
                    string regHour = vm.RegHour.ToString().PadLeft(2, '0');
                    string regMinute = vm.RegMinute.ToString().PadLeft(2, '0');

                    remindVo.Content = text;
                    remindVo.RemindOpen = vm.RemindOpen;
                    remindVo.RegTime = regDate + " " + regHour + ":" + regMinute;
                    remindVo.RemindLevel = vm.RemindLevel;
                    remindVo.RemindFrequency = vm.RemindFrequency;
                    remindVo.RemindMinute = vm.RemindMinute;

                    var bizVo = GBiz.RemindService.AddRemind(remindVo);

                    Dispatcher.Invoke(() => BusyIndicator.Hide());

                    if (!bizVo.Flag)
                    {
                        // HandleRemoteResult shows the failed result on the UI thread. saving
                        // itself is cleared from the worker thread.
                        Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(bizVo));
                        saving = false;
                        return;
                    }

                    Dispatcher.Invoke(() =>
                    {
                        DialogHost.Hide("MainDialogHost");
                        Growl.Success("新增成功");

                        // The owner is tested as a list page first and then as a calendar page.
                        // The return stops after the first match.
                        var mainListPage = owner as RemindMainListPage;
                        if (mainListPage != null)
                        {
                            // 刷新待办列表
                            mainListPage.RefreshData();
                            return;
                        }

                        var mainCalendarPage = owner as RemindMainCalendarPage;
                        if (mainCalendarPage != null)
                        {
                            // 刷新待办内容
                            mainCalendarPage.RefreshData();
                            return;
                        }
                    });
                }), WorkItemPriority.High);
            }
            else
            {
                BusyIndicator.Show();
                FutureUtils.QueueWorkItem(new Valnetia.SDK.Future.Action(() =>
                {
                    RemindVo remindVo = new RemindVo();

                    string regDate = vm.RegDate.ToString("yyyy-MM-dd");
                    string regHour = vm.RegHour.ToString().PadLeft(2, '0');
                    string regMinute = vm.RegMinute.ToString().PadLeft(2, '0');

                    remindVo.Id = vm.Id;
                    remindVo.Content = text;
                    remindVo.RemindOpen = vm.RemindOpen;
                    remindVo.RegTime = regDate + " " + regHour + ":" + regMinute;
                    remindVo.RemindLevel = vm.RemindLevel;
                    remindVo.RemindFrequency = vm.RemindFrequency;
                    remindVo.RemindMinute = vm.RemindMinute;

                    // The edit path mirrors the add path but also sends Id and calls EditRemind.
                    var bizVo = GBiz.RemindService.EditRemind(remindVo);

                    Dispatcher.Invoke(() => BusyIndicator.Hide());

                    if (!bizVo.Flag)
                    {
                        Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(bizVo));
                        saving = false;
                        return;
                    }

                    Dispatcher.Invoke(() =>
                    {
                        DialogHost.Hide("MainDialogHost");
                        Growl.Success("修改成功");

                        var mainListPage = owner as RemindMainListPage;
                        if (mainListPage != null)
                        {
                            // 刷新待办列表
                            mainListPage.RefreshData();
                            return;
                        }

                        var mainCalendarPage = owner as RemindMainCalendarPage;
                        if (mainCalendarPage != null)
                        {
                            // 刷新待办内容
                            mainCalendarPage.RefreshData();
                            return;
                        }
                    });
                }), WorkItemPriority.High);
            }
        }

        private void ChkRemindOpen_OnClick(object sender, RoutedEventArgs e)
        {
            CheckBox chk = sender as CheckBox;
            RemainDetailViewModel vm = DataContext as RemainDetailViewModel;

            // An indeterminate checkbox (IsChecked null) counts as off and maps to 0.
            vm.RemindOpen = chk.IsChecked.HasValue && chk.IsChecked.Value ? 1 : 0;
        }

        public void RefreshRemindLevel()
        {
            RemainDetailViewModel vm = DataContext as RemainDetailViewModel;

            // Each item must be a ComboBoxItem. A null Tag converts to 0. Every item whose Tag
            // equals RemindLevel is marked selected, which raises CboRemindLevel_SelectionChanged
            // and writes the same level back.
            foreach (var item in CboRemindLevel.Items)
            {
                ComboBoxItem cboItem = item as ComboBoxItem;

                int? tag = Convert.ToInt32(cboItem.Tag);

                if (vm.RemindLevel == tag)
                {
                    // 找到当前重要程度，设置为选中
                    cboItem.IsSelected = true;
                }
            }
        }

        public void PrepareAdd()
        {
            // Only the title is set here. Add mode depends on vm.Id being empty, and this method
            // does not set it.
            TblTitle.Text = @"新增待办事项";
        }

        public void PrepareEdit(RemainViewModel remainViewModel)
        {
            TblTitle.Text = @"编辑待办事项";

            RemainDetailViewModel vm = DataContext as RemainDetailViewModel;
            // Reset runs before Id is assigned, so fields left from an earlier use are cleared.
            // The rest of the item is fetched later in the Loaded handler.
            vm.Reset();

            vm.Id = remainViewModel.Id;
        }

        private void CboRemindLevel_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // AddedItems is empty when the selection is only cleared. Only the first added item is
            // used, and anything other than a ComboBoxItem is ignored.
            if (e.AddedItems != null && e.AddedItems.Count > 0)
            {
                RemainDetailViewModel vm = DataContext as RemainDetailViewModel;
                ComboBoxItem cboItem = e.AddedItems[0] as ComboBoxItem;

                if (cboItem != null)
                {
                    vm.RemindLevel = Convert.ToInt32(cboItem.Tag);
                }
            }
        }
    }
}
