/*
 * Builds the fixed left menu tree in the constructor and tracks which first-level, second-level
 * and final entries are selected. Each entry comes from the Menu helper, which sets its number,
 * name and child list; the selection numbers are plain ints never checked against the tree.
 */
using System.Collections.ObjectModel;

namespace Valnetia.ViewModels.Main
{
    /// <summary>
    /// 左侧菜单视图模型：菜单编号与主窗口打开的页面一一对应（见 MainWindow.LeftMenuContent_MenuClick）
    /// </summary>
    public class LeftMenuViewModel : PropertyChangedBase
    {
        private ObservableCollection<MenuDataViewModel> menuDataList = new ObservableCollection<MenuDataViewModel>();
        /// <summary>
        /// The three selection fields start at 0, which is also the number of the first entry, so a
        /// new instance reads as if that entry were selected.
        /// </summary>
        private int menuDataId;
        private int secondMenuDataId;
        private int finalMenuDataId;

        public LeftMenuViewModel()
        {
            // Entry numbers are not in display order (the reports group is 6 with children 4, 5,
            // 107 and 7), but every number in the tree is distinct.
            MenuDataList.Add(Menu(0, "首页"));
            MenuDataList.Add(Menu(1, "进销存", Menu(2, "收购开单"), Menu(3, "销售开单")));
            MenuDataList.Add(Menu(6, "报表", Menu(4, "库存结余"), Menu(5, "进销统计"), Menu(107, "利润报表"), Menu(7, "经营分析")));
            MenuDataList.Add(Menu(8, "出入库"));
            MenuDataList.Add(Menu(9, "管理", Menu(10, "员工管理"), Menu(11, "权限管理"), Menu(12, "仓库管理"), Menu(13, "货品管理"),
                Menu(14, "账户管理"), Menu(15, "农户管理"), Menu(16, "货主管理"), Menu(17, "买家管理")));
            MenuDataList.Add(Menu(19, "我的应用"));
            MenuDataList.Add(Menu(20, "设置"));
        }

        private static MenuDataViewModel Menu(int id, string name, params MenuDataViewModel[] children)
        {
            // The params array is copied into a new collection, so an entry with no children gets
            // an empty list, never null.
            return new MenuDataViewModel { Id = id, Name = name, MenuDataList = new ObservableCollection<MenuDataViewModel>(children) };
        }

        /// <summary>
        /// 菜单（一级，可带二级）
        /// </summary>
        public ObservableCollection<MenuDataViewModel> MenuDataList
        {
            get { return menuDataList; }
            set { menuDataList = value; NotifyPropertyChanged("MenuDataList"); }
        }

        /// <summary>
        /// 选中的一级菜单
        /// </summary>
        public int MenuDataId
        {
            get { return menuDataId; }
            set { menuDataId = value; NotifyPropertyChanged("MenuDataId"); }
        }

        /// <summary>
        /// 选中的二级菜单
        /// </summary>
        public int SecondMenuDataId
        {
            get { return secondMenuDataId; }
            set { secondMenuDataId = value; NotifyPropertyChanged("SecondMenuDataId"); }
        }

        /// <summary>
        /// 最终打开的菜单（-1 表示当前页面不在菜单中）
        /// </summary>
        public int FinalMenuDataId
        {
            get { return finalMenuDataId; }
            set { finalMenuDataId = value; NotifyPropertyChanged("FinalMenuDataId"); }
        }
    }
}
