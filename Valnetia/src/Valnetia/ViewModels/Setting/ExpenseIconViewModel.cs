/*
 * Holds one icon choice for income and expense categories: id, name, icon location, icon kind and
 * sort order, each notifying when set.
 */
namespace Valnetia.ViewModels.Setting
{
    /// <summary>
    /// 收支类别图标
    /// </summary>
    public class ExpenseIconViewModel : PropertyChangedBase
    {
        private string id;
        private string name;
        private string icon;
        private int iconType;
        /// <summary>
        /// Changing Sort only notifies. It does not move the item within any list, so a list
        /// holding these items has to be re-sorted.
        /// </summary>
        private int sort;

        /// <summary>
        /// 编号
        /// </summary>
        public string Id
        {
            get { return id; }
            set { id = value; NotifyPropertyChanged("Id"); }
        }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; NotifyPropertyChanged("Name"); }
        }

        /// <summary>
        /// 图标地址
        /// </summary>
        public string Icon
        {
            get { return icon; }
            set { icon = value; NotifyPropertyChanged("Icon"); }
        }

        /// <summary>
        /// 图标类型
        /// </summary>
        public int IconType
        {
            get { return iconType; }
            set { iconType = value; NotifyPropertyChanged("IconType"); }
        }

        /// <summary>
        /// 排序
        /// </summary>
        public int Sort
        {
            get { return sort; }
            set { sort = value; NotifyPropertyChanged("Sort"); }
        }
    }
}
