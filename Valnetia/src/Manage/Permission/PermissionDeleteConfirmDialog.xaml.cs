/*
 * Confirmation dialog for deleting a role. It keeps the PermissionRoleParts view passed to its
 * constructor, and both buttons hide the "MainDialogHost" dialog host.
 */
using System.Windows;
using Valnetia.Skin.Windows.Controls;

namespace Valnetia.Pages.Manage.Permission
{
        /// <summary>
        /// PermissionDeleteConfirmDialog.xaml 的交互逻辑
        /// </summary>
        public partial class PermissionDeleteConfirmDialog
    {
        private PermissionRoleParts permissionRoleParts;
        public PermissionDeleteConfirmDialog(PermissionRoleParts permissionRoleParts)
        {
            InitializeComponent();
            this.permissionRoleParts = permissionRoleParts;
        }

        /// <summary>
        /// The dialog is hidden first, and only then is Delete called on the stored role view.
        /// </summary>
        private void BtnDelete_Click(object sender, RoutedEventArgs e)
        {
            DialogHost.Hide("MainDialogHost");
            permissionRoleParts.Delete();
        }

        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            DialogHost.Hide("MainDialogHost");
        }
    }
}
