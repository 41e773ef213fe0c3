/*
 * Represents one row of the expense list. Besides the entry's own data, it carries a row number, a
 * check flag that ExpenseMainViewModel reads and writes for select-all, and a running total. Each
 * property stores its value in a private field and then calls NotifyPropertyChanged with its name,
 * without comparing old and new values, so setting the same value still notifies.
 */
namespace Valnetia.ViewModels.MyApp.Expense
{
    /// <summary>
    /// 记账单视图模型
    /// </summary>
    public class ExpenseViewModel : PropertyChangedBase
    {
        /// <summary>
        /// Series is never set in this class, so the row number is whatever the code filling the
        /// list gives it.
        /// </summary>
        private long _series;
        /// <summary>
        /// 序号
        /// </summary>
        public long Series
        {
            get { return _series; }
            set { _series = value; this.NotifyPropertyChanged("Series"); }
        }

        /// <summary>
        /// IsChecked is set by ExpenseMainViewModel.RefreshDataCheck and read by RefreshAllCheck;
        /// changing it on its own does not update the select-all flag.
        /// </summary>
        private bool _isChecked;
        /// <summary>
        /// 是否选中
        /// </summary>
        public bool IsChecked
        {
            get { return _isChecked; }
            set { _isChecked = value; this.NotifyPropertyChanged("IsChecked"); }
        }

        private string _id;
        /// <summary>
        /// 记账单ID
        /// </summary>
        public string Id
        {
            get { return _id; }
            set { _id = value; this.NotifyPropertyChanged("Id"); }
        }

        private string _code;
        /// <summary>
        /// 类型ID
        /// </summary>
        public string Code
        {
            get { return _code; }
            set { _code = value; this.NotifyPropertyChanged("Code"); }
        }

        private string _name;
        /// <summary>
        /// 类型名称
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; this.NotifyPropertyChanged("Name"); }
        }

        private string _icon;
        /// <summary>
        /// 类型图标
        /// </summary>
        public string Icon
        {
            get { return _icon; }
            set { _icon = value; this.NotifyPropertyChanged("Icon"); }
        }

        /// <summary>
        /// Type uses the same 1 and 2 values that ExpenseMainViewModel.SearchType filters on.
        /// </summary>
        private int _type;
        /// <summary>
        /// 1支出 2收入
        /// </summary>
        public int Type
        {
            get { return _type; }
            set { _type = value; this.NotifyPropertyChanged("Type"); }
        }

        private string _accountId;
        /// <summary>
        /// 账户ID
        /// </summary>
        public string AccountId
        {
            get { return _accountId; }
            set { _accountId = value; this.NotifyPropertyChanged("AccountId"); }
        }

        private string _accountName;
        /// <summary>
        /// 账户名称
        /// </summary>
        public string AccountName
        {
            get { return _accountName; }
            set { _accountName = value; this.NotifyPropertyChanged("AccountName"); }
        }

        private string _description;
        /// <summary>
        /// 备注
        /// </summary>
        public string Description
        {
            get { return _description; }
            set { _description = value; this.NotifyPropertyChanged("Description"); }
        }

        /// <summary>
        /// Money is a non-nullable decimal, so a row without an amount shows 0.
        /// </summary>
        private decimal _money;
        /// <summary>
        /// 金额
        /// </summary>
        public decimal Money
        {
            get { return _money; }
            set { _money = value; this.NotifyPropertyChanged("Money"); }
        }

        /// <summary>
        /// AccumulateMoney is stored, not computed from Money here: a row with Money 20 that
        /// follows rows totalling 100 holds 120 only if the code filling the list sets it so.
        /// </summary>
        private decimal _accumulateMoney;
        /// <summary>
        /// 累计金额
        /// </summary>
        public decimal AccumulateMoney
        {
            get { return _accumulateMoney; }
            set { _accumulateMoney = value; this.NotifyPropertyChanged("AccumulateMoney"); }
        }

        /// <summary>
        /// AddTime is held as text, so sorting or comparing rows by date needs parsing first.
        /// </summary>
        private string _addTime;
        /// <summary>
        /// 业务时间
        /// </summary>
        public string AddTime
        {
            get { return _addTime; }
            set { _addTime = value; this.NotifyPropertyChanged("AddTime"); }
        }
    }
}
