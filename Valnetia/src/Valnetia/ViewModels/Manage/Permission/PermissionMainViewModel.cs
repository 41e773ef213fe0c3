/*
 * Holds the state of the permission page: the chosen role id, a numeric mode for the right-hand
 * panel, the roles shown and the full set of assignable permissions grouped by type. Both
 * collections are created once and kept for the object's life; only their contents change.
 */
using System.Collections.ObjectModel;

namespace Valnetia.ViewModels.Manage.Permission
{
    /// <summary>
    /// 权限管理主页视图模型
    /// </summary>
    public class PermissionMainViewModel : PropertyChangedBase
    {
        private string _selectedRoleId;
        /// <summary>
        /// 选中的角色
        /// </summary>
        public string SelectedRoleId
        {
            get { return _selectedRoleId; }
            set { _selectedRoleId = value; NotifyPropertyChanged("SelectedRoleId"); }
        }

        /// <summary>
        /// Starts at 0, the add-or-edit state named in its comment.
        /// </summary>
        private int _status;
        /// <summary>
        /// 右侧显示状态（0新增、编辑角色）
        /// </summary>
        public int Status
        {
            get { return _status; }
            set { _status = value; NotifyPropertyChanged("Status"); }
        }

        /// <summary>
        /// 角色列表
        /// </summary>
        public ObservableCollection<PermsRolePartsViewModel> Roles { get; } = new ObservableCollection<PermsRolePartsViewModel>();

        /// <summary>
        /// 可分配的全部权限（按类型）
        /// </summary>
        public ObservableCollection<PermsTypePartsViewModel> OwnPermissionTypeList { get; } = new ObservableCollection<PermsTypePartsViewModel>();
    }
}
