/*
 * Holds the form for adding or editing an account: text fields, an enabled state stored as a
 * string, a mode number and a fixed list of enabled-state choices. Reset clears the four input
 * fields so the same instance can be reused.
 */
using System.Collections.ObjectModel;

namespace Valnetia.ViewModels.Manage.Account
{
    /// <summary>
    /// 账户新增、编辑视图模型
    /// </summary>
    public class AccountDetailViewModel : PropertyChangedBase
    {
        private string _id;
        /// <summary>
        /// 账户编号
        /// </summary>
        public string Id
        {
            get { return _id; }
            set { _id = value; NotifyPropertyChanged("Id"); }
        }

        private string _name;
        /// <summary>
        /// 账户名称
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; NotifyPropertyChanged("Name"); }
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
        /// Kept as text, so a choice is matched by the string "0" or "1", not by number.
        /// </summary>
        private string _enabled;
        /// <summary>
        /// 启用状态（0停用 1启用）
        /// </summary>
        public string Enabled
        {
            get { return _enabled; }
            set { _enabled = value; NotifyPropertyChanged("Enabled"); }
        }

        /// <summary>
        /// Starts at 0, the add mode; Reset leaves it as it is.
        /// </summary>
        private int _actionMode;
        /// <summary>
        /// 0新增 1编辑
        /// </summary>
        public int ActionMode
        {
            get { return _actionMode; }
            set { _actionMode = value; NotifyPropertyChanged("ActionMode"); }
        }

        /// <summary>
        /// 启用状态选项
        /// </summary>
        public ObservableCollection<DataValueViewModel> EnabledCollection { get; } = new ObservableCollection<DataValueViewModel>();

        /// <summary>
        /// 清空输入
        /// </summary>
        public void Reset()
        {
            // Each assignment goes through a property setter, so four change notifications are
            // raised; ActionMode and the EnabledCollection choices are left untouched.
            Id = null;
            Name = null;
            Description = null;
            Enabled = null;
        }
    }
}
