/*
 * Drives a dialog in the "MainDialogHost" dialog host that adds or renames a phone book group. A
 * caller prepares the view model in DataContext through PrepareAdd or PrepareEdit. Save then
 * checks the name and runs the add or edit service call on a background work item. Results return
 * to the UI thread through Dispatcher.Invoke, which hides the busy indicator, closes the dialog
 * and asks the constructor's owner to reload its groups.
 */
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using Valnetia.SDK.Future;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;
using Valnetia.ViewModels.MyApp.Contacts;
using System.Windows;
using System.Windows.Controls;

namespace Valnetia.Pages.MyApp.Contacts
{
    /// <summary>
    /// PhoneBookGroupDetailDialog.xaml 的交互逻辑
    /// </summary>
    public partial class PhoneBookGroupDetailDialog : Border
    {
        /// <summary>
        /// Object that opened the dialog; after a successful save its type picks the refresh call,
        /// and any other type gets no refresh.
        /// </summary>
        private object own;
        /// <summary>
        /// True while a save is running; cleared on load, on a blank name and on a failed service
        /// call, but left set after success.
        /// </summary>
        private bool saving;

        public PhoneBookGroupDetailDialog(object own)
        {
            InitializeComponent();

            this.own = own;
        }

        private void PhoneBookGroupDetailDialog_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Clears a flag left set by an earlier successful save so the save button responds
            // again.
            saving = false;
            TxtPhoneBookGroup.Focus();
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
            // Ignores repeat clicks while a request is still running.
            if (saving) return;
            saving = true;

            // Assumes DataContext is a PhoneBookGroupDetailViewModel; the name is copied now, so
            // the work item sends the click-time value.
            PhoneBookGroupDetailViewModel viewModel = DataContext as PhoneBookGroupDetailViewModel;
            string name = viewModel.Name;
            // Null, empty or whitespace-only names stop here with an error growl, and the flag is
            // reset so the user can retry.
            if (string.IsNullOrWhiteSpace(name))
            {
                Growl.Error("分组名称不能为空");
                saving = false;
                return;
            }
            // An Id of 0 selects the add service; any other value edits the group with that Id.
            if (viewModel.Id == 0)
            {
                BusyIndicator.Show();
                FutureUtils.QueueWorkItem(() =>
                {
                    // Runs on the work item thread, so each UI touch below goes through
                    // Dispatcher.Invoke.
                    BizVo retVo = GBiz.PhoneBookGroupService.AddPhoneBookGroup(name);
                    Dispatcher.Invoke(() =>
                    {
                        BusyIndicator.Hide();
                    });
                    // On failure the result goes to UIHelper on the UI thread, the dialog stays
                    // open, and saving is cleared from this background thread.
                    if (retVo.Flag == false)
                    {
                        Dispatcher.Invoke(() =>
                        {
                            return UIHelper.HandleRemoteResult(retVo);
                        });
                        saving = false;
                        return;
                    }
                    Dispatcher.Invoke(() =>
                    {
                        DialogHost.Hide("MainDialogHost");
                        Growl.Success("新增成功");
                        if (own is PhoneBookMainPage)
                        {
                            PhoneBookMainPage phoneBookMainPage = own as PhoneBookMainPage;
                            phoneBookMainPage.RefreshGroupData();
                        }
                        else if (own is PhoneBookDetailDialog)
                        {
                            PhoneBookDetailDialog phoneBookDetailDialog = own as PhoneBookDetailDialog;
                            phoneBookDetailDialog.RefreshPhoneBookGroup();
                        }
                        else if (own is PhoneBookMoveDialog)
                        {
                            (own as PhoneBookMoveDialog).RefreshPhoneBookGroup();
                        }
                    });
                }, WorkItemPriority.Normal);
            }
            else
            {
                BusyIndicator.Show();
                FutureUtils.QueueWorkItem(() =>
                {
                    // viewModel.Id is read when the work item runs, not when the button was
                    // clicked.
                    BizVo retVo = GBiz.PhoneBookGroupService.EditPhoneBookGroup(viewModel.Id, name);
                    Dispatcher.Invoke(() =>
                    {
                        BusyIndicator.Hide();
                    });
                    if (retVo.Flag == false)
                    {
                        Dispatcher.Invoke(() =>
                        {
                            return UIHelper.HandleRemoteResult(retVo);
                        });
                        saving = false;
                        return;
                    }
                    Dispatcher.Invoke(() =>
                    {
                        DialogHost.Hide("MainDialogHost");
                        Growl.Success("修改成功");
                        // After an edit only PhoneBookMainPage and PhoneBookDetailDialog owners
                        // are refreshed.
                        if (own is PhoneBookMainPage)
                        {
                            PhoneBookMainPage phoneBookMainPage = own as PhoneBookMainPage;
                            phoneBookMainPage.RefreshGroupData();
                        }
                        else if (own is PhoneBookDetailDialog)
                        {
                            PhoneBookDetailDialog phoneBookDetailDialog = own as PhoneBookDetailDialog;
                            phoneBookDetailDialog.RefreshPhoneBookGroup();
                        }
                    });
                }, WorkItemPriority.Normal);
            }
        }

        public void PrepareAdd()
        {
            TblTitle.Text = "新增分组";
            PhoneBookGroupDetailViewModel viewModel = this.DataContext as PhoneBookGroupDetailViewModel;
            // Only the title and a Reset change here, so whatever Reset leaves in Id decides
            // whether save adds or edits.
            viewModel.Reset();
        }

        public void PrepareEdit(PhoneBookGroupViewModel phoneBookGroupViewModel)
        {
            TblTitle.Text = "编辑分组";
            PhoneBookGroupDetailViewModel viewModel = this.DataContext as PhoneBookGroupDetailViewModel;
            // Copying the group's Id is what lets save call the edit service when that Id is not
            // 0.
            viewModel.Reset();
            viewModel.Id = phoneBookGroupViewModel.Id;
            viewModel.Name = phoneBookGroupViewModel.Name;
            viewModel.Sequence = phoneBookGroupViewModel.Sequence;
        }
    }
}
