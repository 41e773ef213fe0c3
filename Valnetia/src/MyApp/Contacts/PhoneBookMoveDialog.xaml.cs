/*
 * Dialog that moves the phone books chosen on PhoneBookMainPage into another group. On load it
 * fetches the group list in a background work item, rebuilds vm.PhoneBookGroups with a fixed entry
 * of Id 0 ahead of the server groups, and selects that entry. Saving sends the chosen Ids as a
 * comma-separated string, together with the selected group Id, to PhoneBookService.Move, then
 * closes MainDialogHost and has the owning page reload. A reused PhoneBookGroupDetailDialog adds
 * groups, after which RefreshPhoneBookGroup reloads this list and the main page's groups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using Valnetia.SDK.Future;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;
using Valnetia.ViewModels.MyApp.Contacts;


namespace Valnetia.Pages.MyApp.Contacts
{
    /// <summary>
    /// A simple control to show a dialog.
    /// </summary>
    public partial class PhoneBookMoveDialog : Border
    {
        /// <summary>
        /// Owning page, reloaded after a move and notified when an item is removed from the chosen
        /// list.
        /// </summary>
        private PhoneBookMainPage phoneBookMainPage;
        /// <summary>
        /// Created on the first click of the add-group button and reused on every later click.
        /// </summary>
        private PhoneBookGroupDetailDialog phoneBookGroupDetailDialog;

        public PhoneBookMoveDialog(PhoneBookMainPage phoneBookMainPage)
            : base()
        {
            this.InitializeComponent();
            this.phoneBookMainPage = phoneBookMainPage;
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
            PhoneBookMoveViewModel vm = this.DataContext as PhoneBookMoveViewModel;
            // Nothing is sent when no phone book is chosen.
            if (vm.ChoosePhoneBooks.Count == 0) {
                Growl.Error("必须至少选择一个通信录");
                return;
            }
            // Ids 3 and 7 become "3,7". Both this string and the target group Id are taken on the
            // UI thread before the work item runs.
            List<string> ids = vm.ChoosePhoneBooks.Select(x => Convert.ToString(x.Id)).ToList();
            string idStr = string.Join(",", ids);
            long phoneBookGroupId = vm.PhoneBookGroupId;
            BusyIndicator.Show();
            //处理
            FutureUtils.QueueWorkItem(() => {
                BizVo rv = GBiz.PhoneBookService.Move(idStr, phoneBookGroupId);
                this.Dispatcher.Invoke(() => { BusyIndicator.Hide(); });
                if (!rv.Flag) {
                    this.Dispatcher.Invoke(() => { return UIHelper.HandleRemoteResult(rv); });
                    return;
                }
                //界面展示处理
                this.Dispatcher.Invoke(() => {
                    // On success the dialog closes first, then the main page reloads its data.
                    DialogHost.Hide("MainDialogHost");
                    Growl.Success("移动成功");
                    phoneBookMainPage.RefreshData();
                });
            });
        }

        private void PhoneBookMoveDialog_OnLoaded(object sender, RoutedEventArgs e) {
            PhoneBookMoveViewModel vm = this.DataContext as PhoneBookMoveViewModel;
            
            BusyIndicator.Show();
            //处理
            FutureUtils.QueueWorkItem(() => {
                BizVo<List<PhoneBookGroupVo>> listRv = GBiz.PhoneBookGroupService.SimpleList();
                this.Dispatcher.Invoke(() => { BusyIndicator.Hide(); });
                // On failure the existing group list is left as it was, because the Clear below is
                // never reached.
                if (!listRv.Flag) {
                    this.Dispatcher.Invoke(() => { return UIHelper.HandleRemoteResult(listRv); });
                    return;
                }

                List<PhoneBookGroupVo> phoneBookGroupVoList = listRv.Data;

                //界面展示处理
                this.Dispatcher.Invoke(() => {
                    // The list is rebuilt from scratch on each load, so repeated loads do not
                    // duplicate entries.
                    vm.PhoneBookGroups.Clear();

                    // A fixed entry with Id 0 is inserted first on every load, ahead of all server
                    // groups.
                    PhoneBookGroupViewModel first = new PhoneBookGroupViewModel();
                    first.Id = 0;
                    first.Name = "未分组";
                    first.Sequence = 0;
                    vm.PhoneBookGroups.Add(first);
                    
                    if (phoneBookGroupVoList != null) {
                        foreach (PhoneBookGroupVo pbgVo in phoneBookGroupVoList) {
                            PhoneBookGroupViewModel pbgvm = new PhoneBookGroupViewModel();
                            // A missing Id or Sequence from the server becomes 0, so a server
                            // group with no Id shares Id 0 with the fixed first entry.
                            pbgvm.Id = pbgVo.Id ?? 0;
                            pbgvm.Name = pbgVo.Name;
                            pbgvm.Sequence = pbgVo.Sequence ?? 0;
                            pbgvm.AddTime = pbgVo.AddTime;

                            vm.PhoneBookGroups.Add(pbgvm);
                        }
                    }

                    // The selection is reset to the Id 0 entry on every load, including reloads
                    // after a group is added.
                    vm.PhoneBookGroupId = 0;
                });
            });
        }

        private void BtnAddGroup_Click(object sender, RoutedEventArgs e) {
            if (phoneBookGroupDetailDialog == null) {
                phoneBookGroupDetailDialog = new PhoneBookGroupDetailDialog(this);
            }
            phoneBookGroupDetailDialog.PrepareAdd();
            DialogHost.Show(phoneBookGroupDetailDialog);
        }

        /// <summary>
        /// 新增分组后重新列出分组
        /// </summary>
        public void RefreshPhoneBookGroup() {
            // The load handler does not use its arguments, so null is passed for the event data.
            PhoneBookMoveDialog_OnLoaded(this, null);
            phoneBookMainPage.RefreshGroupData();
        }

        private void BtnItemClose_OnClick(object sender, RoutedEventArgs e) {
            Button btn = sender as Button;
            PhoneBookMoveViewModel vm = this.DataContext as PhoneBookMoveViewModel;
            PhoneBookViewModel pbVm = btn.DataContext as PhoneBookViewModel;
            // The item is unticked and dropped from the chosen list, and then RefreshAllCheck is
            // called on the main page's view model after the change.
            pbVm.IsChecked = false;
            vm.ChoosePhoneBooks.Remove(pbVm);
            
            (phoneBookMainPage.DataContext as PhoneBookMainViewModel).RefreshAllCheck();
        }

    }
}
