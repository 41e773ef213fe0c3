/*
 * Holds a stock-out order as shown in its detail view. It keeps header values (order number,
 * stock, customer, receiving account, worker, company contact), its product lines in
 * StockOutOrderInfoItems and a separate totals collection. Each header property stores its value
 * and calls NotifyPropertyChanged with its own name. The totals collection reuses the stock-in
 * summary row type. Reset empties the order before another one is loaded, clearing both
 * collections on their current instances and leaving the totals with exactly one blank row.
 */
using System.Collections.ObjectModel;

namespace Valnetia.ViewModels.Stock
{
    /// <summary>
    /// 出库单详情视图模型
    /// </summary>
    public class StockOutOrderInfoViewModel : PropertyChangedBase
    {
        private string id;
        private string sn;
        private string stockId;
        private string stockName;
        private string stockCustomerId;
        private string stockCustomerName;
        private string stockCustomerPhone;
        /// <summary>
        /// The time is a string, not a DateTime, so this class neither parses nor formats dates.
        /// </summary>
        private string orderTime;
        private string accountId;
        private string accountName;
        /// <summary>
        /// Source is an integer code that is not interpreted here; Reset returns it to 0.
        /// </summary>
        private int source;
        private string remark;
        /// <summary>
        /// Other charges are a decimal, reset to 0, unlike the text form used when an order is
        /// entered.
        /// </summary>
        private decimal otherPrice;
        private string workerId;
        private string workerName;
        /// <summary>
        /// Company name, address and phone are not cleared by Reset, so they stay from the
        /// previously loaded order until something sets them.
        /// </summary>
        private string companyName;
        private string companyAddress;
        private string companyPhone;
        /// <summary>
        /// The lines and totals collections exist from construction. Reset calls Clear on whatever
        /// instances the properties hold at that moment, so a null assigned through either setter
        /// would make the next Reset throw NullReferenceException.
        /// </summary>
        private ObservableCollection<StockOutOrderInfoItemViewModel> stockOutOrderInfoItems = new ObservableCollection<StockOutOrderInfoItemViewModel>();
        /// <summary>
        /// The stock-in summary type serves as this order's totals row as well; after Reset this
        /// collection holds exactly one such row.
        /// </summary>
        private ObservableCollection<StockInSummaryProductItemViewModel> sumStockOutOrderInfoItems = new ObservableCollection<StockInSummaryProductItemViewModel>();

        /// <summary>
        /// 编号
        /// </summary>
        public string Id
        {
            get { return id; }
            set { id = value; NotifyPropertyChanged("Id"); }
        }

        /// <summary>
        /// 订单号
        /// </summary>
        public string Sn
        {
            get { return sn; }
            set { sn = value; NotifyPropertyChanged("Sn"); }
        }

        /// <summary>
        /// 库存编号
        /// </summary>
        public string StockId
        {
            get { return stockId; }
            set { stockId = value; NotifyPropertyChanged("StockId"); }
        }

        /// <summary>
        /// 库存
        /// </summary>
        public string StockName
        {
            get { return stockName; }
            set { stockName = value; NotifyPropertyChanged("StockName"); }
        }

        /// <summary>
        /// 客户编号
        /// </summary>
        public string StockCustomerId
        {
            get { return stockCustomerId; }
            set { stockCustomerId = value; NotifyPropertyChanged("StockCustomerId"); }
        }

        /// <summary>
        /// 客户
        /// </summary>
        public string StockCustomerName
        {
            get { return stockCustomerName; }
            set { stockCustomerName = value; NotifyPropertyChanged("StockCustomerName"); }
        }

        /// <summary>
        /// 客户电话
        /// </summary>
        public string StockCustomerPhone
        {
            get { return stockCustomerPhone; }
            set { stockCustomerPhone = value; NotifyPropertyChanged("StockCustomerPhone"); }
        }

