/*
 * Holds the state of the expense book's home page: search filters, paging, the loaded rows and the
 * accounts offered in advanced search. Select-all is kept in step with the rows in two directions.
 * RefreshAllCheck derives IsAllChecked from the rows after a row's IsChecked changes, and
 * RefreshDataCheck pushes IsAllChecked down to every row after the header box changes. Neither
 * method calls the other, so the caller must pick the one that matches what changed.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace Valnetia.ViewModels.MyApp.Expense
{
    /// <summary>
    /// 记账本主页视图模型
    /// </summary>
    public class ExpenseMainViewModel : PropertyChangedBase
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

        /// <summary>
        /// Paging starts at page 1 with 30 rows per page.
        /// </summary>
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
        /// SearchType starts at -1, so a new page lists both kinds of entries.
        /// </summary>
        private int _searchType = -1;
        /// <summary>
        /// 类型（-1全部 1支出 2收入）
        /// </summary>
        public int SearchType
        {
            get { return _searchType; }
            set { _searchType = value; this.NotifyPropertyChanged("SearchType"); }
        }

        private DateTime? _startDateTime;
        /// <summary>
        /// 开始日期
        /// </summary>
        public DateTime? StartDateTime
        {
            get { return _startDateTime; }
            set { _startDateTime = value; this.NotifyPropertyChanged("StartDateTime"); }
        }

        private DateTime? _endDateTime;
        /// <summary>
        /// 结束日期
        /// </summary>
        public DateTime? EndDateTime
        {
            get { return _endDateTime; }
            set { _endDateTime = value; this.NotifyPropertyChanged("EndDateTime"); }
        }

        private bool _isAllChecked;
        /// <summary>
        /// 是否全选
        /// </summary>
        public bool IsAllChecked
        {
            get { return _isAllChecked; }
            set { _isAllChecked = value; this.NotifyPropertyChanged("IsAllChecked"); }
        }

        /// <summary>
        /// 记账单
        /// </summary>
        public ObservableCollection<ExpenseViewModel> ExpenseList { get; } = new ObservableCollection<ExpenseViewModel>();

        /// <summary>
        /// 账户（高级搜索）
        /// </summary>
        public ObservableCollection<AccountViewModel> Accounts { get; } = new ObservableCollection<AccountViewModel>();

        /// <summary>
        /// 按各记账单的选中状态刷新全选
        /// </summary>
        public void RefreshAllCheck()
        {
            // The Count check makes an empty list give false, because All on an empty sequence
            // returns true; with three rows checked, checked and unchecked, the result is false.
            IsAllChecked = ExpenseList.Count > 0 && ExpenseList.All(x => x.IsChecked);
        }

        /// <summary>
        /// 按全选设置各记账单的选中状态
        /// </summary>
        public void RefreshDataCheck()
        {
            // Setting each row's IsChecked here does not call RefreshAllCheck, so IsAllChecked
            // stays as the caller set it.
            foreach (var expense in ExpenseList)
            {
                expense.IsChecked = IsAllChecked;
            }
        }
    }
}
