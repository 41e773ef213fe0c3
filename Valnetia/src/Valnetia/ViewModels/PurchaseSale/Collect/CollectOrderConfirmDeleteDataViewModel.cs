/*
 * Holds the order identifier and an optional order item identifier, used to choose between
 * deleting a whole collect order or one specification line of it. Both setters store the value and
 * raise PropertyChanged, and nothing here checks either identifier.
 */
namespace Valnetia.ViewModels.PurchaseSale.Collect
{
    /// <summary>
    /// 收购单删除方式（整单或该规格）选择视图模型
    /// </summary>
    public class CollectOrderConfirmDeleteDataViewModel : PropertyChangedBase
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

        private string orderItemId;
        /// <summary>
        /// 订单明细编号（为空时删除整单）
        /// </summary>
        public string OrderItemId
        {
            get { return orderItemId; }
            set { orderItemId = value; NotifyPropertyChanged("OrderItemId"); }
        }
    }
}
