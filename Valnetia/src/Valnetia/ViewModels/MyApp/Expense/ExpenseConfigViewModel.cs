/*
 * Holds one expense category for binding: an id, a display name, an icon path and a sort number,
 * each exposed through a property whose setter stores the value and then calls
 * NotifyPropertyChanged with the property's name as a string literal.
 */
namespace Valnetia.ViewModels.MyApp.Expense
{
    /// <summary>
    /// 记账类型视图模型
    /// </summary>
    public class ExpenseConfigViewModel : PropertyChangedBase
    {
        private string _id;
        /// <summary>
        /// 类型ID
        /// </summary>
        public string Id
        {
            get { return _id; }
            set { _id = value; this.NotifyPropertyChanged("Id"); }
        }

        private string _expenseName;
        /// <summary>
        /// 类型名称
        /// </summary>
        public string ExpenseName
        {
            get { return _expenseName; }
            set { _expenseName = value; this.NotifyPropertyChanged("ExpenseName"); }
        }

        private string _iconPath;
        /// <summary>
        /// 图标
        /// </summary>
        public string IconPath
        {
            get { return _iconPath; }
            set { _iconPath = value; this.NotifyPropertyChanged("IconPath"); }
        }

        /// <summary>
        /// Sequence is only stored here; no ordering by it happens in this class, and a new
        /// instance starts at 0.
        /// </summary>
        private int _sequence;
        /// <summary>
        /// 排序
        /// </summary>
        public int Sequence
        {
            get { return _sequence; }
            set { _sequence = value; this.NotifyPropertyChanged("Sequence"); }
        }
    }
}
