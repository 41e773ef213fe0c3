/*
 * Holds one product for a WPF view: identity, image, status, add time and its features. ImageUrl
 * and ImageSource are separate fields, and setting one never updates the other, so whoever loads
 * the image must set both. Features live in an ObservableCollection that is created empty along
 * with the instance.
 */
using System.Collections.ObjectModel;
using System.Windows.Media;

namespace Valnetia.ViewModels
{
    /// <summary>
    /// 货品视图模型
    /// </summary>
    public class ProductViewModel : PropertyChangedBase
    {
        private string id;
        private string name;
        private string imageUrl;
        private ImageSource imageSource;
        /// <summary>
        /// A string, not a number, so code that checks the enabled state must compare against text
        /// such as "1".
        /// </summary>
        private string status;
        private string addTime;
        /// <summary>
        /// Starts as an empty collection and is never null unless a caller assigns null. Adding or
        /// removing items raises the collection's own change events; only replacing the whole
        /// collection goes through NotifyPropertyChanged.
        /// </summary>
        private ObservableCollection<ProductFeatureViewModel> productFeatures = new ObservableCollection<ProductFeatureViewModel>();

        /// <summary>
        /// 货品编号
        /// </summary>
        public string Id
        {
            get { return id; }
            set { id = value; NotifyPropertyChanged("Id"); }
        }

        /// <summary>
        /// 货品名称
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; NotifyPropertyChanged("Name"); }
        }

        /// <summary>
        /// 图片地址
        /// </summary>
        public string ImageUrl
        {
            get { return imageUrl; }
            set { imageUrl = value; NotifyPropertyChanged("ImageUrl"); }
        }

        /// <summary>
        /// 图片
        /// </summary>
        public ImageSource ImageSource
        {
            get { return imageSource; }
            set { imageSource = value; NotifyPropertyChanged("ImageSource"); }
        }

        /// <summary>
        /// 启用状态（0停用 1启用）
        /// </summary>
        public string Status
        {
            get { return status; }
            set { status = value; NotifyPropertyChanged("Status"); }
        }

        /// <summary>
        /// 添加时间
        /// </summary>
        public string AddTime
        {
            get { return addTime; }
            set { addTime = value; NotifyPropertyChanged("AddTime"); }
        }

        /// <summary>
        /// 规格
        /// </summary>
        public ObservableCollection<ProductFeatureViewModel> ProductFeatures
        {
            get { return productFeatures; }
            set { productFeatures = value; NotifyPropertyChanged("ProductFeatures"); }
        }
    }
}
