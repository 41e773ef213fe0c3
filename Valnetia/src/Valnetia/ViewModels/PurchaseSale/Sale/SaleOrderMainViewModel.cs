/*
 * Holds the state of the sale order list page: date and keyword filters, paging, dropdown sources
 * for shippers, products, features, per-item weights and accounts, the current page of orders,
 * totals for the query, and the export path and progress. Scalar properties notify on every set.
 * The collections are plain auto-properties, so replacing one raises nothing and a view bound to
 * the old instance keeps it. Totals are stored as given and are not recomputed from SaleOrders.
 */
using System;
using System.Collections.ObjectModel;

namespace Valnetia.ViewModels.PurchaseSale.Sale
{
    /// <summary>
    /// 出售单列表页视图模型
    /// </summary>
    public class SaleOrderMainViewModel : PropertyChangedBase
    {
        /// <summary>
        /// Nullable, so null leaves that end of the date range open. Nothing here orders the start
        /// before the end.
        /// </summary>
        private DateTime? startDateTime;
        /// <summary>
        /// 开始日期
        /// </summary>
        public DateTime? StartDateTime
        {
            get { return startDateTime; }
            set { startDateTime = value; NotifyPropertyChanged("StartDateTime"); }
        }

        private DateTime? endDateTime;
        /// <summary>
        /// 结束日期
        /// </summary>
        public DateTime? EndDateTime
        {
            get { return endDateTime; }
            set { endDateTime = value; NotifyPropertyChanged("EndDateTime"); }
        }

        private string keyword;
        /// <summary>
        /// 关键字
        /// </summary>
        public string Keyword
        {
            get { return keyword; }
            set { keyword = value; NotifyPropertyChanged("Keyword"); }
        }

        /// <summary>
        /// Starts at 1, so pages count from one. The setter takes any value, including 0 or a page
        /// past the last, so keeping it in range is up to the caller. For example, 95 orders at 30
        /// per page give 4 pages.
        /// </summary>
        private int pageIndex = 1;
        /// <summary>
        /// 当前页
        /// </summary>
        public int PageIndex
        {
            get { return pageIndex; }
            set { pageIndex = value; NotifyPropertyChanged("PageIndex"); }
        }

        /// <summary>
        /// Defaults to 30 rows per page. It must stay positive for any page count derived from it,
        /// since 0 would make TotalOrderCount / PageSize divide by zero.
        /// </summary>
        private int pageSize = 30;
        /// <summary>
        /// 每页条数
        /// </summary>
        public int PageSize
        {
            get { return pageSize; }
            set { pageSize = value; NotifyPropertyChanged("PageSize"); }
        }

        /// <summary>
        /// 收购商下拉项
        /// </summary>
        public ObservableCollection<ShipperViewModel> Shippers { get; set; } = new ObservableCollection<ShipperViewModel>();

        /// <summary>
        /// 商品下拉项
        /// </summary>
        public ObservableCollection<ProductViewModel> Products { get; set; } = new ObservableCollection<ProductViewModel>();

        /// <summary>
        /// 规格下拉项
        /// </summary>
        public ObservableCollection<ProductFeatureViewModel> ProductFeatures { get; set; } = new ObservableCollection<ProductFeatureViewModel>();

        /// <summary>
        /// 每件重量下拉项
        /// </summary>
        public ObservableCollection<DataValueViewModel> SingleVolumes { get; set; } = new ObservableCollection<DataValueViewModel>();

        /// <summary>
        /// 账户下拉项
        /// </summary>
        public ObservableCollection<AccountViewModel> Accounts { get; set; } = new ObservableCollection<AccountViewModel>();

        /// <summary>
        /// 出售单列表
        /// </summary>
        public ObservableCollection<SaleOrderDescViewModel> SaleOrders { get; set; } = new ObservableCollection<SaleOrderDescViewModel>();

        /// <summary>
        /// The types differ: long for the count, double for weight and tonnage, decimal for money.
        /// Deriving one from another, such as an average price from weight, needs a cast between
        /// double and decimal.
        /// </summary>
        private long totalOrderCount;
        /// <summary>
        /// 订单数
        /// </summary>
        public long TotalOrderCount
        {
            get { return totalOrderCount; }
            set { totalOrderCount = value; NotifyPropertyChanged("TotalOrderCount"); }
        }

        private double totalVolume;
        /// <summary>
        /// 总重量
        /// </summary>
        public double TotalVolume
        {
            get { return totalVolume; }
            set { totalVolume = value; NotifyPropertyChanged("TotalVolume"); }
        }

        private double totalTunnage;
        /// <summary>
        /// 总吨数
        /// </summary>
        public double TotalTunnage
        {
            get { return totalTunnage; }
            set { totalTunnage = value; NotifyPropertyChanged("TotalTunnage"); }
        }

        private decimal totalPrice;
        /// <summary>
        /// 总金额
        /// </summary>
        public decimal TotalPrice
        {
            get { return totalPrice; }
            set { totalPrice = value; NotifyPropertyChanged("TotalPrice"); }
        }

        /// <summary>
        /// Stored, not derived, so it does not change when TotalPrice or TotalTunnage change and
        /// has to be set together with them.
        /// </summary>
        private decimal totalAvgPrice;
        /// <summary>
        /// 均价
        /// </summary>
        public decimal TotalAvgPrice
        {
            get { return totalAvgPrice; }
            set { totalAvgPrice = value; NotifyPropertyChanged("TotalAvgPrice"); }
        }

        /// <summary>
        /// Path chosen for the export file. It is null until one is set.
        /// </summary>
        private string saveFilePath;
        /// <summary>
        /// 导出文件的保存位置
        /// </summary>
        public string SaveFilePath
        {
            get { return saveFilePath; }
            set { saveFilePath = value; NotifyPropertyChanged("SaveFilePath"); }
        }

        /// <summary>
        /// Paired with ExcelDownLoadMaxSize as a progress count: 150 of 600 rows written gives 25
        /// percent. A maximum of 0 leaves that ratio undefined, so check it before dividing.
        /// </summary>
        private long excelDownLoadSize;
        /// <summary>
        /// 已导出条数
        /// </summary>
        public long ExcelDownLoadSize
        {
            get { return excelDownLoadSize; }
            set { excelDownLoadSize = value; NotifyPropertyChanged("ExcelDownLoadSize"); }
        }

        private long excelDownLoadMaxSize;
        /// <summary>
        /// 导出总条数
        /// </summary>
        public long ExcelDownLoadMaxSize
        {
            get { return excelDownLoadMaxSize; }
            set { excelDownLoadMaxSize = value; NotifyPropertyChanged("ExcelDownLoadMaxSize"); }
        }
    }
}
