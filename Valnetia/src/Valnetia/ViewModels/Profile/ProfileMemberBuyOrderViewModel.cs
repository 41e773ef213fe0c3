/*
 * Holds one page of membership orders along with its paging values, starting at page 1 with 30
 * rows.
 */
using System.Collections.ObjectModel;

namespace Valnetia.ViewModels.Profile
{
    /// <summary>
    /// 会员订单视图模型
    /// </summary>
    public class ProfileMemberBuyOrderViewModel : PropertyChangedBase
    {
        private int pageIndex = 1;
        private int pageSize = 30;
        /// <summary>
        /// Starts empty. Filling the page in place raises the collection's own events, while
        /// assigning a new collection notifies MemberProductOrders. Changing PageIndex or PageSize
        /// does not refresh this list by itself.
        /// </summary>
        private ObservableCollection<ProfileMemberProductOrderViewModel> memberProductOrders = new ObservableCollection<ProfileMemberProductOrderViewModel>();

        /// <summary>
        /// 页码
        /// </summary>
        public int PageIndex
        {
            get { return pageIndex; }
            set { pageIndex = value; NotifyPropertyChanged("PageIndex"); }
        }

        /// <summary>
        /// 每页条数
        /// </summary>
        public int PageSize
        {
            get { return pageSize; }
            set { pageSize = value; NotifyPropertyChanged("PageSize"); }
        }

        /// <summary>
        /// 会员订单
        /// </summary>
        public ObservableCollection<ProfileMemberProductOrderViewModel> MemberProductOrders
        {
            get { return memberProductOrders; }
            set { memberProductOrders = value; NotifyPropertyChanged("MemberProductOrders"); }
        }
    }
}
