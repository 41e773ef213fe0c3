/*
 * Holds the notebook home page state: a search keyword, paging that starts at page 1 with 30 items
 * per page, and the list of notebook entries shown. Notepads is get-only and created once, so
 * bindings keep one collection, and reloading means changing its contents rather than replacing
 * it.
 */
using System.Collections.ObjectModel;

namespace Valnetia.ViewModels.MyApp.Note
{
    /// <summary>
    /// 记事本主页视图模型
    /// </summary>
    public class NoteMainViewModel : PropertyChangedBase
    {
        private string _keyword;
        /// <summary>
        /// 搜索关键字
        /// </summary>
        public string Keyword
        {
            get { return _keyword; }
            set { _keyword = value; this.NotifyPropertyChanged("Keyword"); }
        }

        private int _pageIndex = 1;
        /// <summary>
        /// 页码
        /// </summary>
        public int PageIndex
        {
            get { return _pageIndex; }
            set { _pageIndex = value; this.NotifyPropertyChanged("PageIndex"); }
        }

        private int _pageSize = 30;
        /// <summary>
        /// 每页条数
        /// </summary>
        public int PageSize
        {
            get { return _pageSize; }
            set { _pageSize = value; this.NotifyPropertyChanged("PageSize"); }
        }

        /// <summary>
        /// 记事本列表
        /// </summary>
        public ObservableCollection<NotepadViewModel> Notepads { get; } = new ObservableCollection<NotepadViewModel>();
    }
}
