/*
 * Collects a new staff member's details from a StafferDetailViewModel data context and two
 * password boxes, checks them on the UI thread, then sends them to the staff service on a
 * background work item and brings the result back through the Dispatcher. On load, two parallel
 * background queries fill the status and role lists and pick defaults: status "1" and the first
 * role. PrepareAddStaffer clears earlier input before the dialog is reused. On success the dialog
 * closes the shared "MainDialogHost" and asks the owning StafferMainPage to refresh. The saving
 * flag stops a second click from submitting twice.
 */
#pragma warning disable 1591

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Input;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using SeldaTro.Utils;
using Valnetia.SDK.Future;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;
using Valnetia.ViewModels;
using Valnetia.ViewModels.Manage.Staffer;

namespace Valnetia.Pages.Manage.Staffer
{
    /// <summary>
    ///     StafferAddDialog.xaml 的交互逻辑
    /// </summary>
    public partial class StafferAddDialog
    {
        /// <summary>
        /// Owning list page, refreshed after a successful add.
        /// </summary>
        private readonly StafferMainPage stafferMainPage;
        /// <summary>
        /// True from a Save click until a check fails or the service call returns; clicks in
        /// between return at once.
        /// </summary>
        private bool saving;

        public StafferAddDialog(StafferMainPage stafferMainPage)
        {
            InitializeComponent();
            this.stafferMainPage = stafferMainPage;
        }

        private void BtnSave_Click(object sender, RoutedEventArgs e)
        {
            if (saving)
            {
                return;
            }

            saving = true;

            // The as-cast expects the dialog's DataContext to be a StafferDetailViewModel.
            var viewModel = DataContext as StafferDetailViewModel;

            // Convert.ToInt32 turns the status string chosen in the list into the number the
            // request carries, for example "1" becomes 1.
            var purchaserStaffVo = new PurchaserStaffVo
            {
                Id = viewModel.Id,
                StaffName = viewModel.StaffName,
                Description = viewModel.Description,
                StaffPhone = viewModel.StaffPhone,
                StaffCode = viewModel.StaffCode,

                RoleId = viewModel.RoleId,

                Username = viewModel.Username,
                Status = Convert.ToInt32(viewModel.Status)
            };

            var pwd = PbxPassword.Password;
            var confirmPwd = PbxConfirmPassword.Password;

            // Checks run in this order and the first failure wins: it shows an error toast, clears
            // saving so the user can retry, and returns before anything is sent.
            if (String.IsNullOrWhiteSpace(purchaserStaffVo.StaffName))
            {
                Growl.Error("姓名不能为空");
                saving = false;
                return;
            }

            // The phone is optional and is format-checked only when it is not blank.
            if (!String.IsNullOrWhiteSpace(purchaserStaffVo.StaffPhone) && !CheckUtils.CheckPhone(purchaserStaffVo.StaffPhone))
            {
                Growl.Error("联系电话格式不正确");
                saving = false;
                return;
            }

            if (String.IsNullOrWhiteSpace(purchaserStaffVo.StaffCode))
            {
                Growl.Error("员工工号不能为空");
                saving = false;
                return;
            }

            // Typing is already filtered to digits by TxtbStaffCode_PreviewTextInput; this check
            // covers the value actually submitted.
            if (!CheckUtils.IsNumeric(purchaserStaffVo.StaffCode))
            {
                Growl.Error("员工工号必须是数字");
                saving = false;
                return;
            }

            if (String.IsNullOrWhiteSpace(purchaserStaffVo.RoleId))
            {
                Growl.Error("请选择员工角色");
                saving = false;
                return;
            }

            if (String.IsNullOrWhiteSpace(pwd) || String.IsNullOrWhiteSpace(confirmPwd))
            {
                Growl.Error("密码和确认密码不能为空");
                saving = false;
                return;
            }

            if (pwd != confirmPwd)
            {
                Growl.Error("两次密码输入不一致");
                saving = false;
                return;
            }

            // Passwords shorter than six characters are refused: "abc12" (5) stops here, while
            // "abc123" (6) passes.
            if (pwd.Length < 6)
            {
                Growl.Error("密码长度为8-16为，由数字加字母组成。");
                saving = false;
                return;
            }

            // Both the password and its confirmation go to the service.
            purchaserStaffVo.Password = pwd;
            purchaserStaffVo.ConfrimPassword = confirmPwd;

            // Stays visible until the background call returns; it is hidden on the UI thread
            // inside the work item.
            BusyIndicator.Show();

            // The service call runs off the UI thread, so every toast, dialog and page action
            // below goes through Dispatcher.Invoke.
            FutureUtils.QueueWorkItem(() =>
            {
                BizVo bizVo = GBiz.PurchaserStaffService.AddStaffer(purchaserStaffVo);
                Dispatcher.Invoke(() =>
                {
                    BusyIndicator.Hide();
                });

                // Cleared whether the add succeeds or fails, so a rejected add can be corrected
                // and resubmitted.
                saving = false;

                // On failure the service result is shown and the dialog stays open with the input
                // kept.
                if (!bizVo.Flag)
                {
                    Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(bizVo));
                    return;
                }

                Dispatcher.Invoke(() =>
                {
                    Growl.Success("新增成功");
                    DialogHost.Hide("MainDialogHost");

                    stafferMainPage.RefreshData();
                });
            });
        }

