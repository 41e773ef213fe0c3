/*
 * Holds the keyword filter, paging state and loaded page of print templates. TrackTemplates is
 * get-only, so a new page is loaded by clearing and refilling it.
 */
using System.Collections.ObjectModel;

namespace Valnetia.ViewModels.MyApp.Track
{
    /// <summary>
    /// 打印模板列表视图模型
    /// </summary>
    public class TrackPrintTemplateViewModel : PropertyChangedBase
    {
        private string _keyword;
        /// <summary>关键字</summary>
        public string Keyword { get { return _keyword; } set { _keyword = value; NotifyPropertyChanged("Keyword"); } }

        private int _pageIndex;
        /// <summary>当前页</summary>
        public int PageIndex { get { return _pageIndex; } set { _pageIndex = value; NotifyPropertyChanged("PageIndex"); } }

        /// <summary>
        /// Page size defaults to 30, the same default used by the print record and scan record
        /// lists.
        /// </summary>
        private int _pageSize = 30;
        /// <summary>每页条数</summary>
        public int PageSize { get { return _pageSize; } set { _pageSize = value; NotifyPropertyChanged("PageSize"); } }

        /// <summary>打印模板</summary>
        public ObservableCollection<TrackTemplateViewModel> TrackTemplates { get; } = new ObservableCollection<TrackTemplateViewModel>();
    }
}
