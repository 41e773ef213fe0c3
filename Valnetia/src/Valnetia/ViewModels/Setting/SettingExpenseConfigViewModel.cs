/*
 * Paging and filter state for the category list: page number, page size, category type and the
 * rows shown, each a field with a setter that stores and then notifies under its name.
 */
using System.Collections.ObjectModel;

namespace Valnetia.ViewModels.Setting
{
    /// <summary>
    /// 收支类别设置视图模型
    /// </summary>
    public class SettingExpenseConfigViewModel : PropertyChangedBase
    {
        /// <summary>
        /// A fresh instance asks for page 1 with 30 rows per page; the setters take any integer,
        /// including 0 or negative.
        /// </summary>
        private int pageIndex = 1;
        private int pageSize = 30;
        /// <summary>
        /// Starts at 1, which the ExpenseType comment gives as expense; no check limits the value
        /// to 1 or 2.
        /// </summary>
        private int expenseType = 1;
        /// <summary>
        /// The list starts empty rather than null, but the setter accepts any value, including
        /// null, and swaps in the whole collection instead of editing the items.
        /// </summary>
        private ObservableCollection<SettingExpenseConfigItemViewModel> expenseConfigItems = new ObservableCollection<SettingExpenseConfigItemViewModel>();

        /// <summary>
        /// 页码
        /// </summary>
        public int PageIndex
        {
            get { return pageIndex; }
            set { pageIndex = value; NotifyPropertyChanged("PageIndex"); }
        }

        /// <summary>
        /// 每页条数
        /// </summary>
        public int PageSize
        {
            get { return pageSize; }
            set { pageSize = value; NotifyPropertyChanged("PageSize"); }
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
        /// 收支类别
        /// </summary>
        public ObservableCollection<SettingExpenseConfigItemViewModel> ExpenseConfigItems
        {
            get { return expenseConfigItems; }
            set { expenseConfigItems = value; NotifyPropertyChanged("ExpenseConfigItems"); }
        }
    }
}
