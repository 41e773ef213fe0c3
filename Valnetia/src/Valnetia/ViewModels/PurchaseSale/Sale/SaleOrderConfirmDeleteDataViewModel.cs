
/*
 * Holds the order id, order item id and order item count as bindable values. Each setter stores
 * the value and then calls NotifyPropertyChanged with the property's name. It does this even when
 * the new value equals the old one.
 */
namespace Valnetia.ViewModels.PurchaseSale.Sale {
    public class SaleOrderConfirmDeleteDataViewModel : PropertyChangedBase {
        private string orderId;
        public string OrderId {
            get { return this.orderId; }
            set {
                this.orderId = value;
                this.NotifyPropertyChanged("OrderId");
            }
        }

        private string orderItemId;
        public string OrderItemId {
            get { return this.orderItemId; }
            set {
                this.orderItemId = value;
                this.NotifyPropertyChanged("OrderItemId");
            }
        }

        /// <summary>
        /// Plain int, so it reads 0 until assigned.
        /// </summary>
        private int orderItemCount;
        public int OrderItemCount {
            get { return this.orderItemCount; }
            set {
                this.orderItemCount = value;
                this.NotifyPropertyChanged("OrderItemCount");
            }
        }




    }
}
