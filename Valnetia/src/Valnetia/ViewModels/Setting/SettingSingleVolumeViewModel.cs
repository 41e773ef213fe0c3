/*
 * State for setting per-item weight by spec: the chosen product id, the products to choose from
 * and the per-spec weight rows, each a field whose setter stores and then notifies under its name.
 */
using System.Collections.ObjectModel;

namespace Valnetia.ViewModels.Setting
{
    /// <summary>
    /// 每件重量设置视图模型
    /// </summary>
    public class SettingSingleVolumeViewModel : PropertyChangedBase
    {
        /// <summary>
        /// productId stands alone: setting it does not refill PrepareSingleVolumes and is not
        /// checked against the ids in Products.
        /// </summary>
        private string productId;
        /// <summary>
        /// Both collections start empty, so reading them before a load gives no rows; their setters
        /// replace the whole collection.
        /// </summary>
        private ObservableCollection<ProductViewModel> products = new ObservableCollection<ProductViewModel>();
        private ObservableCollection<PrepareSingleVolumeViewModel> prepareSingleVolumes = new ObservableCollection<PrepareSingleVolumeViewModel>();

        /// <summary>
        /// 选中的商品
        /// </summary>
        public string ProductId
        {
            get { return productId; }
            set { productId = value; NotifyPropertyChanged("ProductId"); }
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
        /// 各规格每件重量
        /// </summary>
        public ObservableCollection<PrepareSingleVolumeViewModel> PrepareSingleVolumes
        {
            get { return prepareSingleVolumes; }
            set { prepareSingleVolumes = value; NotifyPropertyChanged("PrepareSingleVolumes"); }
        }
    }
}
