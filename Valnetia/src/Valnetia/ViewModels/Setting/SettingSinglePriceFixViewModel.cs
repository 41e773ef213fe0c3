/*
 * State for setting fixed label prices: the chosen product id, the products on offer and the
 * per-spec price rows, each a field whose setter stores it and then notifies under its name.
 */
using System.Collections.ObjectModel;

namespace Valnetia.ViewModels.Setting
{
    /// <summary>
    /// 固定标签价视图模型
    /// </summary>
    public class SettingSinglePriceFixViewModel : PropertyChangedBase
    {
        /// <summary>
        /// fixProductId is a plain string with no link to Products: setting it does not reload
        /// FixSinglePrices and need not match any product in the list.
        /// </summary>
        private string fixProductId;
        /// <summary>
        /// Both collections start empty, and their setters replace the whole collection rather than
        /// its items.
        /// </summary>
        private ObservableCollection<ProductViewModel> products = new ObservableCollection<ProductViewModel>();
        private ObservableCollection<FixSinglePriceViewModel> fixSinglePrices = new ObservableCollection<FixSinglePriceViewModel>();

        /// <summary>
        /// 选中的商品
        /// </summary>
        public string FixProductId
        {
            get { return fixProductId; }
            set { fixProductId = value; NotifyPropertyChanged("FixProductId"); }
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
        /// 各规格标签价
        /// </summary>
        public ObservableCollection<FixSinglePriceViewModel> FixSinglePrices
        {
            get { return fixSinglePrices; }
            set { fixSinglePrices = value; NotifyPropertyChanged("FixSinglePrices"); }
        }
    }
}
