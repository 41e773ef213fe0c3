/*
 * Holds the search state of the buyer list page: a keyword, a trade-count range, paging values and
 * the result and option collections. A range string chosen through BizCountValue is split into
 * StartOrderCount and EndOrderCount, which both start at -1. Paging starts at page 1 with 30 rows.
 * The two collections are created once and never replaced, so callers refill their contents.
 */
using System.Collections.ObjectModel;

namespace Valnetia.ViewModels.Manage.Buyer
{
    /// <summary>
    /// 买货方管理主页视图模型
    /// </summary>
    public class BuyerMainViewModel : PropertyChangedBase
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

        private string _bizCountValue;
        /// <summary>
        /// 交易次数范围（“起,止”），选中时同时设置起止次数
        /// </summary>
        public string BizCountValue
        {
            get { return _bizCountValue; }
            set
            {
                _bizCountValue = value;
                // The new string is notified before the bounds change, so at that moment listeners
                // to BizCountValue still see the old bounds.
                NotifyPropertyChanged("BizCountValue");
                // A null value becomes an empty string, whose split gives one element. So null,
                // and any text with no comma, leave both bounds unchanged.
                var range = (value ?? string.Empty).Split(',');
                int start, end;
                // Both halves must parse. For example, "1,5" sets 1 and 5, while "3", "1,2,3" or
                // "a,5" keep the previous bounds.
                if (range.Length == 2 && int.TryParse(range[0], out start) && int.TryParse(range[1], out end))
                {
                    StartOrderCount = start;
                    EndOrderCount = end;
                }
            }
        }

        private int _startOrderCount = -1;
        /// <summary>
        /// 交易次数起（-1不限）
        /// </summary>
        public int StartOrderCount
        {
            get { return _startOrderCount; }
            set { _startOrderCount = value; NotifyPropertyChanged("StartOrderCount"); }
        }

        private int _endOrderCount = -1;
        /// <summary>
        /// 交易次数止（-1不限）
        /// </summary>
        public int EndOrderCount
        {
            get { return _endOrderCount; }
            set { _endOrderCount = value; NotifyPropertyChanged("EndOrderCount"); }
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

        private int _pageSize = 30;
        /// <summary>
        /// 每页条数
        /// </summary>
        public int PageSize
        {
            get { return _pageSize; }
            set { _pageSize = value; NotifyPropertyChanged("PageSize"); }
        }

        /// <summary>
        /// 交易次数范围选项
        /// </summary>
        public ObservableCollection<DataValueViewModel> BizCounts { get; } = new ObservableCollection<DataValueViewModel>();

        /// <summary>
        /// 买货方列表
        /// </summary>
        public ObservableCollection<BuyerViewModel> BuyerCollection { get; } = new ObservableCollection<BuyerViewModel>();
    }
}
