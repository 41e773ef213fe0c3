/*
 * Represents one stock record offered for stock-out. It records where the goods are held, whose
 * they are, the product and its specification, and the remaining pieces, weight and tonnage. It
 * also holds a check flag and the typed stock-out quantity. Each line keeps the
 * StockOutProductViewModel passed at construction. Setting ItemChecked recounts the checked lines
 * in that owner's StockOutProductItems and writes the count to CheckedItemCount. StockOutAmount is
 * free text, and nothing here compares it with the remaining Amount.
 */
using System.Linq;

namespace Valnetia.ViewModels.Stock
{
    /// <summary>
    /// 可出库的库存商品行（勾选后填写出库数量）
    /// </summary>
    public class StockOutProductItemViewModel : PropertyChangedBase
    {
        /// <summary>
        /// The owning list is fixed at construction and dereferenced on every ItemChecked set, so a
        /// null owner makes the first check change throw NullReferenceException.
        /// </summary>
        private readonly StockOutProductViewModel stockOutProductViewModel;
        private string id;
        private string stockId;
        private string stockName;
        private string stockCustomerId;
        private string stockCustomerName;
        private string productId;
        private string productName;
        private string productFeatureId;
        private string productFeatureName;
        /// <summary>
        /// Unlike StockOutItemViewModel, the stock figures are non-nullable and nothing here
        /// derives Volume from Amount and SingleVolume; each is stored as given.
        /// </summary>
        private long amount;
        private double singleVolume;
        private double volume;
        private double tunnage;
        private bool itemChecked;
        /// <summary>
        /// The typed quantity stays a string, so any text is accepted and stored as is; converting
        /// and checking it against Amount happen outside this class.
        /// </summary>
        private string stockOutAmount;

        public StockOutProductItemViewModel(StockOutProductViewModel stockOutProductViewModel)
        {
            this.stockOutProductViewModel = stockOutProductViewModel;
        }

        /// <summary>
        /// 编号
        /// </summary>
        public string Id
        {
            get { return id; }
            set { id = value; NotifyPropertyChanged("Id"); }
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
        /// 商品编号
        /// </summary>
        public string ProductId
        {
            get { return productId; }
            set { productId = value; NotifyPropertyChanged("ProductId"); }
        }

        /// <summary>
        /// 商品
        /// </summary>
        public string ProductName
        {
            get { return productName; }
            set { productName = value; NotifyPropertyChanged("ProductName"); }
        }

        /// <summary>
        /// 规格编号
        /// </summary>
        public string ProductFeatureId
        {
            get { return productFeatureId; }
            set { productFeatureId = value; NotifyPropertyChanged("ProductFeatureId"); }
        }

        /// <summary>
        /// 规格
        /// </summary>
        public string ProductFeatureName
        {
            get { return productFeatureName; }
            set { productFeatureName = value; NotifyPropertyChanged("ProductFeatureName"); }
        }

        /// <summary>
        /// 库存余量（件）
        /// </summary>
        public long Amount
        {
            get { return amount; }
            set { amount = value; NotifyPropertyChanged("Amount"); }
        }

        /// <summary>
        /// 每件重量
        /// </summary>
        public double SingleVolume
        {
            get { return singleVolume; }
            set { singleVolume = value; NotifyPropertyChanged("SingleVolume"); }
        }

        /// <summary>
        /// 库存重量
        /// </summary>
        public double Volume
        {
            get { return volume; }
            set { volume = value; NotifyPropertyChanged("Volume"); }
        }

        /// <summary>
        /// 库存吨数
        /// </summary>
        public double Tunnage
        {
            get { return tunnage; }
            set { tunnage = value; NotifyPropertyChanged("Tunnage"); }
        }

        /// <summary>
        /// 是否勾选（同时更新勾选条数）
        /// </summary>
        public bool ItemChecked
        {
            get { return itemChecked; }
            set
            {
                // The field is stored before the recount below, so this line's new state is
                // included in the count.
                itemChecked = value;
                NotifyPropertyChanged("ItemChecked");
                // The count is rebuilt from scratch over every line on each set, even when the
                // value did not change. Example: five lines with two checked, and checking a third
                // gives CheckedItemCount 3. Only lines inside the owner's StockOutProductItems are
                // counted, so a line not yet added there changes nothing.
                stockOutProductViewModel.CheckedItemCount = stockOutProductViewModel.StockOutProductItems.Count(x => x.ItemChecked);
            }
        }

        /// <summary>
        /// 出库数量
        /// </summary>
        public string StockOutAmount
        {
            get { return stockOutAmount; }
            set { stockOutAmount = value; NotifyPropertyChanged("StockOutAmount"); }
        }
    }
}
