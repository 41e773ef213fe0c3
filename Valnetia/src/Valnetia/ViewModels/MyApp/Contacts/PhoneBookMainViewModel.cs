/*
 * Holds the contact list page state: keyword, paging, group filter, the groups and contacts
 * collections, and a select-all flag. RefreshAllCheck derives select-all from the contacts rather
 * than keeping it in step automatically. It must therefore be called after any contact's IsChecked
 * changes or after the list is refilled.
 */
using System.Collections.ObjectModel;
using System.Linq;

namespace Valnetia.ViewModels.MyApp.Contacts
{
    /// <summary>
    /// 通讯录主页视图模型
    /// </summary>
    public class PhoneBookMainViewModel : PropertyChangedBase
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

        private long _searchPhoneBookGroupId;
        /// <summary>
        /// 所选分组ID（0未分组）
        /// </summary>
        public long SearchPhoneBookGroupId
        {
            get { return _searchPhoneBookGroupId; }
            set { _searchPhoneBookGroupId = value; this.NotifyPropertyChanged("SearchPhoneBookGroupId"); }
        }

        /// <summary>
        /// A plain stored flag; setting it does not tick or untick the contacts, so code that acts
        /// on a select-all click must update each contact itself.
        /// </summary>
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
        /// 分组
        /// </summary>
        public ObservableCollection<PhoneBookGroupViewModel> PhoneBookGroups { get; } = new ObservableCollection<PhoneBookGroupViewModel>();

        /// <summary>
        /// 联系人
        /// </summary>
        public ObservableCollection<PhoneBookViewModel> PhoneBooks { get; } = new ObservableCollection<PhoneBookViewModel>();

        /// <summary>
        /// 按各联系人的选中状态刷新全选
        /// </summary>
        public void RefreshAllCheck()
        {
            // The Count guard is needed because All returns true for an empty sequence; without it
            // an empty list would show as all selected. For example, 3 contacts with 2 checked
            // gives false, 3 of 3 gives true, and 0 contacts gives false.
            IsAllChecked = PhoneBooks.Count > 0 && PhoneBooks.All(x => x.IsChecked);
        }
    }
}
