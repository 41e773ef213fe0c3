/*
 * Holds the state behind a remain screen: five observable collections (products, product features,
 * shippers, shipper-product entries and product remain info), a search keyword, separate paging
 * for the product and shipper lists, and a set of totals. Every property keeps its value in a
 * backing field, and its setter raises a change notification carrying the property's own name, so
 * a bound view refreshes after each assignment. Nothing here computes or validates anything. The
 * collections and totals hold whatever the calling code assigns, and no total is derived from
 * another or from the collections.
 */
using System.Collections.ObjectModel;

namespace Valnetia.ViewModels.PurchaseSale.Remain {
   public class RemainProductViewModel :PropertyChangedBase{

        /// <summary>
        /// Each collection starts as an empty instance, so a view bound before any data loads sees
        /// an empty list rather than null. Adding or removing items raises the collection's own
        /// change events. The property setters below matter only when a whole collection is swapped
        /// for a new one.
        /// </summary>
        private ObservableCollection<ProductViewModel> products = new ObservableCollection<ProductViewModel>();
        private ObservableCollection<ProductFeatureViewModel> productFeatures = new ObservableCollection<ProductFeatureViewModel>();
        private ObservableCollection<ShipperViewModel> shippers = new ObservableCollection<ShipperViewModel>();
        private ObservableCollection<ShipperProductViewModel> shipperProducts = new ObservableCollection<ShipperProductViewModel>();
        private ObservableCollection<ProductRemainInfoViewModel> productRemainInfos = new ObservableCollection<ProductRemainInfoViewModel>();

   /// <summary>
   /// The setter replaces the reference and notifies "Products", so bindings move to the new
   /// instance. The notified string must match the property name; after a rename, listeners that
   /// match by name would miss the change. There is no old-versus-new comparison, so assigning the
   /// same collection still notifies, and null is stored as given.
   /// </summary>
   public ObservableCollection<ProductViewModel> Products {
      get {
         return products;
      }

      set {
         products = value;

         NotifyPropertyChanged("Products");
      }
   }

   public ObservableCollection<ProductFeatureViewModel> ProductFeatures {
      get {
         return productFeatures;
      }

      set {
         productFeatures = value;

         NotifyPropertyChanged("ProductFeatures");
      }
   }

   public ObservableCollection<ShipperViewModel> Shippers {
      get {
         return shippers;
      }

      set {
         shippers = value;

         NotifyPropertyChanged("Shippers");
      }
   }

   public ObservableCollection<ShipperProductViewModel> ShipperProducts {
      get {
         return shipperProducts;
      }

      set {
         shipperProducts = value;

         NotifyPropertyChanged("ShipperProducts");
      }
   }

   public ObservableCollection<ProductRemainInfoViewModel> ProductRemainInfos {
      get {
         return productRemainInfos;
      }

      set {
         productRemainInfos = value;

         NotifyPropertyChanged("ProductRemainInfos");
      }
   }
   /// <summary>
   /// Starts null until assigned; the setter passes null or empty strings through unchanged.
   /// </summary>
   private string keyword;

   public string Keyword {
      get {
         return keyword;
      }

      set {
         keyword = value;

         NotifyPropertyChanged("Keyword");
      }
   }
   /// <summary>
   /// Product paging starts at page 1 with 30 items per page. It is kept apart from shipper paging,
   /// so changing one list's page leaves the other untouched.
   /// </summary>
   private int productPageIndex = 1;
   private int productPageSize = 30;

   public int ProductPageIndex {
      get {
         return productPageIndex;
      }

      // Any int is accepted here, including 0 or negative values. Range checks, if any, belong to
      // whoever reads these values to fetch a page.
      set {
         productPageIndex = value;

         NotifyPropertyChanged("ProductPageIndex");
      }
   }

   public int ProductPageSize {
      get {
         return productPageSize;
      }

      set {
         productPageSize = value;

         NotifyPropertyChanged("ProductPageSize");
      }
   }
   /// <summary>
   /// Shipper paging has the same starting values (page 1, size 30) and the same unchecked setters
   /// as product paging, but it is fully independent of it.
   /// </summary>
   private int shipperPageIndex = 1;
   private int shipperPageSize = 30;

   public int ShipperPageIndex {
      get {
         return shipperPageIndex;
      }

      set {
         shipperPageIndex = value;

         NotifyPropertyChanged("ShipperPageIndex");
      }
   }

