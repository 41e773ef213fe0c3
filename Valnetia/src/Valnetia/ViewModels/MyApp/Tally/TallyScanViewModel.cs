/*
 * Shared base for the payment-in and payment-out query pages: paging, a date range, a keyword,
 * account filters and a protected Items collection of rows. The two derived pages expose Items
 * under their own property names. Select-all works through two methods, one for each direction:
 * RefreshDataCheck copies IsAllChecked onto every row, and RefreshAllCheck recomputes IsAllChecked
 * from the rows. The setters here call neither method, so the view layer must call the matching
 * one after each user action.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace Valnetia.ViewModels.MyApp.Tally
{
    /// <summary>
    /// 收款、付款记录查询视图模型的共同部分
    /// </summary>
    public abstract class TallyScanViewModel<T> : PropertyChangedBase where T : TallyPayeeViewModel
    {
        /// <summary>
        /// Starts at 0, and no paging arithmetic is done in this class.
        /// </summary>
        private int _pageIndex;
        /// <summary>当前页</summary>
        public int PageIndex { get { return _pageIndex; } set { _pageIndex = value; NotifyPropertyChanged("PageIndex"); } }

        /// <summary>
        /// Pages default to 30 rows.
        /// </summary>
        private int _pageSize = 30;
        /// <summary>每页条数</summary>
        public int PageSize { get { return _pageSize; } set { _pageSize = value; NotifyPropertyChanged("PageSize"); } }

        /// <summary>
        /// Null leaves that end of the date range open, and the two dates are not checked against
        /// each other.
        /// </summary>
        private DateTime? _startDateTime;
        /// <summary>开始日期</summary>
        public DateTime? StartDateTime { get { return _startDateTime; } set { _startDateTime = value; NotifyPropertyChanged("StartDateTime"); } }

        private DateTime? _endDateTime;
        /// <summary>结束日期</summary>
        public DateTime? EndDateTime { get { return _endDateTime; } set { _endDateTime = value; NotifyPropertyChanged("EndDateTime"); } }

        private string _keyword;
        /// <summary>关键字</summary>
        public string Keyword { get { return _keyword; } set { _keyword = value; NotifyPropertyChanged("Keyword"); } }

        /// <summary>
        /// Setting this only notifies; the rows change only when RefreshDataCheck runs afterward.
        /// </summary>
        private bool _isAllChecked;
        /// <summary>是否全选</summary>
        public bool IsAllChecked { get { return _isAllChecked; } set { _isAllChecked = value; NotifyPropertyChanged("IsAllChecked"); } }

        /// <summary>账户筛选项</summary>
        public ObservableCollection<AccountViewModel> Accounts { get; } = new ObservableCollection<AccountViewModel>();

        /// <summary>记录</summary>
        protected readonly ObservableCollection<T> Items = new ObservableCollection<T>();

        /// <summary>
        /// 按全选设置每条记录的选中
        /// </summary>
        public void RefreshDataCheck()
        {
            // Every current row is overwritten, so select-all replaces any individual choices.
            foreach (var item in Items)
            {
                // Each row's setter notifies on its own, so bound checkboxes update one by one.
                item.IsChecked = IsAllChecked;
            }
        }

        /// <summary>
        /// 按记录的选中刷新全选
        /// </summary>
        public void RefreshAllCheck()
        {
            // An empty list gives false, so select-all never shows as checked with no rows. With 3
            // rows of which 2 are checked, All returns false, and only when all 3 are checked does
            // IsAllChecked become true. Setting IsAllChecked here does not call RefreshDataCheck,
            // so the rows are not rewritten.
            IsAllChecked = Items.Count > 0 && Items.All(x => x.IsChecked);
        }
    }
}
