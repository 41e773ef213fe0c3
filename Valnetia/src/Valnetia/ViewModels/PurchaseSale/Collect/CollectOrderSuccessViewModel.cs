/*
 * Carries what is shown after a purchase order is saved: the order number and a countdown in
 * seconds. Each setter notifies by name, and nothing here decrements the countdown.
 */
namespace Valnetia.ViewModels.PurchaseSale.Collect
{
    /// <summary>
    /// 收购单保存成功提示视图模型
    /// </summary>
    public class CollectOrderSuccessViewModel : PropertyChangedBase
    {
        private string orderId;
        /// <summary>
        /// 订单编号
        /// </summary>
        public string OrderId
        {
            get { return orderId; }
            set { orderId = value; NotifyPropertyChanged("OrderId"); }
        }

        private int exitTime;
        /// <summary>
        /// 自动关闭倒计时（秒）
        /// </summary>
        public int ExitTime
        {
            get { return exitTime; }
            set { exitTime = value; NotifyPropertyChanged("ExitTime"); }
        }
    }
}
