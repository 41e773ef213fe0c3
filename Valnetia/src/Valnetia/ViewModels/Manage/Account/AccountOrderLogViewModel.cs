/*
 * Describes one ledger entry of an account: which account, which document caused it, its type
 * given both as a number and as a code and name, the amount, the running balance and text fields.
 * Every property is a field behind a setter that stores the value and then calls
 * NotifyPropertyChanged with a literal name; no property is computed from another.
 */
namespace Valnetia.ViewModels.Manage.Account
{
    /// <summary>
    /// 账户流水视图模型
    /// </summary>
    public class AccountOrderLogViewModel : PropertyChangedBase
    {
        private string _id;
        /// <summary>
        /// 流水编号
        /// </summary>
        public string Id
        {
            get { return _id; }
            set { _id = value; NotifyPropertyChanged("Id"); }
        }

        private string _accountId;
        /// <summary>
        /// 账户编号
        /// </summary>
        public string AccountId
        {
            get { return _accountId; }
            set { _accountId = value; NotifyPropertyChanged("AccountId"); }
        }

        private string _accountName;
        /// <summary>
        /// 账户名称
        /// </summary>
        public string AccountName
        {
            get { return _accountName; }
            set { _accountName = value; NotifyPropertyChanged("AccountName"); }
        }

        /// <summary>
        /// Money values in this class use decimal, which keeps base-ten amounts exact instead of
        /// the rounding that double would add.
        /// </summary>
        private decimal _accountOriginPrice;
        /// <summary>
        /// 账户期初金额
        /// </summary>
        public decimal AccountOriginPrice
        {
            get { return _accountOriginPrice; }
            set { _accountOriginPrice = value; NotifyPropertyChanged("AccountOriginPrice"); }
        }

        /// <summary>
        /// DataId and DataNo are separate strings; setting one does not fill the other.
        /// </summary>
        private string _dataId;
        /// <summary>
        /// 单据编号
        /// </summary>
        public string DataId
        {
            get { return _dataId; }
            set { _dataId = value; NotifyPropertyChanged("DataId"); }
        }

        private string _dataNo;
        /// <summary>
        /// 单号
        /// </summary>
        public string DataNo
        {
            get { return _dataNo; }
            set { _dataNo = value; NotifyPropertyChanged("DataNo"); }
        }

        /// <summary>
        /// The numeric type and OrderTypeCode are stored independently, so nothing here keeps them
        /// in agreement.
        /// </summary>
        private int _dataType;
        /// <summary>
        /// 单据类型
        /// </summary>
        public int DataType
        {
            get { return _dataType; }
            set { _dataType = value; NotifyPropertyChanged("DataType"); }
        }

        /// <summary>
        /// Holds one of the listed codes only by convention; the setter accepts any string.
        /// </summary>
        private string _orderTypeCode;
        /// <summary>
        /// 单据类型代码（collect、sale、stockin、stockout）
        /// </summary>
        public string OrderTypeCode
        {
            get { return _orderTypeCode; }
            set { _orderTypeCode = value; NotifyPropertyChanged("OrderTypeCode"); }
        }

        private string _orderTypeName;
        /// <summary>
        /// 单据类型名称
        /// </summary>
        public string OrderTypeName
        {
            get { return _orderTypeName; }
            set { _orderTypeName = value; NotifyPropertyChanged("OrderTypeName"); }
        }

        private decimal _price;
        /// <summary>
        /// 金额
        /// </summary>
        public decimal Price
        {
            get { return _price; }
            set { _price = value; NotifyPropertyChanged("Price"); }
        }

        /// <summary>
        /// Not summed here: a caller that sets AccountOriginPrice to 100 and Price to 30 still
        /// reads 0 from this until it assigns a value.
        /// </summary>
        private decimal _accumulatePrice;
        /// <summary>
        /// 累计余额
        /// </summary>
        public decimal AccumulatePrice
        {
            get { return _accumulatePrice; }
            set { _accumulatePrice = value; NotifyPropertyChanged("AccumulatePrice"); }
        }

        /// <summary>
        /// Kept as text, so no date parsing or time zone handling happens in this class.
        /// </summary>
        private string _addTime;
        /// <summary>
        /// 时间
        /// </summary>
        public string AddTime
        {
            get { return _addTime; }
            set { _addTime = value; NotifyPropertyChanged("AddTime"); }
        }

        /// <summary>
        /// Description and Remark are two separate text fields with no link between them.
        /// </summary>
        private string _description;
        /// <summary>
        /// 说明
        /// </summary>
        public string Description
        {
            get { return _description; }
            set { _description = value; NotifyPropertyChanged("Description"); }
        }

        private string _remark;
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark
        {
            get { return _remark; }
            set { _remark = value; NotifyPropertyChanged("Remark"); }
        }
    }
}
