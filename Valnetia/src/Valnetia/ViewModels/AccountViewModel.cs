/*
 * A bindable account row. Every property setter stores the value and then passes the property's
 * own name to NotifyPropertyChanged so bound controls refresh. Setters do not compare with the old
 * value before notifying. The two amounts are decimal, while Status and AddTime are kept as text
 * exactly as assigned.
 */
namespace Valnetia.ViewModels
{
    /// <summary>
    /// 账户视图模型
    /// </summary>
    public class AccountViewModel : PropertyChangedBase
    {
        private string id;
        private string name;
        private decimal originPrice;
        private decimal remainPrice;
        private string description;
        private string status;
        private string addTime;

        /// <summary>
        /// 账户编号
        /// </summary>
        public string Id
        {
            get { return id; }
            // The literal passed to NotifyPropertyChanged must equal the property name. Renaming a
            // property without changing its literal leaves its bindings stale.
            set { id = value; NotifyPropertyChanged("Id"); }
        }

        /// <summary>
        /// 账户名称
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; NotifyPropertyChanged("Name"); }
        }

        /// <summary>
        /// 期初金额
        /// </summary>
        public decimal OriginPrice
        {
            get { return originPrice; }
            // This is a decimal amount, so values bound from text keep exact decimal digits
            // instead of binary rounding.
            set { originPrice = value; NotifyPropertyChanged("OriginPrice"); }
        }

        /// <summary>
        /// 余额
        /// </summary>
        public decimal RemainPrice
        {
            get { return remainPrice; }
            // Set independently of OriginPrice. Nothing here derives the balance from the opening
            // amount.
            set { remainPrice = value; NotifyPropertyChanged("RemainPrice"); }
        }

        /// <summary>
        /// 备注
        /// </summary>
        public string Description
        {
            get { return description; }
            set { description = value; NotifyPropertyChanged("Description"); }
        }

        /// <summary>
        /// 启用状态（0停用 1启用）
        /// </summary>
        public string Status
        {
            get { return status; }
            // Stored as text. Nothing here checks that it is "0" or "1".
            set { status = value; NotifyPropertyChanged("Status"); }
        }

        /// <summary>
        /// 添加时间
        /// </summary>
        public string AddTime
        {
            get { return addTime; }
            // Kept as text as assigned. No date parsing or formatting happens here.
            set { addTime = value; NotifyPropertyChanged("AddTime"); }
        }
    }
}