   public int ShipperPageSize {
      get {
         return shipperPageSize;
      }

      set {
         shipperPageSize = value;

         NotifyPropertyChanged("ShipperPageSize");
      }
   }
   /// <summary>
   /// The totals are typed by what they hold: counts are long, volumes and tunnage are double, and
   /// prices are decimal. A computed double can carry binary rounding that decimal avoids for
   /// base-ten amounts. Each value is only stored and announced here, never recalculated.
   /// </summary>
   private long totalProductFeatureNumber;

   public long TotalProductFeatureNumber {
      get {
         return totalProductFeatureNumber;
      }

      set {
         totalProductFeatureNumber = value;

         NotifyPropertyChanged("TotalProductFeatureNumber");
      }
   }
   private long totalProductShipperNumber;

   public long TotalProductShipperNumber {
      get {
         return totalProductShipperNumber;
      }

      set {
         totalProductShipperNumber = value;

         NotifyPropertyChanged("TotalProductShipperNumber");
      }
   }
   private long totalShipperProductNumber;

   public long TotalShipperProductNumber {
      get {
         return totalShipperProductNumber;
      }

      set {
         totalShipperProductNumber = value;

         NotifyPropertyChanged("TotalShipperProductNumber");
      }
   }
   /// <summary>
   /// Kept separate from TotalRemainVolume and TotalRemainTunnage further down. The class links
   /// none of these pairs, so each must be assigned on its own.
   /// </summary>
   private double totalProductRemainVolume;

   public double TotalProductRemainVolume {
      get {
         return totalProductRemainVolume;
      }

      set {
         totalProductRemainVolume = value;

         NotifyPropertyChanged("TotalProductRemainVolume");
      }
   }
   private double totalProductRemainTunnage;

   public double TotalProductRemainTunnage {
      get {
         return totalProductRemainTunnage;
      }

      set {
         totalProductRemainTunnage = value;

         NotifyPropertyChanged("TotalProductRemainTunnage");
      }
   }
   private double totalCollectVolume;

   public double TotalCollectVolume {
      get {
         return totalCollectVolume;
      }

      set {
         totalCollectVolume = value;

         NotifyPropertyChanged("TotalCollectVolume");
      }
   }
   private long totalShipperNumber;

   public long TotalShipperNumber {
      get {
         return totalShipperNumber;
      }

      set {
         totalShipperNumber = value;

         NotifyPropertyChanged("TotalShipperNumber");
      }
   }
   private decimal totalCollectPrice;

   public decimal TotalCollectPrice {
      get {
         return totalCollectPrice;
      }

      set {
         totalCollectPrice = value;

         NotifyPropertyChanged("TotalCollectPrice");
      }
   }
   private long totalProductNumber;

   public long TotalProductNumber {
      get {
         return totalProductNumber;
      }

      set {
         totalProductNumber = value;

         NotifyPropertyChanged("TotalProductNumber");
      }
   }
   private double totalSaleVolume;

   public double TotalSaleVolume {
      get {
         return totalSaleVolume;
      }

      set {
         totalSaleVolume = value;

         NotifyPropertyChanged("TotalSaleVolume");
      }
   }
   private decimal totalSalePrice;

   public decimal TotalSalePrice {
      get {
         return totalSalePrice;
      }

      set {
         totalSalePrice = value;

         NotifyPropertyChanged("TotalSalePrice");
      }
   }
   /// <summary>
   /// Declared decimal, unlike the other count totals, which are long. A long assigned here
   /// converts implicitly without loss, while a double would need an explicit cast.
   /// </summary>
   private decimal totalFeatureNumber;

   public decimal TotalFeatureNumber {
      get {
         return totalFeatureNumber;
      }

      set {
         totalFeatureNumber = value;

         NotifyPropertyChanged("TotalFeatureNumber");
      }
   }
   private long totalOrderNumber;

   public long TotalOrderNumber {
      get {
         return totalOrderNumber;
      }

      set {
         totalOrderNumber = value;

         NotifyPropertyChanged("TotalOrderNumber");
      }
   }
   /// <summary>
   /// These two totals are set independently of the product-level remain totals above; this class
   /// does not keep them in agreement.
   /// </summary>
   private double totalRemainVolume;

   public double TotalRemainVolume {
      get {
         return totalRemainVolume;
      }

      set {
         totalRemainVolume = value;

         NotifyPropertyChanged("TotalRemainVolume");
      }
   }
   private double totalRemainTunnage;

   public double TotalRemainTunnage {
      get {
         return totalRemainTunnage;
      }

      set {
         totalRemainTunnage = value;

         NotifyPropertyChanged("TotalRemainTunnage");
      }
   }
}
}
