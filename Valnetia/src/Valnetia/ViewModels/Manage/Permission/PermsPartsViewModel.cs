/*
 * Holds one permission: its id, name and selection flag. When built with a parent type, it asks
 * that type to recompute its own selection each time IsSelected is set.
 */
namespace Valnetia.ViewModels.Manage.Permission
{
    /// <summary>
    /// 单个权限视图模型
    /// </summary>
    public class PermsPartsViewModel : PropertyChangedBase
    {
        private readonly PermsTypePartsViewModel parent;

        /// <summary>
        /// Built this way, parent stays null and selection changes are not passed up.
        /// </summary>
        public PermsPartsViewModel()
        {
        }

        public PermsPartsViewModel(PermsTypePartsViewModel parent)
        {
            this.parent = parent;
        }

        private string _id;
        /// <summary>
        /// 权限编号
        /// </summary>
        public string Id
        {
            get { return _id; }
            set { _id = value; NotifyPropertyChanged("Id"); }
        }

        private string _permissionName;
        /// <summary>
        /// 权限名称
        /// </summary>
        public string PermissionName
        {
            get { return _permissionName; }
            set { _permissionName = value; NotifyPropertyChanged("PermissionName"); }
        }

        private bool _isSelected;
        /// <summary>
        /// 是否选中
        /// </summary>
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                NotifyPropertyChanged("IsSelected");
                // This runs after the notification. The parent should be the type whose
                // Permissions holds this item, because its recomputation reads only that list.
                parent?.RefreshSelected();
            }
        }
    }
}