        /// <summary>
        /// 出库时间
        /// </summary>
        public string OrderTime
        {
            get { return orderTime; }
            set { orderTime = value; NotifyPropertyChanged("OrderTime"); }
        }

        /// <summary>
        /// 收款方式编号
        /// </summary>
        public string AccountId
        {
            get { return accountId; }
            set { accountId = value; NotifyPropertyChanged("AccountId"); }
        }

        /// <summary>
        /// 收款方式
        /// </summary>
        public string AccountName
        {
            get { return accountName; }
            set { accountName = value; NotifyPropertyChanged("AccountName"); }
        }

        /// <summary>
        /// 来源
        /// </summary>
        public int Source
        {
            get { return source; }
            set { source = value; NotifyPropertyChanged("Source"); }
        }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark
        {
            get { return remark; }
            set { remark = value; NotifyPropertyChanged("Remark"); }
        }

        /// <summary>
        /// 其他费用
        /// </summary>
        public decimal OtherPrice
        {
            get { return otherPrice; }
            set { otherPrice = value; NotifyPropertyChanged("OtherPrice"); }
        }

        /// <summary>
        /// 经手人编号
        /// </summary>
        public string WorkerId
        {
            get { return workerId; }
            set { workerId = value; NotifyPropertyChanged("WorkerId"); }
        }

        /// <summary>
        /// 经手人
        /// </summary>
        public string WorkerName
        {
            get { return workerName; }
            set { workerName = value; NotifyPropertyChanged("WorkerName"); }
        }

        /// <summary>
        /// 公司名称
        /// </summary>
        public string CompanyName
        {
            get { return companyName; }
            set { companyName = value; NotifyPropertyChanged("CompanyName"); }
        }

        /// <summary>
        /// 公司地址
        /// </summary>
        public string CompanyAddress
        {
            get { return companyAddress; }
            set { companyAddress = value; NotifyPropertyChanged("CompanyAddress"); }
        }

        /// <summary>
        /// 公司电话
        /// </summary>
        public string CompanyPhone
        {
            get { return companyPhone; }
            set { companyPhone = value; NotifyPropertyChanged("CompanyPhone"); }
        }

        /// <summary>
        /// 商品
        /// </summary>
        public ObservableCollection<StockOutOrderInfoItemViewModel> StockOutOrderInfoItems
        {
            get { return stockOutOrderInfoItems; }
            // Swapping in a new collection raises the property notification, whereas Reset edits
            // the current collection in place and relies on its own change events.
            set { stockOutOrderInfoItems = value; NotifyPropertyChanged("StockOutOrderInfoItems"); }
        }

        /// <summary>
        /// 合计（一行）
        /// </summary>
        public ObservableCollection<StockInSummaryProductItemViewModel> SumStockOutOrderInfoItems
        {
            get { return sumStockOutOrderInfoItems; }
            set { sumStockOutOrderInfoItems = value; NotifyPropertyChanged("SumStockOutOrderInfoItems"); }
        }

        /// <summary>
        /// 载入另一张单前清空
        /// </summary>
        public void Reset()
        {
            // Chained assignment runs right to left; each setter stores null and calls
            // NotifyPropertyChanged, giving seven notifications from this line.
            Id = Sn = StockId = StockName = StockCustomerId = StockCustomerName = StockCustomerPhone = null;
            OrderTime = AccountId = AccountName = Remark = WorkerId = WorkerName = null;
            Source = 0;
            OtherPrice = 0;
            // Lines are cleared on the existing instance, so the StockOutOrderInfoItems property
            // itself raises no notification.
            StockOutOrderInfoItems.Clear();
            SumStockOutOrderInfoItems.Clear();
            // A fresh summary row with Amount, Volume and Tonnage all null is added after
            // clearing, so exactly one totals row remains whatever the collection held before.
            SumStockOutOrderInfoItems.Add(new StockInSummaryProductItemViewModel());
        }
    }
}
