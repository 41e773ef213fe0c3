/*
 * A bindable buyer row, used as the item type of BuyerAssistPopupViewModel.SearchBuyerList. Every
 * setter stores its value and then passes the property's own name to NotifyPropertyChanged,
 * without comparing with the old value. The order count is a long, while trade volume and amount
 * are double values. The last trade time is plain text.
 */
namespace Valnetia.ViewModels
{
    /// <summary>
    /// 买家视图模型
    /// </summary>
    public class BuyerViewModel : PropertyChangedBase
    {
        private string id;
        private string name;
        private string phone;
        private long exchangeOrderCount;
        private double exchangeOrderVolume;
        private double exchangeOrderPrice;
        private string exchangeLastTime;
        private string description;

        /// <summary>
        /// 买家编号
        /// </summary>
        public string Id
        {
            get { return id; }
            // The literal passed to NotifyPropertyChanged must equal the property name. A rename
            // that misses the literal leaves its bindings stale.
            set { id = value; NotifyPropertyChanged("Id"); }
        }

        /// <summary>
        /// 买家名称
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; NotifyPropertyChanged("Name"); }
        }

        /// <summary>
        /// 电话
        /// </summary>
        public string Phone
        {
            get { return phone; }
            // Stored as text, so leading zeros and separators are kept as assigned.
            set { phone = value; NotifyPropertyChanged("Phone"); }
        }

        /// <summary>
        /// 交易单数
        /// </summary>
        public long ExchangeOrderCount
        {
            get { return exchangeOrderCount; }
            // The count is a long, so it is not limited to the int range.
            set { exchangeOrderCount = value; NotifyPropertyChanged("ExchangeOrderCount"); }
        }

        /// <summary>
        /// 交易数量
        /// </summary>
        public double ExchangeOrderVolume
        {
            get { return exchangeOrderVolume; }
            // A double volume, set on its own. Nothing here relates it to the order count or the
            // amount.
            set { exchangeOrderVolume = value; NotifyPropertyChanged("ExchangeOrderVolume"); }
        }

        /// <summary>
        /// 交易金额
        /// </summary>
        public double ExchangeOrderPrice
        {
            get { return exchangeOrderPrice; }
            // The amount is a double here, unlike the decimal used for
            // FarmerViewModel.ExchangeOrderPrice, so code moving values between the two needs a
            // conversion.
            set { exchangeOrderPrice = value; NotifyPropertyChanged("ExchangeOrderPrice"); }
        }

        /// <summary>
        /// 最近交易时间
        /// </summary>
        public string ExchangeLastTime
        {
            get { return exchangeLastTime; }
            // Kept as text as assigned. It is neither parsed nor formatted here.
            set { exchangeLastTime = value; NotifyPropertyChanged("ExchangeLastTime"); }
        }

        /// <summary>
        /// 备注
        /// </summary>
        public string Description
        {
            get { return description; }
            set { description = value; NotifyPropertyChanged("Description"); }
        }
    }
}
