
/*
 * Carries one row of a sale order view: a feature id and name, nullable unit price, quantities,
 * amount and line price, a DataType tag and a link back to the owning order. The values are typed
 * numbers rather than text, so SaleOrderInfoViewModel sums them without parsing, and null marks an
 * empty cell that summing skips. Each setter stores the value and then raises PropertyChanged
 * under a hard-coded name that must match the property.
 */
namespace Valnetia.ViewModels.PurchaseSale.Sale
{
    public class SaleOrderInfoItemViewModel : PropertyChangedBase
    {
        private string id;
        private string featureName;
        private string featureId;
        /// <summary>
        /// Money uses decimal and quantities use double, matching the types that RefreshSummary
        /// totals into.
        /// </summary>
        private decimal? unitPrice;
        private double? remnantVolume;
        private long? amount;
        private double? singleVolume;
        private double? volume;
        private decimal? price;
        /// <summary>
        /// Set to 2 for data rows and 3 for the total row by SaleOrderInfoViewModel's constructor.
        /// </summary>
        private int dataType;
        public string Id
        {
            get
            {
                return this.id;
            }
            set
            {
                this.id = value;
                this.NotifyPropertyChanged("Id");
            }
        }
        public string FeatureName
        {
            get
            {
                return featureName;
            }
            set
            {
                featureName = value;
                this.NotifyPropertyChanged("FeatureName");
            }
        }
        public string FeatureId
        {
            get
            {
                return featureId;
            }
            set
            {
                featureId = value;
                this.NotifyPropertyChanged("FeatureId");
            }
        }
        public decimal? UnitPrice
        {
            get
            {
                return this.unitPrice;
            }
            set
            {
                this.unitPrice = value;
                this.NotifyPropertyChanged("UnitPrice");
            }
        }
        public double? RemnantVolume
        {
            get
            {
                return this.remnantVolume;
            }
            set
            {
                this.remnantVolume = value;
                this.NotifyPropertyChanged("RemnantVolume");
            }
        }
        public long? Amount
        {
            get { return this.amount; }
            set
            {
                this.amount = value;
                this.NotifyPropertyChanged("Amount");
            }
        }
        public double? SingleVolume
        {
            get
            {
                return this.singleVolume;
            }
            set
            {
                this.singleVolume = value;
                this.NotifyPropertyChanged("SingleVolume");
            }
        }
        public double? Volume
        {
            get { return this.volume; }
            set
            {
                this.volume = value;
                this.NotifyPropertyChanged("Volume");
            }
        }
        public decimal? Price
        {
            get
            {
                return price;
            }
            set
            {
                price = value;
                this.NotifyPropertyChanged("Price");
            }
        }
        public int DataType
        {
            get { return this.dataType; }
            set
            {
                this.dataType = value;
                this.NotifyPropertyChanged("DataType");
            }
        }
        /// <summary>
        /// Set only on the data rows by the owning order's constructor; the total row leaves it
        /// null.
        /// </summary>
        public SaleOrderInfoViewModel SaleOrderInfo { get; set; }
    }
}
