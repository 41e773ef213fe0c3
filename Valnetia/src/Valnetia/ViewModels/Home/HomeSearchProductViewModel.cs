/*
 * Holds the home page product choice: a product list that is created once and filled in place, and
 * the chosen product's ID, whose setter notifies on every assignment.
 */
using System.Collections.ObjectModel;

namespace Valnetia.ViewModels.Home
{
    /// <summary>
    /// 首页选择商品视图模型
    /// </summary>
    public class HomeSearchProductViewModel : PropertyChangedBase
    {
        /// <summary>
        /// 商品列表
        /// </summary>
        public ObservableCollection<ProductViewModel> Products { get; } = new ObservableCollection<ProductViewModel>();

        private string _productId;
        /// <summary>
        /// 选中的商品ID
        /// </summary>
        public string ProductId
        {
            get { return _productId; }
            set { _productId = value; this.NotifyPropertyChanged("ProductId"); }
        }
    }
}
