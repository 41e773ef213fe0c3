/*
 * Dialog for creating a reminder. The constructor fills the hour, minute, pre-hint and frequency
 * combos from DataConstantService dictionaries and keeps the owner page. On load it clears the
 * rich text box, fetches the "UsedRemindLevel" config value on a worker thread, applies it to the
 * RemainDetailViewModel and selects the matching level item. Save checks the text, builds a
 * RemindVo from the view model on a worker and calls RemindService.AddRemind. On success it closes
 * MainDialogHost and refreshes the owning list or calendar page. The saving flag blocks repeated
 * saves while one is in progress.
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
    public partial class RemindAddDialog : Border
    {
        /// <summary>
        /// Only a RemindMainListPage or RemindMainCalendarPage owner is refreshed after a save;
        /// other values are ignored.
        /// </summary>
        private object owner;
        /// <summary>
        /// Set on the first Save click. Cleared on a validation or remote failure and on Loaded;
        /// after a successful save it stays true until Loaded runs again.
        /// </summary>
        private bool saving;

        public RemindAddDialog(object owner)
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
            saving = false;
            RemainDetailViewModel viewModel = this.DataContext as RemainDetailViewModel;
            TextRange textRange = new TextRange(RtbContent.Document.ContentStart, RtbContent.Document.ContentEnd);
            // Clears any text left in the rich text box when the dialog loads.
            textRange.Text = "";

            FutureUtils.QueueWorkItem(() =>
            {
                string usedRemindLevel = GBiz.DataConfigService.GetDataConfigValue("UsedRemindLevel");
                this.Dispatcher.Invoke(() =>
                {
                    // A blank or missing config value leaves the view model's current RemindLevel
                    // as it is.
                    if (!string.IsNullOrWhiteSpace(usedRemindLevel))
                    {
                        viewModel.RemindLevel = Convert.ToInt32(usedRemindLevel);
                    }
                    // Level items are ComboBoxItems with an integer Tag. Selecting the match
                    // raises CboRemindLevel_SelectionChanged, which writes the same value back to
                    // the view model.
                    foreach (object obj in CboRemindLevel.Items)
                    {
                        ComboBoxItem comboBoxItem = obj as ComboBoxItem;
                        int value = Convert.ToInt32(comboBoxItem.Tag);
                        if (viewModel.RemindLevel == value)
                        {
                            comboBoxItem.IsSelected = true;
                        }
                    }
                    
                });
            });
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
            // While a save is in progress, further clicks return here without doing anything.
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
                // One trailing "\r\n" is removed, e.g. "Call\r\n" becomes "Call". Text made only
                // of whitespace or line breaks fails the next check.
                if (content.EndsWith("\r\n"))
                {
                    content = content.Substring(0, content.Length - 2);
                }
            }
            if (string.IsNullOrWhiteSpace(content))
            {
                Growl.Error("代办内容不能为空");
                // The flag is released so the user can fix the text and save again.
                saving = false;
                return;
            }
            BusyIndicator.Show(null, null);
            FutureUtils.QueueWorkItem(() =>
            {
                RemindVo remindVo = new RemindVo();
                // RegTime is built as "yyyy-MM-dd HH:mm"; e.g. RegHour 9 and RegMinute 5 give
                // "09:05" after padding.
                string regDate = viewModel.RegDate.ToString("yyyy-MM-dd");
                string regHour = viewModel.RegHour.ToString().PadLeft(2, '0');
                string regMinute = viewModel.RegMinute.ToString().PadLeft(2, '0');
                remindVo.Content = content;
                remindVo.RemindOpen = viewModel.RemindOpen;
                remindVo.RegTime = regDate + " " + regHour + ":" + regMinute;
                remindVo.RemindLevel = viewModel.RemindLevel;
                remindVo.RemindFrequency = viewModel.RemindFrequency;
                remindVo.RemindMinute = viewModel.RemindMinute;
                BizVo bizVo = GBiz.RemindService.AddRemind(remindVo);
                this.Dispatcher.Invoke(() =>
                {
                    BusyIndicator.Hide(null);
                });
                if (!bizVo.Flag)
                {
                    this.Dispatcher.Invoke(() =>
                    {
                        return UIHelper.HandleRemoteResult(bizVo);
                    });
                    // The flag is cleared so a failed save can be retried; the dialog stays open.
                    saving = false;
                    return;
                }

                this.Dispatcher.Invoke(() =>
                {
                    DialogHost.Hide("MainDialogHost");
                    Growl.Success("新增成功");
                    // The list page is tried first, then the calendar page.
                    RemindMainListPage remindMainListPage = owner as RemindMainListPage;
                    if (remindMainListPage != null)
                    {
                        remindMainListPage.RefreshData();
                    }
                    else
                    {
                        RemindMainCalendarPage remindMainCalendarPage = owner as RemindMainCalendarPage;
                        if (remindMainCalendarPage != null)
                        {
                            remindMainCalendarPage.RefreshData();
                        }
                    }
                });
            });
        }

        private void ChkRemindOpen_OnClick(object sender, RoutedEventArgs e)
        {
            CheckBox checkBox = sender as CheckBox;
            RemainDetailViewModel remainDetailViewModel = this.DataContext as RemainDetailViewModel;
            // An unchecked or indeterminate (null) box both map to 0; only true maps to 1.
            remainDetailViewModel.RemindOpen = (checkBox.IsChecked == true) ? 1 : 0;
        }

        public void PrepareAdd()
        {
        }

        private void CboRemindLevel_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Clearing the selection raises this handler with no added items, and that case is
            // skipped. Only the first added item is read.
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
