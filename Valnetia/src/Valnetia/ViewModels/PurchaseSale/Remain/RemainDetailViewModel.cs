/*
 * Holds the state of the balance detail page. It has an optional date range and paging for the
 * query, four observable lists for the shipper, product and spec pickers and for the result rows,
 * and a set of page-wide totals. The query inputs and totals are notifying properties. The lists
 * are created empty once and are filled in place: ObservableCollection reports adds and removals
 * itself, but the list properties' setters call nothing. Nothing here runs a query or derives a
 * total, so whatever loads the page must write each value.
 */
using System;
using System.Collections.ObjectModel;

namespace Valnetia.ViewModels.PurchaseSale.Remain
{
    /// <summary>
    /// 剩余明细页视图模型
    /// </summary>
    public class RemainDetailViewModel : PropertyChangedBase
    {
        /// <summary>
        /// Null means no start date has been chosen. Nothing here checks that it falls before
        /// EndDateTime.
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

        /// <summary>
        /// Like the start date, this is null when unset. Its time of day is kept exactly as given.
        /// </summary>
        private DateTime? endDateTime;
        /// <summary>
        /// 结束日期
        /// </summary>
        public DateTime? EndDateTime
        {
            get { return endDateTime; }
            set { endDateTime = value; NotifyPropertyChanged("EndDateTime"); }
        }

        /// <summary>
        /// Paging starts at 1, not 0. The setter accepts any int, including zero or negative
        /// values, so keeping it at 1 or more is up to the caller.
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
        /// Defaults to 30 rows per page and is stored with no range check, so 0 or a negative size
        /// is kept as is.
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
        /// 按收购商、商品、规格的剩余明细
        /// </summary>
        public ObservableCollection<ShipperProductViewModel> ShipperProducts { get; set; } = new ObservableCollection<ShipperProductViewModel>();

        /// <summary>
        /// The totals below are written one at a time, and each raises its own notification. While
        /// a refresh is writing them, a view can show some new totals next to old ones.
        /// </summary>
        private long totalShipperNumber;
        /// <summary>
        /// 收购商数
        /// </summary>
        public long TotalShipperNumber
        {
            get { return totalShipperNumber; }
            set { totalShipperNumber = value; NotifyPropertyChanged("TotalShipperNumber"); }
        }

        private long totalProductNumber;
        /// <summary>
        /// 商品数
        /// </summary>
        public long TotalProductNumber
        {
            get { return totalProductNumber; }
            set { totalProductNumber = value; NotifyPropertyChanged("TotalProductNumber"); }
        }

        private long totalProductFeatureNumber;
        /// <summary>
        /// 规格数
        /// </summary>
        public long TotalProductFeatureNumber
        {
            get { return totalProductFeatureNumber; }
            set { totalProductFeatureNumber = value; NotifyPropertyChanged("TotalProductFeatureNumber"); }
        }

        private long totalOrderNumber;
        /// <summary>
        /// 订单数
        /// </summary>
        public long TotalOrderNumber
        {
            get { return totalOrderNumber; }
            set { totalOrderNumber = value; NotifyPropertyChanged("TotalOrderNumber"); }
        }

        /// <summary>
        /// Weights are double and money values are decimal. C# needs an explicit cast to combine
        /// the two, so any per-unit price worked out from these totals must convert one side.
        /// </summary>
        private double totalCollectVolume;
        /// <summary>
        /// 收购重量
        /// </summary>
        public double TotalCollectVolume
        {
            get { return totalCollectVolume; }
            set { totalCollectVolume = value; NotifyPropertyChanged("TotalCollectVolume"); }
        }

        private decimal totalCollectPrice;
        /// <summary>
        /// 收购金额
        /// </summary>
        public decimal TotalCollectPrice
        {
            get { return totalCollectPrice; }
            set { totalCollectPrice = value; NotifyPropertyChanged("TotalCollectPrice"); }
        }

        private double totalSaleVolume;
        /// <summary>
        /// 出售重量
        /// </summary>
        public double TotalSaleVolume
        {
            get { return totalSaleVolume; }
            set { totalSaleVolume = value; NotifyPropertyChanged("TotalSaleVolume"); }
        }

        private decimal totalSalePrice;
        /// <summary>
        /// 出售金额
        /// </summary>
        public decimal TotalSalePrice
        {
            get { return totalSalePrice; }
            set { totalSalePrice = value; NotifyPropertyChanged("TotalSalePrice"); }
        }

        private double totalRemainVolume;
        /// <summary>
        /// 剩余重量
        /// </summary>
        public double TotalRemainVolume
        {
            get { return totalRemainVolume; }
            set { totalRemainVolume = value; NotifyPropertyChanged("TotalRemainVolume"); }
        }

        /// <summary>
        /// Tonnage is stored next to TotalRemainVolume rather than derived from it. Nothing here
        /// keeps the two in step, so both must be set on each refresh.
        /// </summary>
        private double totalRemainTonnage;
        /// <summary>
        /// 剩余吨数
        /// </summary>
        public double TotalRemainTonnage
        {
            get { return totalRemainTonnage; }
            set { totalRemainTonnage = value; NotifyPropertyChanged("TotalRemainTonnage"); }
        }
    }
}
