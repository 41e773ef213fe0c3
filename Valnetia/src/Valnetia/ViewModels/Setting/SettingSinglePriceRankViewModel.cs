/*
 * State for setting tiered label price differences: the chosen product id, the products to choose
 * from and the per-spec rows, each a field with a setter that stores it and notifies by name.
 */
using System.Collections.ObjectModel;

namespace Valnetia.ViewModels.Setting
{
    /// <summary>
    /// 分段标签价视图模型
    /// </summary>
    public class SettingSinglePriceRankViewModel : PropertyChangedBase
    {
        /// <summary>
        /// rankProductId is not tied to Products or RankSinglePrices; assigning it neither refills
        /// the rows nor checks that the id exists in the list.
        /// </summary>
        private string rankProductId;
        /// <summary>
        /// Both collections start empty rather than null, and assigning either one swaps in a new
        /// collection object.
        /// </summary>
        private ObservableCollection<ProductViewModel> products = new ObservableCollection<ProductViewModel>();
        private ObservableCollection<RankSinglePriceViewModel> rankSinglePrices = new ObservableCollection<RankSinglePriceViewModel>();

        /// <summary>
        /// 选中的商品
        /// </summary>
        public string RankProductId
        {
            get { return rankProductId; }
            set { rankProductId = value; NotifyPropertyChanged("RankProductId"); }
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
        /// 各规格差价
        /// </summary>
        public ObservableCollection<RankSinglePriceViewModel> RankSinglePrices
        {
            get { return rankSinglePrices; }
            set { rankSinglePrices = value; NotifyPropertyChanged("RankSinglePrices"); }
        }
    }
}
