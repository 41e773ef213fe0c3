/*
 * Holds one stock order shown in an order trace record, with its header fields, a detail line
 * collection and two totals. Each setter stores its value and then calls NotifyPropertyChanged
 * with the property's own name, without comparing against the old value. Most header fields have a
 * matching bool "Changed" property that callers set on their own, since nothing here derives them
 * from the values. TotalAmount and TotalVolume stay as they are until RefreshSummary is called,
 * which sums them from OrderItemList.
 */
using System.Collections.ObjectModel;
using System.Linq;

namespace Valnetia.ViewModels.MyApp.Order
{
    /// <summary>
    /// 跟踪记录中的库存订单视图模型
    /// </summary>
    public class OrderTraceStockOrderViewModel : PropertyChangedBase
    {
        /// <summary>
        /// Backing fields like this one are read and written only through their properties, so the
        /// change notification is never skipped when the value changes.
        /// </summary>
        private string _id;
        /// <summary>订单ID</summary>
        public string Id { get { return _id; } set { _id = value; NotifyPropertyChanged("Id"); } }

        private string _sn;
        /// <summary>订单编号</summary>
        public string Sn { get { return _sn; } set { _sn = value; NotifyPropertyChanged("Sn"); } }

        private string _stockId;
        /// <summary>仓库ID</summary>
        public string StockId { get { return _stockId; } set { _stockId = value; NotifyPropertyChanged("StockId"); } }

        private string _stockName;
        /// <summary>仓库名称</summary>
        public string StockName { get { return _stockName; } set { _stockName = value; NotifyPropertyChanged("StockName"); } }

        /// <summary>
        /// This flag is independent of StockName: assigning StockName leaves it untouched, so
        /// whoever fills the model must set each Changed flag explicitly.
        /// </summary>
        private bool _stockNameChanged;
        /// <summary>仓库改变状态</summary>
        public bool StockNameChanged { get { return _stockNameChanged; } set { _stockNameChanged = value; NotifyPropertyChanged("StockNameChanged"); } }

        private string _stockCustomerId;
        /// <summary>客户ID</summary>
        public string StockCustomerId { get { return _stockCustomerId; } set { _stockCustomerId = value; NotifyPropertyChanged("StockCustomerId"); } }

        private string _stockCustomerName;
        /// <summary>客户名称</summary>
        public string StockCustomerName { get { return _stockCustomerName; } set { _stockCustomerName = value; NotifyPropertyChanged("StockCustomerName"); } }

        private bool _stockCustomerNameChanged;
        /// <summary>客户改变状态</summary>
        public bool StockCustomerNameChanged { get { return _stockCustomerNameChanged; } set { _stockCustomerNameChanged = value; NotifyPropertyChanged("StockCustomerNameChanged"); } }

        private string _stockCustomerPhone;
        /// <summary>客户电话</summary>
        public string StockCustomerPhone { get { return _stockCustomerPhone; } set { _stockCustomerPhone = value; NotifyPropertyChanged("StockCustomerPhone"); } }

        private bool _stockCustomerPhoneChanged;
        /// <summary>客户电话改变状态</summary>
        public bool StockCustomerPhoneChanged { get { return _stockCustomerPhoneChanged; } set { _stockCustomerPhoneChanged = value; NotifyPropertyChanged("StockCustomerPhoneChanged"); } }

        private string _accountId;
        /// <summary>账户ID</summary>
        public string AccountId { get { return _accountId; } set { _accountId = value; NotifyPropertyChanged("AccountId"); } }

        private string _accountName;
        /// <summary>账户名称</summary>
        public string AccountName { get { return _accountName; } set { _accountName = value; NotifyPropertyChanged("AccountName"); } }

        private bool _accountNameChanged;
        /// <summary>账户改变状态</summary>
        public bool AccountNameChanged { get { return _accountNameChanged; } set { _accountNameChanged = value; NotifyPropertyChanged("AccountNameChanged"); } }

        /// <summary>
        /// The order time is kept as a string, so any formatting or parsing happens outside this
        /// class.
        /// </summary>
        private string _orderTime;
        /// <summary>下单时间</summary>
        public string OrderTime { get { return _orderTime; } set { _orderTime = value; NotifyPropertyChanged("OrderTime"); } }

        private bool _orderTimeChanged;
        /// <summary>下单时间改变状态</summary>
        public bool OrderTimeChanged { get { return _orderTimeChanged; } set { _orderTimeChanged = value; NotifyPropertyChanged("OrderTimeChanged"); } }

        /// <summary>
        /// A decimal, so its default is 0 rather than null; an order without other costs simply
        /// shows 0.
        /// </summary>
        private decimal _otherPrice;
        /// <summary>其他费用</summary>
        public decimal OtherPrice { get { return _otherPrice; } set { _otherPrice = value; NotifyPropertyChanged("OtherPrice"); } }

        private bool _otherPriceChanged;
        /// <summary>其他费用改变状态</summary>
        public bool OtherPriceChanged { get { return _otherPriceChanged; } set { _otherPriceChanged = value; NotifyPropertyChanged("OtherPriceChanged"); } }

        private string _remark;
        /// <summary>备注</summary>
        public string Remark { get { return _remark; } set { _remark = value; NotifyPropertyChanged("Remark"); } }

        private bool _remarkChanged;
        /// <summary>备注改变状态</summary>
        public bool RemarkChanged { get { return _remarkChanged; } set { _remarkChanged = value; NotifyPropertyChanged("RemarkChanged"); } }

        private string _workerId;
        /// <summary>经办人ID</summary>
        public string WorkerId { get { return _workerId; } set { _workerId = value; NotifyPropertyChanged("WorkerId"); } }

        private string _workerName;
        /// <summary>经办人</summary>
        public string WorkerName { get { return _workerName; } set { _workerName = value; NotifyPropertyChanged("WorkerName"); } }

        /// <summary>
        /// Written by RefreshSummary; it can also be assigned directly, and a later RefreshSummary
        /// call replaces that value.
        /// </summary>
        private long _totalAmount;
        /// <summary>总数量</summary>
        public long TotalAmount { get { return _totalAmount; } set { _totalAmount = value; NotifyPropertyChanged("TotalAmount"); } }

        /// <summary>
        /// Also written by RefreshSummary, as a double sum of the detail volumes.
        /// </summary>
        private double _totalVolume;
        /// <summary>总重量</summary>
        public double TotalVolume { get { return _totalVolume; } set { _totalVolume = value; NotifyPropertyChanged("TotalVolume"); } }

        /// <summary>订单明细</summary>
        public ObservableCollection<OrderTraceStockOrderItemViewModel> OrderItemList { get; } = new ObservableCollection<OrderTraceStockOrderItemViewModel>();

        /// <summary>
        /// 按明细合计总数量、总重量
        /// </summary>
        public void RefreshSummary()
        {
            // Each missing Amount counts as zero, so detail amounts 3, null and 5 give 8, and an
            // empty list gives 0. The list raises no recalculation on its own, so call this after
            // adding, removing or editing details.
            TotalAmount = OrderItemList.Sum(x => x.Amount.GetValueOrDefault());
            // Missing volumes likewise count as zero: volumes 1.5 and null give 1.5.
            TotalVolume = OrderItemList.Sum(x => x.Volume.GetValueOrDefault());
        }
    }
}
