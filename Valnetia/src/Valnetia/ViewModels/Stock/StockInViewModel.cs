/*
 * Backs the editable stock-in order form. It holds the header choices (stock, customer, payment
 * account, worker, time, other charges, remark), the lookup lists for the pickers and the order
 * lines in StockProductItems with their running totals. Summary is the only logic: it keeps
 * exactly one blank line at the end of StockProductItems, renumbers every line from 1 and
 * recomputes TotalAmount and TotalVolume. The constructor runs it once, so a new form starts with
 * one blank line and zero totals. Each new line is built with this instance as its owner.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace Valnetia.ViewModels.Stock
{
    /// <summary>
    /// 入库单视图模型
    /// </summary>
    public class StockInViewModel : PropertyChangedBase
    {
        private string orderId;
        private string sn;
        private DateTime? orderTime;
        private string workerId;
        private string workerName;
        private string companyName;
        private string companyAddress;
        private string companyPhone;
        private string selectedStockId;
        private string selectedCustomerId;
        private string selectedAccountId;
        /// <summary>
        /// Other charges are kept as the typed text and start as "0" rather than null; nothing in
        /// this class parses them.
        /// </summary>
        private string otherPrice = "0";
        private string remark;
        /// <summary>
        /// TotalAmount and TotalVolume are derived: Summary overwrites both, so a value set
        /// directly lasts only until the next Summary call.
        /// </summary>
        private long totalAmount;
        private double totalVolume;
        private ObservableCollection<ProductViewModel> products = new ObservableCollection<ProductViewModel>();
        private ObservableCollection<ShipperViewModel> shippers = new ObservableCollection<ShipperViewModel>();
        private ObservableCollection<StockViewModel> stocks = new ObservableCollection<StockViewModel>();
        private ObservableCollection<AccountViewModel> accounts = new ObservableCollection<AccountViewModel>();
        /// <summary>
        /// After any Summary call, this collection ends with exactly one line whose ProductId is
        /// blank.
        /// </summary>
        private ObservableCollection<StockInItemViewModel> stockProductItems = new ObservableCollection<StockInItemViewModel>();

        /// <summary>
        /// 挂单编号
        /// </summary>
        public string OrderId
        {
            get { return orderId; }
            set { orderId = value; NotifyPropertyChanged("OrderId"); }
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
        /// 入库时间
        /// </summary>
        public DateTime? OrderTime
        {
            get { return orderTime; }
            set { orderTime = value; NotifyPropertyChanged("OrderTime"); }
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
        /// 选中的库存
        /// </summary>
        public string SelectedStockId
        {
            get { return selectedStockId; }
            set { selectedStockId = value; NotifyPropertyChanged("SelectedStockId"); }
        }

        /// <summary>
        /// 选中的入库客户
        /// </summary>
        public string SelectedCustomerId
        {
            get { return selectedCustomerId; }
            set { selectedCustomerId = value; NotifyPropertyChanged("SelectedCustomerId"); }
        }

        /// <summary>
        /// 选中的付款方式
        /// </summary>
        public string SelectedAccountId
        {
            get { return selectedAccountId; }
            set { selectedAccountId = value; NotifyPropertyChanged("SelectedAccountId"); }
        }

        /// <summary>
        /// 其他费用
        /// </summary>
        public string OtherPrice
        {
            get { return otherPrice; }
            set { otherPrice = value; NotifyPropertyChanged("OtherPrice"); }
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
        /// 合计数量
        /// </summary>
        public long TotalAmount
        {
            get { return totalAmount; }
            set { totalAmount = value; NotifyPropertyChanged("TotalAmount"); }
        }

        /// <summary>
        /// 合计重量
        /// </summary>
        public double TotalVolume
        {
            get { return totalVolume; }
            set { totalVolume = value; NotifyPropertyChanged("TotalVolume"); }
        }

        /// <summary>
        /// 商品
        /// </summary>
        public ObservableCollection<ProductViewModel> Products
        {
            get { return products; }
            set { products = value; NotifyPropertyChanged("Products"); }
        }

        /// <summary>
        /// 入库客户
        /// </summary>
        public ObservableCollection<ShipperViewModel> Shippers
        {
            get { return shippers; }
            set { shippers = value; NotifyPropertyChanged("Shippers"); }
        }

        /// <summary>
        /// 库存
        /// </summary>
        public ObservableCollection<StockViewModel> Stocks
        {
            get { return stocks; }
            set { stocks = value; NotifyPropertyChanged("Stocks"); }
        }

        /// <summary>
        /// 付款方式
        /// </summary>
        public ObservableCollection<AccountViewModel> Accounts
        {
            get { return accounts; }
            set { accounts = value; NotifyPropertyChanged("Accounts"); }
        }

        /// <summary>
        /// 入库商品
        /// </summary>
        public ObservableCollection<StockInItemViewModel> StockProductItems
        {
            get { return stockProductItems; }
            // Replacing the collection does not call Summary, so the new list may lack the
            // trailing blank line and the totals stay stale until Summary runs.
            set { stockProductItems = value; NotifyPropertyChanged("StockProductItems"); }
        }

        public StockInViewModel()
        {
            // The collection is empty at this point, so Summary appends one blank line numbered
            // "1" and sets both totals to 0.
            Summary();
        }

        /// <summary>
        /// 整理商品行（末尾留一个选商品的空行，序号从1排起）并合计数量与重量
        /// </summary>
        public void Summary()
        {
            // A line counts as blank when its ProductId is null, empty or whitespace; every other
            // line is kept as entered.
            var blankItems = StockProductItems.Where(x => string.IsNullOrWhiteSpace(x.ProductId)).ToList();
            // The lines are rebuilt unless there is exactly one blank line and it is the last.
            // Example: [A, blank, B] has one blank line but B is last, so the blank line is
            // removed and a new one appended, giving [A, B, blank]. [A, blank, blank] has two, so
            // both go and one is added. With no lines, Count is 0, the condition short-circuits,
            // and Last() is never called on an empty collection.
            if (blankItems.Count != 1 || StockProductItems.Last() != blankItems[0])
            {
                // Blank lines are discarded and a new instance is added instead of moving one, so
                // an amount typed into a blank line that has no product is dropped.
                blankItems.ForEach(x => StockProductItems.Remove(x));
                StockProductItems.Add(new StockInItemViewModel(this));
            }
            for (int i = 0; i < StockProductItems.Count; i++)
            {
                // Numbers are rewritten from 1 on every call, including the blank line, so
                // removals leave no gaps: [A, B, blank] becomes "1", "2", "3".
                StockProductItems[i].Sequence = Convert.ToString(i + 1);
            }
            // Null amounts count as 0, so lines still being filled in add nothing; LINQ's long Sum
            // is checked and throws OverflowException rather than wrapping.
            TotalAmount = StockProductItems.Sum(x => x.Amount.GetValueOrDefault());
            // Weights are summed the same way, with nulls as 0; double addition does not throw on
            // overflow.
            TotalVolume = StockProductItems.Sum(x => x.Volume.GetValueOrDefault());
        }
    }
}
