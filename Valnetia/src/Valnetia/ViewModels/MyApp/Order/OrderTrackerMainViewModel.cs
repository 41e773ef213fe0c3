/*
 * Holds the search input of the order tracking page: a keyword and an order type code, both plain
 * notifying properties.
 */
namespace Valnetia.ViewModels.MyApp.Order
{
    /// <summary>
    /// 订单跟踪主页视图模型
    /// </summary>
    public class OrderTrackerMainViewModel : PropertyChangedBase
    {
        private string _keyword;
        /// <summary>订单编号</summary>
        public string Keyword { get { return _keyword; } set { _keyword = value; NotifyPropertyChanged("Keyword"); } }

        /// <summary>
        /// The field starts at 0, which is not one of the listed type codes.
        /// </summary>
        private int _orderType;
        /// <summary>订单类型（1 收购 2 出售 3 入库 4 出库）</summary>
        public int OrderType { get { return _orderType; } set { _orderType = value; NotifyPropertyChanged("OrderType"); } }
    }
}
