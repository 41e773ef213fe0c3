/*
 * Drives the add/edit contact dialog bound to a PhoneBookDetailViewModel. A caller first runs
 * PrepareAdd or PrepareEdit, which set the title and the view model's Id. When the dialog loads,
 * it fetches the group list on worker threads, plus the stored contact when Id is non-zero, and
 * copies the results into the view model on the UI thread. Save validates name and phone, then
 * calls AddPhoneBook or EditPhoneBook depending on whether Id is 0; on success it closes the
 * dialog and refreshes the owning PhoneBookMainPage. A nested group dialog can add groups, and
 * RefreshPhoneBookGroup merges new groups into both this dialog's and the main page's lists.
 */
using System.Collections.Generic;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using SeldaTro.Utils;
using Valnetia.Skin.Windows.Controls;
using Growl = Valnetia.Skin.Windows.Controls.Growl;
using Valnetia.SDK.Future;
using Valnetia.Support;
using Valnetia.ViewModels.MyApp.Contacts;
using System.Linq;
using SeldaTro.Service;
using System.Windows;
using System.Windows.Controls;

namespace Valnetia.Pages.MyApp.Contacts
{
    /// <summary>
    /// PhoneBookDetailDialog.xaml 的交互逻辑
    /// </summary>
    public partial class PhoneBookDetailDialog
    {
        /// <summary>
        /// 分组详情对话框
        /// </summary>
        private PhoneBookGroupDetailDialog phoneBookGroupDetailDialog;

        /// <summary>
        /// 通讯录主页
        /// </summary>
        private PhoneBookMainPage phoneBookMainPage;

        /// <summary>
        ///  防止反复按按钮
        /// </summary>
        private bool saving;

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="phoneBookMainPage">通讯录主页</param>
        public PhoneBookDetailDialog(PhoneBookMainPage phoneBookMainPage)
        {
            this.InitializeComponent();
            this.phoneBookMainPage = phoneBookMainPage;

            // The gender combo box is filled once, at construction, from the shared dictionary;
            // later loads only change the selected value.
            CboGender.ItemsSource = DataConstantService.GenderDictionary;

        }

        /// <summary>
        /// 在载完毕
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">RoutedEventArgs</param>
        private void PhoneBookDetailDialog_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Loaded clears the guard. This lets a reused dialog instance accept clicks again,
            // since a successful save leaves saving true.
            this.saving = false;
            // The view model is read once on the UI thread and captured by every work item below.
            var phoneBookDetailViewModel = this.DataContext as PhoneBookDetailViewModel;

            // The group load is queued first and returns its BizVo as the work item result, so the
            // final work item below can wait on it.
            IWorkItemResult groupWir = FutureUtils.QueueWorkItem((state) =>
            {
                BizVo<List<PhoneBookGroupVo>> groupBizVo = GBiz.PhoneBookGroupService.SimpleList();
                if (groupBizVo.Flag)
                {
                    List<PhoneBookGroupVo> phoneBookGroupVoList = groupBizVo.Data;
                    this.Dispatcher.Invoke(() =>
                    {
                        // On each successful load the list is rebuilt from scratch. A fixed "未分组"
                        // entry with Id 0 and Sequence 0 comes first, followed by the server
                        // groups in the order returned.
                        phoneBookDetailViewModel.PhoneBookGroups.Clear();

                        PhoneBookGroupViewModel none = new PhoneBookGroupViewModel();
                        none.Id = 0;
                        none.Name = "未分组";
                        none.Sequence = 0;
                        phoneBookDetailViewModel.PhoneBookGroups.Add(none);

                        if (phoneBookGroupVoList != null)
                        {
                            foreach (PhoneBookGroupVo phoneBookGroupVo in phoneBookGroupVoList)
                            {
                                PhoneBookGroupViewModel phoneBookGroupViewModel = new PhoneBookGroupViewModel();
                                // A null Id or Sequence from the server becomes 0 through
                                // GetValueOrDefault.
                                phoneBookGroupViewModel.Id = phoneBookGroupVo.Id.GetValueOrDefault();
                                phoneBookGroupViewModel.Name = phoneBookGroupVo.Name;
                                phoneBookGroupViewModel.Sequence = phoneBookGroupVo.Sequence.GetValueOrDefault();
                                phoneBookGroupViewModel.AddTime = phoneBookGroupVo.AddTime;
                                phoneBookDetailViewModel.PhoneBookGroups.Add(phoneBookGroupViewModel);
                            }
                        }
                    });
                }
                return groupBizVo;
            });

