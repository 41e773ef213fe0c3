/*
 * Holds the search state of the product list page: a keyword, a page number starting at 1, a page
 * size of 20 and the list of products shown. Each setter notifies under its own name. The list is
 * created once, so callers refill it rather than replace it.
 */
using System.Collections.ObjectModel;

namespace Valnetia.ViewModels.Manage.Product
{
    /// <summary>
    /// 商品管理主页视图模型
    /// </summary>
    public class ProductMainViewModel : PropertyChangedBase
    {
        private string _keyword;
        /// <summary>
        /// 搜索关键字
        /// </summary>
        public string Keyword
        {
            get { return _keyword; }
            set { _keyword = value; NotifyPropertyChanged("Keyword"); }
        }

        private int _pageIndex = 1;
        /// <summary>
        /// 页码
        /// </summary>
        public int PageIndex
        {
            get { return _pageIndex; }
            set { _pageIndex = value; NotifyPropertyChanged("PageIndex"); }
        }

        private int _pageSize = 20;
        /// <summary>
        /// 每页条数
        /// </summary>
        public int PageSize
        {
            get { return _pageSize; }
            set { _pageSize = value; NotifyPropertyChanged("PageSize"); }
        }

        /// <summary>
        /// 商品列表
        /// </summary>
        public ObservableCollection<ProductViewModel> Products { get; } = new ObservableCollection<ProductViewModel>();
    }
}
