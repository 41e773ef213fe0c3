/*
 * Holds the editable header of one stock-out order and the option lists it is filled from:
 * warehouses, customers and payment accounts, plus the collection of product lines being shipped.
 * Each setter stores the value and then calls NotifyPropertyChanged with the property's own name.
 * No setter validates anything or derives one value from another. The Selected*Id strings each
 * hold a chosen id on their own, and nothing here checks that the id appears in Stocks, Customers
 * or Accounts.
 */
using System;
using System.Collections.ObjectModel;

namespace Valnetia.ViewModels.Stock
{
    /// <summary>
    /// 出库单视图模型
    /// </summary>
    public class StockOutViewModel : PropertyChangedBase
    {
        private string orderId;
        private string sn;
        /// <summary>
        /// Nullable so an order can exist before a time is chosen; null is the starting value.
        /// </summary>
        private DateTime? orderTime;
        /// <summary>
        /// WorkerId and WorkerName are set separately; changing one leaves the other as it was.
        /// </summary>
        private string workerId;
        private string workerName;
        private string selectedStockId;
        private string selectedCustomerId;
        private string selectedAccountId;
        /// <summary>
        /// Held as text rather than a number and starts as "0". This class does no conversion or
        /// check, so it can hold anything that is typed.
        /// </summary>
        private string otherPrice = "0";
        private string remark;
        /// <summary>
        /// The four collections start empty rather than null, so bindings and loops over them work
        /// before anything is loaded. Their setters replace the whole collection and report the
        /// swap, while adding or removing rows goes through the collection's own CollectionChanged
        /// events.
        /// </summary>
        private ObservableCollection<StockViewModel> stocks = new ObservableCollection<StockViewModel>();
        private ObservableCollection<ShipperViewModel> customers = new ObservableCollection<ShipperViewModel>();
        private ObservableCollection<AccountViewModel> accounts = new ObservableCollection<AccountViewModel>();
        private ObservableCollection<StockOutItemViewModel> stockProductItems = new ObservableCollection<StockOutItemViewModel>();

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
        /// 出库时间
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
        /// 选中的库存
        /// </summary>
        public string SelectedStockId
        {
            get { return selectedStockId; }
            set { selectedStockId = value; NotifyPropertyChanged("SelectedStockId"); }
        }

        /// <summary>
        /// 选中的出库客户
        /// </summary>
        public string SelectedCustomerId
        {
            get { return selectedCustomerId; }
            set { selectedCustomerId = value; NotifyPropertyChanged("SelectedCustomerId"); }
        }

        /// <summary>
        /// 选中的收款方式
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
        /// 有库存的仓库
        /// </summary>
        public ObservableCollection<StockViewModel> Stocks
        {
            get { return stocks; }
            set { stocks = value; NotifyPropertyChanged("Stocks"); }
        }

        /// <summary>
        /// 有库存的客户
        /// </summary>
        public ObservableCollection<ShipperViewModel> Customers
        {
            get { return customers; }
            set { customers = value; NotifyPropertyChanged("Customers"); }
        }

        /// <summary>
        /// 收款方式
        /// </summary>
        public ObservableCollection<AccountViewModel> Accounts
        {
            get { return accounts; }
            set { accounts = value; NotifyPropertyChanged("Accounts"); }
        }

        /// <summary>
        /// 出库商品
        /// </summary>
        public ObservableCollection<StockOutItemViewModel> StockProductItems
        {
            get { return stockProductItems; }
            set { stockProductItems = value; NotifyPropertyChanged("StockProductItems"); }
        }
    }
}
