/*
 * Describes one menu entry with its number, name and child entries; children are the same type, so
 * the tree can nest, though LeftMenuViewModel builds only two levels.
 */
using System.Collections.ObjectModel;

namespace Valnetia.ViewModels.Main
{
    /// <summary>
    /// 左侧菜单项视图模型
    /// </summary>
    public class MenuDataViewModel : PropertyChangedBase
    {
        private int id;
        private string name;
        /// <summary>
        /// Starts as an empty collection rather than null, so reading the children before any are
        /// set needs no null check.
        /// </summary>
        private ObservableCollection<MenuDataViewModel> menuDataList = new ObservableCollection<MenuDataViewModel>();

        /// <summary>
        /// 菜单编号（主窗口按它打开页面）
        /// </summary>
        public int Id
        {
            get { return id; }
            set { id = value; NotifyPropertyChanged("Id"); }
        }

        /// <summary>
        /// 菜单名称
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; NotifyPropertyChanged("Name"); }
        }

        /// <summary>
        /// 二级菜单
        /// </summary>
        public ObservableCollection<MenuDataViewModel> MenuDataList
        {
            get { return menuDataList; }
            set { menuDataList = value; NotifyPropertyChanged("MenuDataList"); }
        }
    }
}
