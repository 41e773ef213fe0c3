/*
 * State for choosing a product to stock in: the chosen stock id and customer id, the product name
 * and its spec rows. Each setter stores its field and then calls NotifyPropertyChanged with its
 * property name.
 */
using System.Collections.ObjectModel;

namespace Valnetia.ViewModels.Stock
{
    /// <summary>
    /// 入库选择商品视图模型
    /// </summary>
    public class StockInChooseProductViewModel : PropertyChangedBase
    {
        /// <summary>
        /// The selected ids are plain strings with no link to Features; setting SelectedStockId or
        /// SelectedCustomerId does not refill or filter the rows.
        /// </summary>
        private string selectedStockId;
        private string selectedCustomerId;
        private string productName;
        /// <summary>
        /// Features starts empty rather than null, and its setter swaps in the whole collection
        /// instead of changing its items.
        /// </summary>
        private ObservableCollection<StockInChooseFeatureViewModel> features = new ObservableCollection<StockInChooseFeatureViewModel>();

        /// <summary>
        /// 库存
        /// </summary>
        public string SelectedStockId
        {
            get { return selectedStockId; }
            set { selectedStockId = value; NotifyPropertyChanged("SelectedStockId"); }
        }

        /// <summary>
        /// 入库客户
        /// </summary>
        public string SelectedCustomerId
        {
            get { return selectedCustomerId; }
            set { selectedCustomerId = value; NotifyPropertyChanged("SelectedCustomerId"); }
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
        /// 规格
        /// </summary>
        public ObservableCollection<StockInChooseFeatureViewModel> Features
        {
            get { return features; }
            set { features = value; NotifyPropertyChanged("Features"); }
        }
    }
}
