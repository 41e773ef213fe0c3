/*
 * Holds a QR-code payment dialog: the pending order (id, number, prices, product, pay URL), the
 * paying member's display details, and a countdown used after payment succeeds. Reset clears only
 * the order part and rearms the countdown. It leaves Username, MemberType, Effective and Avatar in
 * place, so member details survive from one order to the next. All changes go through the setters,
 * so each one notifies.
 */
namespace Valnetia.ViewModels.Profile
{
    /// <summary>
    /// 扫码支付视图模型
    /// </summary>
    public class ProfilePayQrCodeViewModel : PropertyChangedBase
    {
        private string id;
        private string sn;
        /// <summary>
        /// Both prices are nullable, so an order that is not yet loaded holds null rather than 0.
        /// </summary>
        private decimal? salePrice;
        private decimal? savePrice;
        private string memberProductId;
        private string memberProductName;
        /// <summary>
        /// Held as text; nothing in this class turns it into a QR image.
        /// </summary>
        private string payUrl;
        private string username;
        private int memberType;
        private string effective;
        private string avatar;
        /// <summary>
        /// Starts at 0 on a new instance, and only Reset sets it to 3, so Reset has to run before
        /// the first order for the countdown to begin from 3.
        /// </summary>
        private int closeTime;

        /// <summary>
        /// 支付订单编号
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
        /// 售价
        /// </summary>
        public decimal? SalePrice
        {
            get { return salePrice; }
            set { salePrice = value; NotifyPropertyChanged("SalePrice"); }
        }

        /// <summary>
        /// 优惠价
        /// </summary>
        public decimal? SavePrice
        {
            get { return savePrice; }
            set { savePrice = value; NotifyPropertyChanged("SavePrice"); }
        }

        /// <summary>
        /// 会员产品编号
        /// </summary>
        public string MemberProductId
        {
            get { return memberProductId; }
            set { memberProductId = value; NotifyPropertyChanged("MemberProductId"); }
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
        /// 支付地址
        /// </summary>
        public string PayUrl
        {
            get { return payUrl; }
            set { payUrl = value; NotifyPropertyChanged("PayUrl"); }
        }

        /// <summary>
        /// 用户名
        /// </summary>
        public string Username
        {
            get { return username; }
            set { username = value; NotifyPropertyChanged("Username"); }
        }

        /// <summary>
        /// 会员类型
        /// </summary>
        public int MemberType
        {
            get { return memberType; }
            set { memberType = value; NotifyPropertyChanged("MemberType"); }
        }

        /// <summary>
        /// 剩余有效期
        /// </summary>
        public string Effective
        {
            get { return effective; }
            set { effective = value; NotifyPropertyChanged("Effective"); }
        }

        /// <summary>
        /// 头像
        /// </summary>
        public string Avatar
        {
            get { return avatar; }
            set { avatar = value; NotifyPropertyChanged("Avatar"); }
        }

        /// <summary>
        /// 支付成功后关闭倒计时
        /// </summary>
        public int CloseTime
        {
            get { return closeTime; }
            set { closeTime = value; NotifyPropertyChanged("CloseTime"); }
        }

        /// <summary>
        /// 打开新的支付单前清空
        /// </summary>
        public void Reset()
        {
            // The chained assignment calls the setters from PayUrl back to Id, each receiving
            // null, so every one of these properties raises its notification.
            Id = Sn = MemberProductId = MemberProductName = PayUrl = null;
            SalePrice = SavePrice = null;
            // Set last, after the order fields are cleared; it is the only value Reset writes that
            // is not null.
            CloseTime = 3;
        }
    }
}
