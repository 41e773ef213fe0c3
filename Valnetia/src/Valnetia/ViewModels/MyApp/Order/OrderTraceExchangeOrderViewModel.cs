/*
 * Holds one snapshot of a trade order inside a trace record, with most values paired with a bool
 * flag that marks whether that value changed. The flags are plain stored properties: nothing in
 * this class compares values or sets them, so they hold whatever the code filling the snapshot
 * sets. TotalVolume and TotalPrice can be set directly or recomputed from OrderItemList by
 * RefreshSummary. The class does not watch the list, so the totals match the items only as of the
 * last call.
 */
using System.Collections.ObjectModel;
using System.Linq;

namespace Valnetia.ViewModels.MyApp.Order
{
    /// <summary>
    /// 跟踪记录中的交易订单视图模型
    /// </summary>
    public class OrderTraceExchangeOrderViewModel : PropertyChangedBase
    {
        /// <summary>
        /// OrderId, OrderSn and each of the ...Id fields have no change flag; of the name fields,
        /// only WorkerName lacks one.
        /// </summary>
        private string _orderId;
        /// <summary>订单ID</summary>
        public string OrderId { get { return _orderId; } set { _orderId = value; NotifyPropertyChanged("OrderId"); } }

        private string _orderSn;
        /// <summary>订单编号</summary>
        public string OrderSn { get { return _orderSn; } set { _orderSn = value; NotifyPropertyChanged("OrderSn"); } }

        private string _traderId;
        /// <summary>交易对象ID</summary>
        public string TraderId { get { return _traderId; } set { _traderId = value; NotifyPropertyChanged("TraderId"); } }

        private string _traderName;
        /// <summary>交易对象</summary>
        public string TraderName { get { return _traderName; } set { _traderName = value; NotifyPropertyChanged("TraderName"); } }

        /// <summary>
        /// Each ...Changed flag starts false and is independent of its value; setting TraderName
        /// does not set TraderNameChanged.
        /// </summary>
        private bool _traderNameChanged;
        /// <summary>交易对象改变状态</summary>
        public bool TraderNameChanged { get { return _traderNameChanged; } set { _traderNameChanged = value; NotifyPropertyChanged("TraderNameChanged"); } }

        /// <summary>
        /// TraderPhone has its own flag, separate from TraderName's, so a phone change can be
        /// marked without marking the name.
        /// </summary>
        private string _traderPhone;
        /// <summary>交易对象电话</summary>
        public string TraderPhone { get { return _traderPhone; } set { _traderPhone = value; NotifyPropertyChanged("TraderPhone"); } }

        private bool _traderPhoneChanged;
        /// <summary>电话改变状态</summary>
        public bool TraderPhoneChanged { get { return _traderPhoneChanged; } set { _traderPhoneChanged = value; NotifyPropertyChanged("TraderPhoneChanged"); } }

        private string _productId;
        /// <summary>商品ID</summary>
        public string ProductId { get { return _productId; } set { _productId = value; NotifyPropertyChanged("ProductId"); } }

        private string _productName;
        /// <summary>商品名称</summary>
        public string ProductName { get { return _productName; } set { _productName = value; NotifyPropertyChanged("ProductName"); } }

        private bool _productNameChanged;
        /// <summary>商品名称改变状态</summary>
        public bool ProductNameChanged { get { return _productNameChanged; } set { _productNameChanged = value; NotifyPropertyChanged("ProductNameChanged"); } }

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
        /// OrderTime is kept as text rather than a date, so its format is whatever the caller
        /// supplies.
        /// </summary>
        private string _orderTime;
        /// <summary>下单时间</summary>
        public string OrderTime { get { return _orderTime; } set { _orderTime = value; NotifyPropertyChanged("OrderTime"); } }

        private bool _orderTimeChanged;
        /// <summary>下单时间改变状态</summary>
        public bool OrderTimeChanged { get { return _orderTimeChanged; } set { _orderTimeChanged = value; NotifyPropertyChanged("OrderTimeChanged"); } }

        private string _shipperId;
        /// <summary>货主ID</summary>
        public string ShipperId { get { return _shipperId; } set { _shipperId = value; NotifyPropertyChanged("ShipperId"); } }

        private string _shipperName;
        /// <summary>货主名称</summary>
        public string ShipperName { get { return _shipperName; } set { _shipperName = value; NotifyPropertyChanged("ShipperName"); } }

        private bool _shipperNameChanged;
        /// <summary>货主改变状态</summary>
        public bool ShipperNameChanged { get { return _shipperNameChanged; } set { _shipperNameChanged = value; NotifyPropertyChanged("ShipperNameChanged"); } }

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
        /// TotalVolume is a double, so sums of fractional weights can carry binary rounding; for
        /// example, 0.1 plus 0.2 gives 0.30000000000000004.
        /// </summary>
        private double _totalVolume;
        /// <summary>总重量</summary>
        public double TotalVolume { get { return _totalVolume; } set { _totalVolume = value; NotifyPropertyChanged("TotalVolume"); } }

        private bool _totalVolumeChanged;
        /// <summary>总重量改变状态</summary>
        public bool TotalVolumeChanged { get { return _totalVolumeChanged; } set { _totalVolumeChanged = value; NotifyPropertyChanged("TotalVolumeChanged"); } }

        /// <summary>
        /// TotalPrice is a decimal, so money totals add exactly in base ten.
        /// </summary>
        private decimal _totalPrice;
        /// <summary>总金额</summary>
        public decimal TotalPrice { get { return _totalPrice; } set { _totalPrice = value; NotifyPropertyChanged("TotalPrice"); } }

        private bool _totalPriceChanged;
        /// <summary>总金额改变状态</summary>
        public bool TotalPriceChanged { get { return _totalPriceChanged; } set { _totalPriceChanged = value; NotifyPropertyChanged("TotalPriceChanged"); } }

        /// <summary>订单明细</summary>
        public ObservableCollection<OrderTraceExchangeOrderItemViewModel> OrderItemList { get; } = new ObservableCollection<OrderTraceExchangeOrderItemViewModel>();

        /// <summary>
        /// 按明细合计总重量、总金额
        /// </summary>
        public void RefreshSummary()
        {
            // GetValueOrDefault counts an item with no Volume as 0, so volumes 2.5, null and 1.0
            // sum to 3.5, and an empty list gives 0.
            TotalVolume = OrderItemList.Sum(x => x.Volume.GetValueOrDefault());
            // Prices are summed the same way, with a missing price counting as 0; setting the two
            // totals through their properties notifies each one but leaves TotalVolumeChanged and
            // TotalPriceChanged untouched.
            TotalPrice = OrderItemList.Sum(x => x.Price.GetValueOrDefault());
        }
    }
}
