/*
 * Holds a permission type and its permissions. IsSelected stays true only while the type has at
 * least one permission and all of them are selected. Changes flow upward: a permission's
 * IsSelected calls RefreshSelected here, which sets IsSelected, which in turn calls the owning
 * edit model's RefreshSelected when a parent was given.
 */
using System.Collections.ObjectModel;
using System.Linq;

namespace Valnetia.ViewModels.Manage.Permission
{
    /// <summary>
    /// 权限类型视图模型：其中的权限全部选中时本类型也选中
    /// </summary>
    public class PermsTypePartsViewModel : PropertyChangedBase
    {
        private readonly PermissionRoleEditPartsViewModel parent;

        public PermsTypePartsViewModel()
        {
            // The subscription is made in the parameterless constructor, which the parent
            // constructor chains to. So every instance recomputes on add, remove or clear,
            // whichever constructor built it.
            Permissions.CollectionChanged += (sender, e) => RefreshSelected();
        }

        public PermsTypePartsViewModel(PermissionRoleEditPartsViewModel parent) : this()
        {
            this.parent = parent;
        }

        private string _id;
        /// <summary>
        /// 类型编号
        /// </summary>
        public string Id
        {
            get { return _id; }
            set { _id = value; NotifyPropertyChanged("Id"); }
        }

        private string _permissionTypeName;
        /// <summary>
        /// 类型名称
        /// </summary>
        public string PermissionTypeName
        {
            get { return _permissionTypeName; }
            set { _permissionTypeName = value; NotifyPropertyChanged("PermissionTypeName"); }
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
                parent?.RefreshSelected();
            }
        }

        /// <summary>
        /// 本类型的权限
        /// </summary>
        public ObservableCollection<PermsPartsViewModel> Permissions { get; } = new ObservableCollection<PermsPartsViewModel>();

        /// <summary>
        /// 权限的选中变化后，重算本类型是否选中
        /// </summary>
        public void RefreshSelected()
        {
            // Clearing the list forces false. A direct set of IsSelected holds only until the next
            // permission or list change recomputes it.
            IsSelected = Permissions.Count > 0 && Permissions.All(p => p.IsSelected);
        }
    }
}
