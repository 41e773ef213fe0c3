/*
 * Edits an existing reminder inside a dialog shown in the "MainDialogHost" host. When loaded, it
 * clears the rich text box and, if the bound view model carries an Id, fetches the reminder on a
 * worker thread and copies its fields into the view model on the UI thread. Saving checks the
 * content and the Id, builds a RemindVo with a formatted time string, and sends it from a worker
 * thread. On success it closes the dialog and refreshes the owner page. A saving flag blocks
 * double submission, and every UI update from worker code goes through Dispatcher.Invoke.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using SeldaTro.Model.Vo;
using SeldaTro.Service;
using SeldaTro.Support;
using Valnetia.SDK.Future;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;
using Valnetia.ViewModels.MyApp.Remind;

namespace Valnetia.Pages.MyApp.Agenda
{
    public partial class RemindEditDialog : Border
    {
        /// <summary>
        /// Page that opened the dialog; after a successful save it is refreshed if it is a
        /// RemindMainListPage or a RemindMainCalendarPage, and any other type gets no refresh.
        /// </summary>
        private object owner;
        /// <summary>
        /// True while a save is in flight, so repeated clicks on Save return early.
        /// </summary>
        private bool saving;

        public RemindEditDialog(object owner)
        {
            this.InitializeComponent();
            this.owner = owner;

            CboHour.ItemsSource = DataConstantService.HourDictionary;
            CboMinute.ItemsSource = DataConstantService.MinuteDictionary;
            CboRemindMinute.ItemsSource = DataConstantService.RemindPreHintTimeDictionary;
            CboRemindFrequency.ItemsSource = DataConstantService.RemindFrequencyDictionary;
        }

        private void RemainDetailDialog_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Reset on every load, so a reused dialog instance can save again after an earlier
            // successful save left the flag set.
            saving = false;
            RemainDetailViewModel viewModel = this.DataContext as RemainDetailViewModel;
            TextRange textRange = new TextRange(RtbContent.Document.ContentStart, RtbContent.Document.ContentEnd);
            textRange.Text = "";
            // Detail is fetched only when an Id is present, which PrepareEdit supplies; otherwise
            // the dialog opens with an empty editor.
            if (!string.IsNullOrWhiteSpace(viewModel.Id))
            {
                BusyIndicator.Show(null, null);
                FutureUtils.QueueWorkItem(() =>
                {
                    BizVo<RemindVo> bizVo = GBiz.RemindService.GetDetail(viewModel.Id);
                    this.Dispatcher.Invoke(() =>
                    {
                        BusyIndicator.Hide(null);
                    });
                    if (bizVo.Flag)
                    {
                        RemindVo remindVo = bizVo.Data;
                        this.Dispatcher.Invoke(() =>
                        {
                            viewModel.Id = remindVo.Id;
                            // Null fields from the service fall back to defaults, for example a
                            // missing frequency becomes 1 and a missing pre-remind minute becomes
                            // 3.
                            viewModel.RemindFrequency = remindVo.RemindFrequency ?? 1;
                            viewModel.RemindMinute = remindVo.RemindMinute ?? 3;
                            viewModel.RemindOpen = remindVo.RemindOpen ?? 0;
                            viewModel.RemindLevel = remindVo.RemindLevel ?? 1;
                            // The stored time string is split into date, hour and minute so the
                            // date picker and the two combo boxes can show it.
                            DateTime regTime = DateTime.Parse(remindVo.RegTime);
                            viewModel.RegDate = regTime;
                            viewModel.RegHour = regTime.Hour;
                            viewModel.RegMinute = regTime.Minute;
                            textRange = new TextRange(RtbContent.Document.ContentStart, RtbContent.Document.ContentEnd);
                            textRange.Text = remindVo.Content;
                            // Level selection is done by Tag matching rather than binding, so it
                            // has to be reapplied after RemindLevel changes.
                            RefreshRemindLevel();
                        });
                    }
                    else
                    {
                        this.Dispatcher.Invoke(() =>
                        {
                            // On a failed fetch the dialog is closed before the remote result is
                            // handled, so no half-filled form stays open.
                            DialogHost.Hide("MainDialogHost");
                            UIHelper.HandleRemoteResult(bizVo);
                        });
                    }
                });
            }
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
            RemainDetailViewModel viewModel = this.DataContext as RemainDetailViewModel;
            FlowDocument document = RtbContent.Document;
            TextRange textRange = new TextRange(document.ContentStart, document.ContentEnd);
            string content = textRange.Text;
            if (!string.IsNullOrWhiteSpace(content))
            {
                // FlowDocument text ends with a paragraph break, so "abc\r\n" becomes "abc" before
                // validation and storage.
                if (content.EndsWith("\r\n"))
                {
                    content = content.Substring(0, content.Length - 2);
                }
            }
            // Whitespace-only text is also rejected, and saving is cleared so the user can correct
            // it and retry.
            if (string.IsNullOrWhiteSpace(content))
            {
                Growl.Error("代办内容不能为空");
                saving = false;
                return;
            }
            if (string.IsNullOrWhiteSpace(viewModel.Id))
            {
                Growl.Error("待办事项ID不能为空");
                saving = false;
                return;
            }
            BusyIndicator.Show(null, null);
            FutureUtils.QueueWorkItem(() =>
            {
                RemindVo remindVo = new RemindVo();
                // Time is rebuilt as date, space and zero-padded hour:minute; hour 7 and minute 5
                // give "07:05" after the date.
                string regDate = viewModel.RegDate.ToString("yyyy-MM-dd");
                string regHour = viewModel.RegHour.ToString().PadLeft(2,'0');
                string regMinute = viewModel.RegMinute.ToString().PadLeft(2, '0');
                remindVo.Id = viewModel.Id;
                remindVo.Content = content;
                remindVo.RemindOpen = viewModel.RemindOpen;
                remindVo.RegTime = regDate + " " + regHour + ":" + regMinute;
                remindVo.RemindLevel = viewModel.RemindLevel;
                remindVo.RemindFrequency = viewModel.RemindFrequency;
                remindVo.RemindMinute = viewModel.RemindMinute;
                BizVo bizVo = GBiz.RemindService.EditRemind(remindVo);
                this.Dispatcher.Invoke(() =>
                {
                    BusyIndicator.Hide(null);
                });
                // On failure the flag is cleared from the worker thread and the dialog stays open
                // so the user can retry.
                if (!bizVo.Flag)
                {
                    this.Dispatcher.Invoke(() =>
                    {
                        return UIHelper.HandleRemoteResult(bizVo);
                    });
                    saving = false;
                    return;
                }

                this.Dispatcher.Invoke(() =>
                {
                    DialogHost.Hide("MainDialogHost");
                    Growl.Success("修改成功");
                    // Only the two known page types are refreshed; the calendar branch casts again
                    // with as instead of using a pattern variable.
                    if (owner is RemindMainListPage page)
                    {
                        page.RefreshData();
                    }
                    else if (owner is RemindMainCalendarPage)
                    {
                        RemindMainCalendarPage remindMainCalendarPage = owner as RemindMainCalendarPage;
                        remindMainCalendarPage.RefreshData();
                    }
                });
            });
        }

        private void ChkRemindOpen_OnClick(object sender, RoutedEventArgs e)
        {
            CheckBox checkBox = sender as CheckBox;
            RemainDetailViewModel remainDetailViewModel = this.DataContext as RemainDetailViewModel;
            // Maps the tri-state IsChecked to 1 or 0, so an indeterminate box counts as off.
            remainDetailViewModel.RemindOpen = (checkBox.IsChecked == true) ? 1 : 0;
        }

        /// <summary>
        /// Selects the combo item whose Tag, converted to an int, equals RemindLevel; if no Tag
        /// matches, the current selection stays as it is. Selecting an item raises
        /// CboRemindLevel_SelectionChanged, which writes the same value back.
        /// </summary>
        public void RefreshRemindLevel()
        {
            RemainDetailViewModel viewModel = this.DataContext as RemainDetailViewModel;
            foreach (object obj in CboRemindLevel.Items)
            {
                ComboBoxItem comboBoxItem = obj as ComboBoxItem;
                int value = Convert.ToInt32(comboBoxItem.Tag);
                if (viewModel.RemindLevel == value)
                {
                    comboBoxItem.IsSelected = true;
                }
            }
        }


        /// <summary>
        /// Clears the shared view model and sets only the Id; the loaded handler then uses that Id
        /// to fetch the full detail.
        /// </summary>
        public void PrepareEdit(RemainViewModel remainViewModel)
        {
            RemainDetailViewModel viewModel = this.DataContext as RemainDetailViewModel;
            viewModel.Reset();
            viewModel.Id = remainViewModel.Id;
        }

        private void CboRemindLevel_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only the first newly added item is read, and non-ComboBoxItem entries are ignored,
            // so the level changes only on a real selection.
            if (e.AddedItems != null && e.AddedItems.Count > 0)
            {
                RemainDetailViewModel viewModel = this.DataContext as RemainDetailViewModel;
                ComboBoxItem comboBoxItem = e.AddedItems[0] as ComboBoxItem;
                if (comboBoxItem != null)
                {
                    viewModel.RemindLevel = Convert.ToInt32(comboBoxItem.Tag);
                }
            }
        }
    }
}
