/*
 * Holds one role choice for selection lists, an id and a name; each setter stores the value and
 * notifies under its own name.
 */
namespace Valnetia.ViewModels.Manage.Staffer
{
    /// <summary>
    /// 角色选项视图模型
    /// </summary>
    public class RoleViewModel : PropertyChangedBase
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

        private string _name;
        /// <summary>
        /// 角色名称
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; NotifyPropertyChanged("Name"); }
        }
    }
}
