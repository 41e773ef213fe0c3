/*
 * Holds the trader list page: paging, a name search and the loaded traders, as plain notifying
 * properties and one fixed collection that callers refill.
 */
using System.Collections.ObjectModel;

namespace Valnetia.ViewModels.MyApp.Tally
{
    /// <summary>
    /// 交易对象查询视图模型
    /// </summary>
    public class TallyTraderScanViewModel : PropertyChangedBase
    {
        private int _pageIndex;
        /// <summary>当前页</summary>
        public int PageIndex { get { return _pageIndex; } set { _pageIndex = value; NotifyPropertyChanged("PageIndex"); } }

        /// <summary>
        /// Pages default to 30 traders, and PageIndex starts at 0.
        /// </summary>
        private int _pageSize = 30;
        /// <summary>每页条数</summary>
        public int PageSize { get { return _pageSize; } set { _pageSize = value; NotifyPropertyChanged("PageSize"); } }

        private string _searchTraderName;
        /// <summary>查询的交易对象名称</summary>
        public string SearchTraderName { get { return _searchTraderName; } set { _searchTraderName = value; NotifyPropertyChanged("SearchTraderName"); } }

        /// <summary>交易对象</summary>
        public ObservableCollection<TallyTraderViewModel> TallyTraders { get; } = new ObservableCollection<TallyTraderViewModel>();
    }
}
