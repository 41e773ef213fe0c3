/*
 * Holds the state of the by-shipper balance page. It has a keyword and its own paging for the
 * shipper list, and separate paging for the chosen shipper's product list. It also has observable
 * lists for the shippers, the product and spec pickers and the chosen shipper's product rows, plus
 * two groups of totals. The two lists page independently, so moving one never changes the other's
 * page index. Each scalar setter stores its value and calls NotifyPropertyChanged with its name.
 * The lists are created once, empty, and their setters call nothing, so changes are made within
 * the existing collections.
 */
using System.Collections.ObjectModel;

namespace Valnetia.ViewModels.PurchaseSale.Remain
{
    /// <summary>
    /// 按收购商看剩余页视图模型
    /// </summary>
    public class RemainShipperViewModel : PropertyChangedBase
    {
        /// <summary>
        /// Null until set. The setter stores the text as given, without trimming or changing case.
        /// </summary>
        private string keyword;
        /// <summary>
        /// 收购商关键字
        /// </summary>
        public string Keyword
        {
            get { return keyword; }
            set { keyword = value; NotifyPropertyChanged("Keyword"); }
        }

        /// <summary>
        /// Both page indexes start at 1 and accept any int. Nothing here resets them when Keyword
        /// changes, so whoever changes the keyword decides whether to go back to page 1.
        /// </summary>
        private int shipperPageIndex = 1;
        /// <summary>
        /// 收购商列表当前页
        /// </summary>
        public int ShipperPageIndex
        {
            get { return shipperPageIndex; }
            set { shipperPageIndex = value; NotifyPropertyChanged("ShipperPageIndex"); }
        }

        /// <summary>
        /// Each list has its own page size, 30 by default, so the shipper and product lists can
        /// page by different amounts.
        /// </summary>
        private int shipperPageSize = 30;
        /// <summary>
        /// 收购商列表每页条数
        /// </summary>
        public int ShipperPageSize
        {
            get { return shipperPageSize; }
            set { shipperPageSize = value; NotifyPropertyChanged("ShipperPageSize"); }
        }

        /// <summary>
        /// Product paging is kept apart from shipper paging. Choosing another shipper leaves
        /// ProductPageIndex as it was unless a caller sets it.
        /// </summary>
        private int productPageIndex = 1;
        /// <summary>
        /// 商品列表当前页
        /// </summary>
        public int ProductPageIndex
        {
            get { return productPageIndex; }
            set { productPageIndex = value; NotifyPropertyChanged("ProductPageIndex"); }
        }

        private int productPageSize = 30;
        /// <summary>
        /// 商品列表每页条数
        /// </summary>
        public int ProductPageSize
        {
            get { return productPageSize; }
            set { productPageSize = value; NotifyPropertyChanged("ProductPageSize"); }
        }

        /// <summary>
        /// 有剩余的收购商
        /// </summary>
        public ObservableCollection<ShipperRemainInfoViewModel> ShipperRemainInfos { get; set; } = new ObservableCollection<ShipperRemainInfoViewModel>();

        /// <summary>
        /// 商品下拉项
        /// </summary>
        public ObservableCollection<ProductViewModel> Products { get; set; } = new ObservableCollection<ProductViewModel>();

        /// <summary>
        /// 规格下拉项
        /// </summary>
        public ObservableCollection<ProductFeatureViewModel> ProductFeatures { get; set; } = new ObservableCollection<ProductFeatureViewModel>();

        /// <summary>
        /// 所选收购商的商品剩余
        /// </summary>
        public ObservableCollection<ShipperProductViewModel> ShipperProducts { get; set; } = new ObservableCollection<ShipperProductViewModel>();

        /// <summary>
        /// The four TotalShipper... fields form one group and the Total... fields below form
        /// another. They are separate fields, so writing one never changes its namesake: setting
        /// TotalShipperShipperNumber to 5 leaves TotalShipperNumber at its old value.
        /// </summary>
        private long totalShipperShipperNumber;
        /// <summary>
        /// 收购商数
        /// </summary>
        public long TotalShipperShipperNumber
        {
            get { return totalShipperShipperNumber; }
            set { totalShipperShipperNumber = value; NotifyPropertyChanged("TotalShipperShipperNumber"); }
        }

        private long totalShipperProductNumber;
        /// <summary>
        /// 收购商的商品数
        /// </summary>
        public long TotalShipperProductNumber
        {
            get { return totalShipperProductNumber; }
            set { totalShipperProductNumber = value; NotifyPropertyChanged("TotalShipperProductNumber"); }
        }

        /// <summary>
        /// Volume and tonnage are both stored. Nothing here converts one into the other, so both
        /// must be written.
        /// </summary>
        private double totalShipperRemainVolume;
        /// <summary>
        /// 收购商剩余重量
        /// </summary>
        public double TotalShipperRemainVolume
        {
            get { return totalShipperRemainVolume; }
            set { totalShipperRemainVolume = value; NotifyPropertyChanged("TotalShipperRemainVolume"); }
        }

        private double totalShipperRemainTunnage;
        /// <summary>
        /// 收购商剩余吨数
        /// </summary>
        public double TotalShipperRemainTunnage
        {
            get { return totalShipperRemainTunnage; }
            set { totalShipperRemainTunnage = value; NotifyPropertyChanged("TotalShipperRemainTunnage"); }
        }

        /// <summary>
        /// These totals match those of RemainDetailViewModel by name and type, but the two classes
        /// share no base for them. A change to one set of fields is not carried over to the other.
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

        private double totalCollectVolume;
        /// <summary>
        /// 收购重量
        /// </summary>
        public double TotalCollectVolume
        {
            get { return totalCollectVolume; }
            set { totalCollectVolume = value; NotifyPropertyChanged("TotalCollectVolume"); }
        }

        /// <summary>
        /// Money totals are decimal while weights are double, so combining them needs an explicit
        /// cast in C#.
        /// </summary>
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
        /// Each total raises its own notification as it is set. During a refresh, a view can show
        /// some totals already updated and others not yet.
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
