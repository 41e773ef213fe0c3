/*
 * Holds the add or edit form of a product: id, name, image address, an enabled flag kept as text,
 * the enabled-state options and the product's feature list. Reset clears the entered values and
 * the features so the same object can serve the next form.
 */
using System.Collections.ObjectModel;

namespace Valnetia.ViewModels.Manage.Product
{
    /// <summary>
    /// 商品新增、编辑视图模型
    /// </summary>
    public class ProductDetailViewModel : PropertyChangedBase
    {
        private string _productId;
        /// <summary>
        /// 商品编号
        /// </summary>
        public string ProductId
        {
            get { return _productId; }
            set { _productId = value; NotifyPropertyChanged("ProductId"); }
        }

        private string _productName;
        /// <summary>
        /// 商品名称
        /// </summary>
        public string ProductName
        {
            get { return _productName; }
            set { _productName = value; NotifyPropertyChanged("ProductName"); }
        }

        private string _imageUrl;
        /// <summary>
        /// 图片地址
        /// </summary>
        public string ImageUrl
        {
            get { return _imageUrl; }
            set { _imageUrl = value; NotifyPropertyChanged("ImageUrl"); }
        }

        /// <summary>
        /// Held as text such as "0" or "1", not as a bool; null after Reset means nothing is
        /// chosen.
        /// </summary>
        private string _enabled;
        /// <summary>
        /// 启用状态（0停用 1启用）
        /// </summary>
        public string Enabled
        {
            get { return _enabled; }
            set { _enabled = value; NotifyPropertyChanged("Enabled"); }
        }

        /// <summary>
        /// 启用状态选项
        /// </summary>
        public ObservableCollection<DataValueViewModel> EnabledCollection { get; } = new ObservableCollection<DataValueViewModel>();

        /// <summary>
        /// 规格
        /// </summary>
        public ObservableCollection<ProductFeatureViewModel> ProductFeatures { get; } = new ObservableCollection<ProductFeatureViewModel>();

        /// <summary>
        /// 清空输入与规格
        /// </summary>
        public void Reset()
        {
            ProductId = null;
            ProductName = null;
            ImageUrl = null;
            Enabled = null;
            // EnabledCollection is left untouched, so the options survive a reset while the
            // features are emptied.
            ProductFeatures.Clear();
        }
    }
}
