/*
 * One row of the membership order list: the ids, the product name, the price paid, the payment
 * channel and the order time.
 */
namespace Valnetia.ViewModels.Profile
{
    /// <summary>
    /// 会员订单行
    /// </summary>
    public class ProfileMemberProductOrderViewModel : PropertyChangedBase
    {
        private string id;
        /// <summary>
        /// Sn is a separate string from Id, and neither is derived from the other.
        /// </summary>
        private string sn;
        private string memberProductName;
        /// <summary>
        /// A non-nullable decimal, so a row whose price was never set shows 0 rather than an empty
        /// value.
        /// </summary>
        private decimal salePrice;
        /// <summary>
        /// The channel and AddTime are strings kept as received, so sorting by AddTime is textual,
        /// not chronological, unless its format happens to sort the same way.
        /// </summary>
        private string payChannel;
        private string addTime;

        /// <summary>
        /// 编号
        /// </summary>
        public string Id
        {
            get { return id; }
            set { id = value; NotifyPropertyChanged("Id"); }
        }

        /// <summary>
        /// 订单号
        /// </summary>
        public string Sn
        {
            get { return sn; }
            set { sn = value; NotifyPropertyChanged("Sn"); }
        }

        /// <summary>
        /// 会员产品
        /// </summary>
        public string MemberProductName
        {
            get { return memberProductName; }
            set { memberProductName = value; NotifyPropertyChanged("MemberProductName"); }
        }

        /// <summary>
        /// 价格
        /// </summary>
        public decimal SalePrice
        {
            get { return salePrice; }
            set { salePrice = value; NotifyPropertyChanged("SalePrice"); }
        }

        /// <summary>
        /// 支付渠道
        /// </summary>
        public string PayChannel
        {
            get { return payChannel; }
            set { payChannel = value; NotifyPropertyChanged("PayChannel"); }
        }

        /// <summary>
        /// 下单时间
        /// </summary>
        public string AddTime
        {
            get { return addTime; }
            set { addTime = value; NotifyPropertyChanged("AddTime"); }
        }
    }
}
