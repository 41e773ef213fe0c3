/*
 * A card for one role on the permission page: Edit passes its view model to the owning page, and
 * Delete opens a confirmation dialog that is given this card. Delete runs the remote role removal
 * on a worker thread and shows a busy indicator meanwhile. Back on the UI context it hides the
 * indicator, then either reports a failed result or asks the page to reload.
 */
using System.Windows;
using System.Windows.Controls;
using SeldaTro.Support;
using Valnetia.Skin.Windows.Controls;
using Valnetia.Support;
using Valnetia.ViewModels;
using Valnetia.ViewModels.Manage.Permission;

namespace Valnetia.Pages.Manage.Permission
{
    /// <summary>
    /// PermissionRoleParts.xaml 的交互逻辑
    /// </summary>
    public partial class PermissionRoleParts : Border
    {
        public PermsRolePartsViewModel PermsRolePartsViewModel { get; set; }

        /// <summary>
        /// Created on the first delete click and reused for every later one.
        /// </summary>
        private PermissionDeleteConfirmDialog permissionDeleteConfirmDialog;

        private readonly PermissionMainPage permissionMainPage;

        public PermissionRoleParts(PermissionMainPage permissionMainPage)
        {
            InitializeComponent();
            this.permissionMainPage = permissionMainPage;
        }

        private void BtnEdit_OnClick(object sender, RoutedEventArgs e)
        {
            permissionMainPage.RedirectRoleEditView(PermsRolePartsViewModel);
        }

        private void BtnDel_OnClick(object sender, RoutedEventArgs e)
        {
            if (permissionDeleteConfirmDialog == null)
            {
                permissionDeleteConfirmDialog = new PermissionDeleteConfirmDialog(this);
            }
            DialogHost.Show(permissionDeleteConfirmDialog);
        }

        #region 业务方法

        public void Delete()
        {
            var task = System.Threading.Tasks.Task.Run(() =>
            {
                // 远程调用
                return GBiz.PurchaserRoleService.DelRole(PermsRolePartsViewModel.Id);
            });
            // 加载
            BusyIndicator.Show();
            // Runs on the context captured here, so Delete must be called from the UI thread.
            task.ContinueWith(t =>
            {
                BusyIndicator.Hide();
                if (t.IsCompleted)
                {
                    // 获取结果
                    var result = t.Result;
                    // A failed result is reported and the page is not refreshed.
                    if (!result.Flag)
                    {
                        UIHelper.HandleRemoteResult(result);
                        return;
                    }

                    permissionMainPage.RefreshData();
                }
            }, System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());
        }

        #endregion
    }
}