        /// <summary>
        /// Call before showing the dialog for a new staff member. ActionMode 0 is used here and 1
        /// in the edit dialog. The password boxes are read directly, not through the view model, so
        /// they are cleared separately from Reset.
        /// </summary>
        public void PrepareAddStaffer()
        {
            var viewModel = DataContext as StafferDetailViewModel;
            viewModel.Reset();
            viewModel.ActionMode = 0;

            PbxConfirmPassword.Password = null;
            PbxPassword.Password = null;
        }

        /// <summary>
        /// Picks the purchaser username from the session: the logged-in user's own name when the
        /// user is a purchaser, otherwise the purchaser named on the auth user.
        /// </summary>
        private void StafferAddDialog_OnLoaded(object sender, RoutedEventArgs e)
        {
            var viewModel = DataContext as StafferDetailViewModel;
            //直接就是Purchaser，不需要先查询。
            if (LocalSession.IsPurchaser)
            {
                viewModel.PurchaserUsername = LocalSession.Username;
            }
            else
            {
                viewModel.PurchaserUsername = LocalSession.AuthUser.PurchaserUsername;
            }

            // Each load starts with saving cleared so the Save button responds.
            saving = false;

            // The status and role loads are independent work items that may finish in either
            // order, because each one touches only its own list.
            FutureUtils.QueueWorkItem(() =>
            {
                Dictionary<string, int> enableDic = GBiz.DataConstantService.GetEnableDictionary();

                Dispatcher.Invoke(() =>
                {
                    // 清除后否则它会变成在添加，有可能会出现默认值不对的问题
                    viewModel.StatusList.Clear();
                    // Each dictionary entry becomes one status option, with the key as the display
                    // name and the value as a string; an entry whose value is 1 gets DataValue
                    // "1".
                    foreach (var pair in enableDic)
                    {
                        var statusVm = new DataValueViewModel();
                        statusVm.DataName = pair.Key;
                        statusVm.DataValue = Convert.ToString(pair.Value);
                        viewModel.StatusList.Add(statusVm);
                    }

                    // Set after the list is rebuilt so "1" matches an existing option's DataValue.
                    viewModel.Status = "1";
                });
            });

            FutureUtils.QueueWorkItem(() =>
            {
                BizVo<List<PurchaserRoleVo>> bizVo = GBiz.PurchaserRoleService.GetRoles();
                // On failure the role list is not cleared and RoleId keeps its current value.
                if (!bizVo.Flag)
                {
                    Dispatcher.Invoke(() => UIHelper.HandleRemoteResult(bizVo));
                    return;
                }

                List<PurchaserRoleVo> purchaserRoleVoList = bizVo.Data;
                Dispatcher.Invoke(() =>
                {
                    //清除后否则它会变成在添加，有可能会出现默认值不对的问题
                    viewModel.Roles.Clear();

                    // With a null or empty role list, Roles ends up empty and RoleId is left
                    // unchanged.
                    if (purchaserRoleVoList != null && purchaserRoleVoList.Count > 0)
                    {
                        foreach (var purchaserRoleVo in purchaserRoleVoList)
                        {
                            var vm = new RoleViewModel
                            {
                                Id = purchaserRoleVo.Id,
                                Name = purchaserRoleVo.RoleName
                            };

                            viewModel.Roles.Add(vm);
                        }

                        //选中第一个
                        viewModel.RoleId = viewModel.Roles.FirstOrDefault().Id;
                    }
                });
            });

            // Focus is set right away, without waiting for the background list loads.
            this.TxtStaffName.Focus();
        }

        /// <summary>
        /// Copies the username shown in the dialog to the system clipboard.
        /// </summary>
        private void BtnCopyClipboard_OnClick(object sender, RoutedEventArgs e)
        {
            var viewModel = DataContext as StafferDetailViewModel;
            Clipboard.SetDataObject(viewModel.Username);
            Growl.Success("复制成功");
        }

        /// <summary>
        /// Blocks any typed text that contains a non-digit. For example, "7" is let through, while
        /// "a" is marked handled, never reaches the box and shows an error toast.
        /// </summary>
        private void TxtbStaffCode_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            var regex = new Regex("[^0-9]+");
            e.Handled = regex.IsMatch(e.Text);
            if (e.Handled)
            {
                Growl.Error("员工号必须是数字",2);
            }
        }

        /// <summary>
        /// Closes the shared dialog host without saving.
        /// </summary>
        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            DialogHost.Hide("MainDialogHost");
        }
    }
}
