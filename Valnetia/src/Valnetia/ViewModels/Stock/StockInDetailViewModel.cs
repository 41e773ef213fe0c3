/*
 * Filter, paging and totals for the stock-in detail list: an optional date range and keyword, page
 * number and size, totals for orders, quantity, weight and tonnage, and the rows. Each property is
 * a field with a setter that stores the value and calls NotifyPropertyChanged with its name. The
 * totals are stored values, not computed here from StockOrders, so adding or removing rows leaves
 * them as they were until they are assigned again.
 */
using System;
using System.Collections.ObjectModel;

namespace Valnetia.ViewModels.Stock
{
    /// <summary>
    /// 入库明细视图模型
    /// </summary>
    public class StockInDetailViewModel : PropertyChangedBase
    {
        /// <summary>
        /// Both dates are nullable and independent, so either end of the range can be left open,
        /// and nothing here checks that the start comes before the end.
        /// </summary>
        private DateTime? startDateTime;
        private DateTime? endDateTime;
        private string keyword;
        /// <summary>
        /// A fresh instance asks for page 1 with 30 rows; the setters accept any integer.
        /// </summary>
        private int pageIndex = 1;
        private int pageSize = 30;
        /// <summary>
        /// Order count and quantity are long while weight and tonnage are double, so only the last
        /// two can hold fractions.
        /// </summary>
        private long totalOrderNumber;
        private long totalAmount;
        private double totalVolume;
        private double totalTonnage;
        /// <summary>
        /// Starts as an empty collection; the setter replaces the collection object, including with
        /// null.
        /// </summary>
        private ObservableCollection<StockInOrderDescViewModel> stockOrders = new ObservableCollection<StockInOrderDescViewModel>();

        /// <summary>
        /// 开始日期
        /// </summary>
        public DateTime? StartDateTime
        {
            get { return startDateTime; }
            set { startDateTime = value; NotifyPropertyChanged("StartDateTime"); }
        }

        /// <summary>
        /// 结束日期
        /// </summary>
        public DateTime? EndDateTime
        {
            get { return endDateTime; }
            set { endDateTime = value; NotifyPropertyChanged("EndDateTime"); }
        }

        /// <summary>
        /// 关键字
        /// </summary>
        public string Keyword
        {
            get { return keyword; }
            set { keyword = value; NotifyPropertyChanged("Keyword"); }
        }

        /// <summary>
        /// 页码
        /// </summary>
        public int PageIndex
        {
            get { return pageIndex; }
            set { pageIndex = value; NotifyPropertyChanged("PageIndex"); }
        }

        /// <summary>
        /// 每页条数
        /// </summary>
        public int PageSize
        {
            get { return pageSize; }
            set { pageSize = value; NotifyPropertyChanged("PageSize"); }
        }

        /// <summary>
        /// 单数
        /// </summary>
        public long TotalOrderNumber
        {
            get { return totalOrderNumber; }
            set { totalOrderNumber = value; NotifyPropertyChanged("TotalOrderNumber"); }
        }

        /// <summary>
        /// 总数量
        /// </summary>
        public long TotalAmount
        {
            get { return totalAmount; }
            set { totalAmount = value; NotifyPropertyChanged("TotalAmount"); }
        }

        /// <summary>
        /// 总重量
        /// </summary>
        public double TotalVolume
        {
            get { return totalVolume; }
            set { totalVolume = value; NotifyPropertyChanged("TotalVolume"); }
        }

        /// <summary>
        /// 总吨数
        /// </summary>
        public double TotalTonnage
        {
            get { return totalTonnage; }
            set { totalTonnage = value; NotifyPropertyChanged("TotalTonnage"); }
        }

        /// <summary>
        /// 明细
        /// </summary>
        public ObservableCollection<StockInOrderDescViewModel> StockOrders
        {
            get { return stockOrders; }
            set { stockOrders = value; NotifyPropertyChanged("StockOrders"); }
        }
    }
}
