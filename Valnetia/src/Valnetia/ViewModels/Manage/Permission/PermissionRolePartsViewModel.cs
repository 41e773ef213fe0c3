/*
 * Holds a role for read-only display: its id, name and permission types, with no selection logic
 * of its own. Each setter notifies under its own name, and the type collection is created once and
 * never replaced.
 */
using System.Collections.ObjectModel;

namespace Valnetia.ViewModels.Manage.Permission
{
    /// <summary>
    /// 角色的权限（查看）视图模型
    /// </summary>
    public class PermissionRolePartsViewModel : PropertyChangedBase
    {
        private string _roleId;
        /// <summary>
        /// 角色编号（新增时为空）
        /// </summary>
        public string RoleId
        {
            get { return _roleId; }
            set { _roleId = value; NotifyPropertyChanged("RoleId"); }
        }

        private string _roleName;
        /// <summary>
        /// 角色名称
        /// </summary>
        public string RoleName
        {
            get { return _roleName; }
            set { _roleName = value; NotifyPropertyChanged("RoleName"); }
        }

        /// <summary>
        /// 权限类型
        /// </summary>
        public ObservableCollection<PermsTypePartsViewModel> PermissionTypes { get; } = new ObservableCollection<PermsTypePartsViewModel>();
    }
}
