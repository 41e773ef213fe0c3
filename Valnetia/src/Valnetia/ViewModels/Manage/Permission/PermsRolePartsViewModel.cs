/*
 * Holds one role as listed: id, name, note, status, the added and last-changed times, and its
 * permission types, whose permissions carry a selected flag. Every setter stores and notifies
 * under its own name with no equality check. The type list is created once and never replaced, so
 * callers fill it rather than assign it.
 */
using System.Collections.ObjectModel;

namespace Valnetia.ViewModels.Manage.Permission
{
    /// <summary>
    /// 角色（含各类型下的权限）视图模型
    /// </summary>
    public class PermsRolePartsViewModel : PropertyChangedBase
    {
        private string _id;
        /// <summary>
        /// 角色编号
        /// </summary>
        public string Id
        {
            get { return _id; }
            set { _id = value; NotifyPropertyChanged("Id"); }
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

        private string _description;
        /// <summary>
        /// 备注
        /// </summary>
        public string Description
        {
            get { return _description; }
            set { _description = value; NotifyPropertyChanged("Description"); }
        }

        /// <summary>
        /// Kept as a bare int; nothing in this class gives its values a meaning.
        /// </summary>
        private int _status;
        /// <summary>
        /// 状态
        /// </summary>
        public int Status
        {
            get { return _status; }
            set { _status = value; NotifyPropertyChanged("Status"); }
        }

        /// <summary>
        /// Both times are held as ready-made text and are not parsed or compared here.
        /// </summary>
        private string _addTime;
        /// <summary>
        /// 添加时间
        /// </summary>
        public string AddTime
        {
            get { return _addTime; }
            set { _addTime = value; NotifyPropertyChanged("AddTime"); }
        }

        private string _lastUpdateTime;
        /// <summary>
        /// 最后修改时间
        /// </summary>
        public string LastUpdateTime
        {
            get { return _lastUpdateTime; }
            set { _lastUpdateTime = value; NotifyPropertyChanged("LastUpdateTime"); }
        }

        /// <summary>
        /// 权限类型（其中的权限带是否选中）
        /// </summary>
        public ObservableCollection<PermsTypePartsViewModel> PermissionTypeList { get; } = new ObservableCollection<PermsTypePartsViewModel>();
    }
}