            IWorkItemResult loadWir = null;
            // Id 0 marks a new contact; only an existing contact, such as Id 5, triggers a detail
            // fetch.
            if (phoneBookDetailViewModel.Id != 0)
            {
                loadWir = FutureUtils.QueueWorkItem((state) =>
                {
                    return GBiz.PhoneBookService.GetDetail(phoneBookDetailViewModel.Id);
                });
            }
            else
            {
                // For a new contact, the default group is the first entry PhoneBookGroups holds at
                // this moment, if there is one.
                PhoneBookGroupViewModel first = phoneBookDetailViewModel.PhoneBookGroups.FirstOrDefault();
                if (first != null)
                {
                    phoneBookDetailViewModel.PhoneBookGroupId = first.Id;
                }
            }


            BusyIndicator.Show();
            // This work item blocks on the earlier results with GetResult. It continues only after
            // the group load has finished, and after the detail fetch too when one was queued.
            FutureUtils.QueueWorkItem(() =>
            {
                // Work item results come back typed as object and are cast back to their BizVo
                // types.
                BizVo<List<PhoneBookGroupVo>> groupBizVo = ((IWorkItemResult<object>)groupWir).GetResult() as BizVo<List<PhoneBookGroupVo>>;

                BizVo<PhoneBookVo> loadBizVo = null;
                if (loadWir != null)
                {
                    loadBizVo = ((IWorkItemResult<object>)loadWir).GetResult() as BizVo<PhoneBookVo>;
                }


                this.Dispatcher.Invoke(() =>
                {
                    BusyIndicator.Hide();
                });


                // The group result is checked first; if it failed, the contact details are not
                // applied even when their fetch succeeded.
                if (!groupBizVo.Flag)
                {
                    this.Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(groupBizVo));
                    return;
                }


                if (loadBizVo != null)
                {
                    if (!loadBizVo.Flag)
                    {
                        this.Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(loadBizVo));
                        return;
                    }

                    PhoneBookVo phoneBookVo = loadBizVo.Data;

                    this.Dispatcher.Invoke(() =>
                    {
                        phoneBookDetailViewModel.ContactName = phoneBookVo.ContactName;
                        phoneBookDetailViewModel.ContactPhone = phoneBookVo.ContactPhone;
                        // A null gender from the server falls back to 1.
                        phoneBookDetailViewModel.Gender = phoneBookVo.Gender ?? 1;

                        phoneBookDetailViewModel.Address = phoneBookVo.Address;
                        phoneBookDetailViewModel.Remark = phoneBookVo.Remark;
                        // A contact with no group gets 0, which matches the "未分组" entry added
                        // during the group load.
                        phoneBookDetailViewModel.PhoneBookGroupId = phoneBookVo.PhoneBookGroupId.GetValueOrDefault();


                        TxtContactName.Focus();
                    });
                }
                else
                {
                    this.Dispatcher.Invoke(() =>
                    {
                        // Focus goes to the name box in both paths once loading is over.
                        TxtContactName.Focus();
                    });
                }
            }, priority: WorkItemPriority.High);
        }

        /// <summary>
        /// 按钮被点击
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">RoutedEventArgs</param>
        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            DialogHost.Hide("MainDialogHost");
        }

        /// <summary>
        /// Helps the button cancel click.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RoutedEventArgs" /> instance containing the event data.</param>
        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogHost.Hide("MainDialogHost");
        }

        /// <summary>
        /// Helps the button save click.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RoutedEventArgs" /> instance containing the event data.</param>
        private void BtnSave_Click(object sender, RoutedEventArgs e)
        {
            // saving blocks repeated clicks while a request is pending. Every validation failure
            // and every server failure sets it back to false.
            if (this.saving)
            {
                return;
            }
            this.saving = true;
            var phoneBookDetailViewModel = this.DataContext as PhoneBookDetailViewModel;

            // Name and phone are read on the UI thread for validation. The other fields are read
            // from the view model inside the worker.
            string contactName = phoneBookDetailViewModel.ContactName;
            string contactPhone = phoneBookDetailViewModel.ContactPhone;

            if (string.IsNullOrWhiteSpace(contactName))
            {
                Growl.Error("姓名不能为空");

                this.saving = false;
                return;
            }

            if (string.IsNullOrWhiteSpace(contactPhone))
            {
                Growl.Error("电话不能为空");

                this.saving = false;
                return;
            }

            // Format checking is left to CheckUtils.CheckPhone and only runs after both blank
            // checks pass.
            if (!CheckUtils.CheckPhone(contactPhone))
            {
                Growl.Error("不是有效的电话");

                this.saving = false;
                return;
            }

            // Id 0 selects AddPhoneBook; any other Id selects EditPhoneBook, which also sends the
            // Id.
            if (phoneBookDetailViewModel.Id == 0)
            {
                BusyIndicator.Show();
                FutureUtils.QueueWorkItem(() =>
                {

                    PhoneBookVo param = new PhoneBookVo();
                    param.ContactName = contactName;
                    param.ContactPhone = contactPhone;
                    param.Gender = phoneBookDetailViewModel.Gender;

                    param.Address = phoneBookDetailViewModel.Address;
                    param.Remark = phoneBookDetailViewModel.Remark;
                    param.PhoneBookGroupId = phoneBookDetailViewModel.PhoneBookGroupId;

                    BizVo vo = GBiz.PhoneBookService.AddPhoneBook(param);

                    this.Dispatcher.Invoke(() =>
                    {
                        BusyIndicator.Hide();
                    });

                    // On failure the dialog stays open with its fields intact, and the guard is
                    // cleared so the user can correct the input and save again.
                    if (!vo.Flag)
                    {
                        this.Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(vo));
                        this.saving = false;
                        return;
                    }

                    this.Dispatcher.Invoke(() =>
                    {
                        // Success closes the dialog, shows a message and reloads the main page's
                        // list.
                        DialogHost.Hide("MainDialogHost");
                        Growl.Success("新增成功");
                        phoneBookMainPage.RefreshData();
                    });
                }, priority: WorkItemPriority.High);
            }
            else
            {
                BusyIndicator.Show();
                FutureUtils.QueueWorkItem(() =>
                {
                    PhoneBookVo param = new PhoneBookVo();
                    param.Id = phoneBookDetailViewModel.Id;
                    param.ContactName = contactName;
                    param.ContactPhone = contactPhone;
                    param.Gender = phoneBookDetailViewModel.Gender;

                    param.Address = phoneBookDetailViewModel.Address;
                    param.Remark = phoneBookDetailViewModel.Remark;
                    param.PhoneBookGroupId = phoneBookDetailViewModel.PhoneBookGroupId;

                    BizVo vo = GBiz.PhoneBookService.EditPhoneBook(param);

                    this.Dispatcher.Invoke(() =>
                    {
                        BusyIndicator.Hide();
                    });

                    if (!vo.Flag)
                    {
                        this.Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(vo));
                        this.saving = false;
                        return;
                    }

                    this.Dispatcher.Invoke(() =>
                    {
                        DialogHost.Hide("MainDialogHost");
                        Growl.Success("修改成功");
                        phoneBookMainPage.RefreshData();
                    });
                }, priority: WorkItemPriority.High);
            }
        }

        /// <summary>
        /// 准备增加
        /// </summary>
        public void PrepareAdd()
        {
            // Must run before the dialog is shown, because Loaded and BtnSave_Click treat an Id of
            // 0 as a new contact.
            this.TblTitle.Text = "新增联系人";
            var phoneBookDetailViewModel = this.DataContext as PhoneBookDetailViewModel;
            phoneBookDetailViewModel.Reset();
        }

        /// <summary>
        /// 准备编辑
        /// </summary>
        /// <param name="phoneBookViewModel">联系人</param>
        public void PrepareEdit(PhoneBookViewModel phoneBookViewModel)
        {
            this.TblTitle.Text = "编辑联系人";
            var phoneBookDetailViewModel = this.DataContext as PhoneBookDetailViewModel;
            phoneBookDetailViewModel.Reset();

            // Only the Id is set here; name, phone and the other fields are fetched by Loaded.
            phoneBookDetailViewModel.Id = phoneBookViewModel.Id;
            
        }

        /// <summary>
        /// 按钮被点击
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">事件</param>
        private void BtnAddGroup_Click(object sender, RoutedEventArgs e)
        {
            // The group dialog is created once, with this dialog passed to it, and is reused on
            // later clicks after PrepareAdd.
            if (this.phoneBookGroupDetailDialog == null)
            {
                this.phoneBookGroupDetailDialog = new PhoneBookGroupDetailDialog(this);
            }

            this.phoneBookGroupDetailDialog.PrepareAdd();

            DialogHost.Show(this.phoneBookGroupDetailDialog);
        }

        /// <summary>
        /// 重新刷新通讯录分组数据
        /// </summary>
        public void RefreshPhoneBookGroup()
        {
            var phoneBookDetailViewModel = this.DataContext as PhoneBookDetailViewModel;
            var phoneBookMainViewModel = phoneBookMainPage.DataContext as PhoneBookMainViewModel;

            // Unlike Loaded, this merges rather than rebuilds. Existing entries, including "未分组",
            // are kept, and only groups whose Id is not yet listed are added.
            FutureUtils.QueueWorkItem(state=>
            {
                BizVo<List<PhoneBookGroupVo>> groupBizVo = GBiz.PhoneBookGroupService.SimpleList();

                if (groupBizVo.Flag)
                {
                    List<PhoneBookGroupVo> photoBookGroupVoList = groupBizVo.Data;
                    this.Dispatcher.Invoke(() =>
                    {
                        if (photoBookGroupVoList != null)
                        {
                            foreach (PhoneBookGroupVo photoBookGroupVo in photoBookGroupVoList)
                            {
                                var any = phoneBookDetailViewModel.PhoneBookGroups.Any(x => x.Id == photoBookGroupVo.Id);

                                if (!any)
                                {
                                    PhoneBookGroupViewModel phoneBookGroupViewModel = new PhoneBookGroupViewModel();
                                    phoneBookGroupViewModel.Id = photoBookGroupVo.Id.GetValueOrDefault();
                                    phoneBookGroupViewModel.Name = photoBookGroupVo.Name;
                                    phoneBookGroupViewModel.Sequence = photoBookGroupVo.Sequence.GetValueOrDefault();
                                    phoneBookGroupViewModel.AddTime = photoBookGroupVo.AddTime;
                                    phoneBookDetailViewModel.PhoneBookGroups.Add(phoneBookGroupViewModel);

                                    if (phoneBookMainViewModel != null)
                                    {
                                        // The same view model instance is also added to the main
                                        // page's group list when that page's DataContext is a
                                        // PhoneBookMainViewModel.
                                        phoneBookMainViewModel.PhoneBookGroups.Add(phoneBookGroupViewModel);
                                    }
                                }
                            }
                        }
                    });
                }

                return groupBizVo;
            });
        }


        private void PhoneBookGroup_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }
    }
}
