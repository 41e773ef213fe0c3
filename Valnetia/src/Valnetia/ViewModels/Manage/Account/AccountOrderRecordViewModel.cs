/*
 * Holds the account ledger query: which account, a date range and paging, plus the totals and the
 * rows that come back. The totals are plain stored values, so they do not follow changes to
 * AccountOrderLogCollection, and both collections are created once and changed only in place.
 */
using System;
using System.Collections.ObjectModel;

namespace Valnetia.ViewModels.Manage.Account
{
    /// <summary>
    /// 账户流水记录视图模型
    /// </summary>
    public class AccountOrderRecordViewModel : PropertyChangedBase
    {
        /// <summary>
        /// Because the property is a string, the all-accounts marker is the string "-1", not a
        /// number.
        /// </summary>
        private string _accountId;
        /// <summary>
        /// 查询的账户（-1全部）
        /// </summary>
        public string AccountId
        {
            get { return _accountId; }
            set { _accountId = value; NotifyPropertyChanged("AccountId"); }
        }

        /// <summary>
        /// Both dates are nullable, so an unset bound is null; nothing here checks that the start
        /// is not after the end.
        /// </summary>
        private DateTime? _startDateTime;
        /// <summary>
        /// 开始日期
        /// </summary>
        public DateTime? StartDateTime
        {
            get { return _startDateTime; }
            set { _startDateTime = value; NotifyPropertyChanged("StartDateTime"); }
        }

        private DateTime? _endDateTime;
        /// <summary>
        /// 结束日期
        /// </summary>
        public DateTime? EndDateTime
        {
            get { return _endDateTime; }
            set { _endDateTime = value; NotifyPropertyChanged("EndDateTime"); }
        }

        /// <summary>
        /// Starts at 1 with 20 rows a page, as on the account list page; neither value is bounded.
        /// </summary>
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
        /// The count and three amounts default to 0 and change only when assigned; RemainPrice is
        /// not worked out from InComePrice and ExpendPrice here.
        /// </summary>
        private int _orderCount;
        /// <summary>
        /// 笔数
        /// </summary>
        public int OrderCount
        {
            get { return _orderCount; }
            set { _orderCount = value; NotifyPropertyChanged("OrderCount"); }
        }

        private decimal _inComePrice;
        /// <summary>
        /// 收入
        /// </summary>
        public decimal InComePrice
        {
            get { return _inComePrice; }
            set { _inComePrice = value; NotifyPropertyChanged("InComePrice"); }
        }

        private decimal _expendPrice;
        /// <summary>
        /// 支出
        /// </summary>
        public decimal ExpendPrice
        {
            get { return _expendPrice; }
            set { _expendPrice = value; NotifyPropertyChanged("ExpendPrice"); }
        }

        private decimal _remainPrice;
        /// <summary>
        /// 余额
        /// </summary>
        public decimal RemainPrice
        {
            get { return _remainPrice; }
            set { _remainPrice = value; NotifyPropertyChanged("RemainPrice"); }
        }

        /// <summary>
        /// 账户选项
        /// </summary>
        public ObservableCollection<AccountViewModel> AccountCollection { get; } = new ObservableCollection<AccountViewModel>();

        /// <summary>
        /// 流水列表
        /// </summary>
        public ObservableCollection<AccountOrderLogViewModel> AccountOrderLogCollection { get; } = new ObservableCollection<AccountOrderLogViewModel>();
    }
}
