/*
 * Holds a role being added or edited: its id, its name and its permission types. IsAllSelected
 * stays true only while the type list is non-empty and every type is selected. The flag is
 * recomputed when the list itself changes, and through RefreshSelected when a type created with
 * this object as its parent changes its selection.
 */
using System.Collections.ObjectModel;
using System.Linq;

namespace Valnetia.ViewModels.Manage.Permission
{
    /// <summary>
    /// 新增、编辑角色视图模型
    /// </summary>
    public class PermissionRoleEditPartsViewModel : PropertyChangedBase
    {
        public PermissionRoleEditPartsViewModel()
        {
            PermissionTypes.CollectionChanged += (sender, e) => RefreshSelected();
        }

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

        private bool _isAllSelected;
        /// <summary>
        /// 是否全部选中
        /// </summary>
        public bool IsAllSelected
        {
            get { return _isAllSelected; }
            set { _isAllSelected = value; NotifyPropertyChanged("IsAllSelected"); }
        }

        /// <summary>
        /// 类型的选中变化后，重算是否全部选中
        /// </summary>
        public void RefreshSelected()
        {
            // An empty list gives false, and three types with two selected also give false.
            // Setting IsAllSelected directly changes no type.
            IsAllSelected = PermissionTypes.Count > 0 && PermissionTypes.All(t => t.IsSelected);
        }
    }
}
