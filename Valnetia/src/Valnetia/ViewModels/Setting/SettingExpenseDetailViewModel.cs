/*
 * State for the add or edit category form: mode, id, name, chosen icon id, current icon address,
 * category type and the icons on offer. Each property stores its field and calls
 * NotifyPropertyChanged with its name. IconId and Icon are held apart, so picking a new icon id
 * leaves the old address in Icon until it is assigned too.
 */
using System.Collections.ObjectModel;

namespace Valnetia.ViewModels.Setting
{
    /// <summary>
    /// 收支类别新增编辑视图模型
    /// </summary>
    public class SettingExpenseDetailViewModel : PropertyChangedBase
    {
        /// <summary>
        /// actionMode starts at 0; which integer stands for add and which for edit is not set in
        /// this class.
        /// </summary>
        private int actionMode;
        private string id;
        private string expenseName;
        private string iconId;
        private string icon;
        /// <summary>
        /// Unlike the list view model, expenseType here starts at 0, outside the 1 or 2 values in
        /// its comment, until it is assigned.
        /// </summary>
        private int expenseType;
        /// <summary>
        /// Starts as an empty collection; assigning ExpenseIcons swaps in another collection rather
        /// than copying items into this one.
        /// </summary>
        private ObservableCollection<ExpenseIconViewModel> expenseIcons = new ObservableCollection<ExpenseIconViewModel>();

        /// <summary>
        /// 新增或编辑
        /// </summary>
        public int ActionMode
        {
            get { return actionMode; }
            set { actionMode = value; NotifyPropertyChanged("ActionMode"); }
        }

        /// <summary>
        /// 编号
        /// </summary>
        public string Id
        {
            get { return id; }
            set { id = value; NotifyPropertyChanged("Id"); }
        }

        /// <summary>
        /// 类别名称
        /// </summary>
        public string ExpenseName
        {
            get { return expenseName; }
            set { expenseName = value; NotifyPropertyChanged("ExpenseName"); }
        }

        /// <summary>
        /// 选中的图标
        /// </summary>
        public string IconId
        {
            get { return iconId; }
            set { iconId = value; NotifyPropertyChanged("IconId"); }
        }

        /// <summary>
        /// 原图标地址
        /// </summary>
        public string Icon
        {
            get { return icon; }
            set { icon = value; NotifyPropertyChanged("Icon"); }
        }

        /// <summary>
        /// 类型（1支出 2收入）
        /// </summary>
        public int ExpenseType
        {
            get { return expenseType; }
            set { expenseType = value; NotifyPropertyChanged("ExpenseType"); }
        }

        /// <summary>
        /// 可选图标
        /// </summary>
        public ObservableCollection<ExpenseIconViewModel> ExpenseIcons
        {
            get { return expenseIcons; }
            set { expenseIcons = value; NotifyPropertyChanged("ExpenseIcons"); }
        }
    }
}
