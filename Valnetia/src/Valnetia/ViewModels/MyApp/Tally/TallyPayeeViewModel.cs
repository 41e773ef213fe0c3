/*
 * Holds one row of the payment record list, with its serial number, trader, amount, running total,
 * account, timestamps and a checked flag for multi-select. TallyScanViewModel reads and writes
 * IsChecked in its select-all logic, and TallyPayerViewModel reuses this class unchanged for
 * payments out.
 */
namespace Valnetia.ViewModels.MyApp.Tally
{
    /// <summary>
    /// 收款记录视图模型
    /// </summary>
    public class TallyPayeeViewModel : PropertyChangedBase
    {
        /// <summary>
        /// The serial number is separate from Id and is kept as given, not computed here from the
        /// row's position.
        /// </summary>
        private long _serial;
        /// <summary>序号</summary>
        public long Serial { get { return _serial; } set { _serial = value; NotifyPropertyChanged("Serial"); } }

        private long _id;
        /// <summary>记录ID</summary>
        public long Id { get { return _id; } set { _id = value; NotifyPropertyChanged("Id"); } }

        private long _traderId;
        /// <summary>交易对象ID</summary>
        public long TraderId { get { return _traderId; } set { _traderId = value; NotifyPropertyChanged("TraderId"); } }

        private string _traderName;
        /// <summary>交易对象</summary>
        public string TraderName { get { return _traderName; } set { _traderName = value; NotifyPropertyChanged("TraderName"); } }

        private string _traderPhone;
        /// <summary>交易对象电话</summary>
        public string TraderPhone { get { return _traderPhone; } set { _traderPhone = value; NotifyPropertyChanged("TraderPhone"); } }

        /// <summary>
        /// The trade time is a display string, unlike the DateTime used in the detail form.
        /// </summary>
        private string _traderTime;
        /// <summary>交易时间</summary>
        public string TraderTime { get { return _traderTime; } set { _traderTime = value; NotifyPropertyChanged("TraderTime"); } }

        /// <summary>
        /// Holds the numeric amount as a decimal, while the detail form keeps the raw text.
        /// </summary>
        private decimal _money;
        /// <summary>金额</summary>
        public decimal Money { get { return _money; } set { _money = value; NotifyPropertyChanged("Money"); } }

        /// <summary>
        /// The accumulated amount is stored as given; this class does not add Money to any previous
        /// row.
        /// </summary>
        private decimal _accumulateMoney;
        /// <summary>累计金额</summary>
        public decimal AccumulateMoney { get { return _accumulateMoney; } set { _accumulateMoney = value; NotifyPropertyChanged("AccumulateMoney"); } }

        private string _accountId;
        /// <summary>账户ID</summary>
        public string AccountId { get { return _accountId; } set { _accountId = value; NotifyPropertyChanged("AccountId"); } }

        private string _accountName;
        /// <summary>账户名称</summary>
        public string AccountName { get { return _accountName; } set { _accountName = value; NotifyPropertyChanged("AccountName"); } }

        private string _remark;
        /// <summary>备注</summary>
        public string Remark { get { return _remark; } set { _remark = value; NotifyPropertyChanged("Remark"); } }

        private string _addTime;
        /// <summary>添加时间</summary>
        public string AddTime { get { return _addTime; } set { _addTime = value; NotifyPropertyChanged("AddTime"); } }

        /// <summary>
        /// A display string, like AddTime.
        /// </summary>
        private string _lastUpdateTime;
        /// <summary>最后修改时间</summary>
        public string LastUpdateTime { get { return _lastUpdateTime; } set { _lastUpdateTime = value; NotifyPropertyChanged("LastUpdateTime"); } }

        /// <summary>
        /// RefreshDataCheck writes this for every row, and RefreshAllCheck reads it to decide the
        /// select-all state.
        /// </summary>
        private bool _isChecked;
        /// <summary>是否选中</summary>
        public bool IsChecked { get { return _isChecked; } set { _isChecked = value; NotifyPropertyChanged("IsChecked"); } }
    }
}
