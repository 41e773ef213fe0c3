/*
 * Inline editor for a purchaser role's name and permission set, hosted by PermissionMainPage and
 * bound to a PermissionRoleEditPartsViewModel whose PermissionTypes each hold a list of permission
 * entries. Checkbox handlers push a type-level or global tick down to the individual permissions,
 * or onto the type itself when it has none. Saving collects the IDs of selected child permissions
 * and calls AddRole when RoleId is blank or EditRole otherwise, on a worker thread, then refreshes
 * the main page. Cancel hands the previously shown role back to the main page.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;
using Valnetia.ViewModels;
using Valnetia.ViewModels.Manage.Permission;

namespace Valnetia.Pages.Manage.Permission
{
    /// <summary>
    /// PermissionRoleEditParts.xaml 的交互逻辑
    /// </summary>
    public partial class PermissionRoleEditParts : Border
    {
        public PermsRolePartsViewModel PermsRolePartsViewModel { get; set; }

        private readonly PermissionMainPage permissionMainPage;
        /// <summary>
        /// Role that was displayed before editing began; Cancel writes it back to the main page's
        /// CacheRoleId.
        /// </summary>
        public string BeforeRoleId { get; set; }

        public PermissionRoleEditParts(PermissionMainPage permissionMainPage)
        {
            InitializeComponent();
            this.permissionMainPage = permissionMainPage;
        }

        /// <summary>
        /// [取消]
        /// </summary>
        private void BtnCancel_OnClick(object sender, RoutedEventArgs e)
        {
            // CacheRoleId is set before RedirectRoleView so the redirect can reopen the role that
            // was shown before editing.
            permissionMainPage.CacheRoleId = BeforeRoleId;
            permissionMainPage.RedirectRoleView();
        }

        /// <summary>
        /// [某种权限点击 - 全部选中]
        /// </summary>
        private void BtnPermsType_OnClick(object sender, RoutedEventArgs e)
        {
            var checkBox = sender as CheckBox;
            // IsChecked is a nullable bool; the indeterminate null state counts as unchecked, so
            // reaching it clears the group.
            var isCheck = checkBox.IsChecked != null && (bool)checkBox.IsChecked;
            var permsTypePartsViewModel = checkBox.DataContext as PermsTypePartsViewModel;

            // A type with child permissions is toggled through its children; a type with none
            // carries the selection itself. For example, a type with 3 children sets all 3 and
            // leaves its own IsSelected untouched.
            if (permsTypePartsViewModel.Permissions.Count > 0)
            {
                foreach (var perms in permsTypePartsViewModel.Permissions)
                {
                    perms.IsSelected = isCheck;
                }
            }
            else
            {
                permsTypePartsViewModel.IsSelected = isCheck;
            }
        }

        /// <summary>
        /// [全部选中 - 全部选中]
        /// </summary>
        private void BtnPermsAll_OnClick(object sender, RoutedEventArgs e)
        {
            var checkBox = sender as CheckBox;
            var isCheck = checkBox.IsChecked != null && (bool)checkBox.IsChecked;
            var permissionRoleEditPartsViewModel = DataContext as PermissionRoleEditPartsViewModel;
            foreach (var permissionType in permissionRoleEditPartsViewModel.PermissionTypes)
            {
                // Here a null Permissions list is also treated as childless, so that type's own
                // IsSelected is set instead.
                if (permissionType.Permissions != null && permissionType.Permissions.Count > 0)
                {
                    foreach (var permssion in permissionType.Permissions)
                    {
                        permssion.IsSelected = isCheck;
                    }
                }
                else
                {
                    permissionType.IsSelected = isCheck;
                }
            }
        }

        /// <summary>
        /// [保存]
        /// </summary>
        private bool saving;
        /// <summary>
        /// Double-submit guard; it is cleared on each validation failure, by the continuation on
        /// both success and failure, and again in the Loaded handler.
        /// </summary>
        private void BtnSave_OnClick(object sender, RoutedEventArgs e)
        {
            if (saving)
            {
                return;
            }
            saving = true;
            // 获取参数
            var permissionRoleEditPartsViewModel = DataContext as PermissionRoleEditPartsViewModel;
            var roleId = permissionRoleEditPartsViewModel.RoleId;
            var roleName = permissionRoleEditPartsViewModel.RoleName;
            // 验证参数
            if (string.IsNullOrWhiteSpace(roleName))
            {
                Growl.Error("角色名称不能为空");
                saving = false;
                return;
            }
            // A blank RoleId means the role does not exist yet, so the else branch adds it; a
            // non-blank id edits that role.
            if (!string.IsNullOrWhiteSpace(roleId))
            {
                // [修改]
                var selectedIdList = new List<string>();
                // Only child permissions are read; a childless type's own IsSelected is not
                // collected. For example, types holding a (selected), b, c (selected) and d
                // (selected) give [a, c, d].
                foreach (var permissionType in permissionRoleEditPartsViewModel.PermissionTypes)
                {
                    foreach (var permission in permissionType.Permissions)
                    {
                        if (permission.IsSelected)
                        {
                            selectedIdList.Add(permission.Id);
                        }
                    }
                }
                // This check runs before the busy indicator is shown, so rejecting an empty
                // selection needs no hide.
                if (selectedIdList.Count == 0)
                {
                    Growl.Error("角色的权限至少要有一个");
                    saving = false;
                    return;
                }

                // 执行异步任务

                var task = System.Threading.Tasks.Task.Run(() =>
                {
                    // 远程调用
                    return GBiz.PurchaserRoleService.EditRole(roleId, roleName, selectedIdList);
                });
                // 加载
                BusyIndicator.Show();
                task.ContinueWith(t =>
                {
                    BusyIndicator.Hide();
                    // Cleared before the result is read, so after either outcome another save is
                    // possible.
                    saving = false;
                    if (t.IsCompleted)
                    {
                        // 获取结果
                        BizVo result = t.Result;
                        if (!result.Flag)
                        {
                            UIHelper.HandleRemoteResult(result);
                            return;
                        }

                        // On success only the main page is refreshed; no message is shown here.
                        permissionMainPage.RefreshData();
                    }
                }, System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());
            }
            else
            {
                // [新增]
                var selectedIdList = new List<string>();
                // Same collection and at-least-one rule as the edit branch; AddRole receives no id
                // since the role is new.
                foreach (var permissionType in permissionRoleEditPartsViewModel.PermissionTypes)
                {
                    foreach (var permission in permissionType.Permissions)
                    {
                        if (permission.IsSelected)
                        {
                            selectedIdList.Add(permission.Id);
                        }
                    }
                }
                if (selectedIdList.Count == 0)
                {
                    Growl.Error("角色的权限至少要有一个");
                    saving = false;
                    return;
                }

                // 执行异步任务

                var task = System.Threading.Tasks.Task.Run(() =>
                {
                    // 远程调用
                    return GBiz.PurchaserRoleService.AddRole(roleName, selectedIdList);
                });
                // 加载
                BusyIndicator.Show();
                task.ContinueWith(t =>
                {
                    BusyIndicator.Hide();
                    saving = false;
                    if (t.IsCompleted)
                    {
                        // 获取结果
                        BizVo result = t.Result;
                        if (!result.Flag)
                        {
                            UIHelper.HandleRemoteResult(result);
                            return;
                        }

                        permissionMainPage.RefreshData();
                    }
                }, System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());
            }
        }

        /// <summary>
        /// Resets the guard each time the editor is loaded and puts the cursor in the role name
        /// box.
        /// </summary>
        private void PermissionRoleEditParts_OnLoaded(object sender, RoutedEventArgs e)
        {
            saving = false;
            TxtRoleName.Focus();
        }
    }
}
