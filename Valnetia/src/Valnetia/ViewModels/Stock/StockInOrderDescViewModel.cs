/*
 * One row of the stock-in detail list: order id, stock, customer, time, product, spec, quantity,
 * weight and a status code with a display name derived from it. Most properties are a field with a
 * setter that stores and notifies by name; the Status setter also notifies StatusName, whose text
 * is recomputed from status on each read.
 */
namespace Valnetia.ViewModels.Stock
{
    /// <summary>
    /// 入库明细行
    /// </summary>
    public class StockInOrderDescViewModel : PropertyChangedBase
    {
        private string id;
        private string sn;
        private string stockName;
        private string stockCustomerName;
        /// <summary>
        /// orderTime is a string, so it is shown as supplied and not parsed or formatted here.
        /// </summary>
        private string orderTime;
        private string productName;
        private string productFeatureName;
        /// <summary>
        /// Quantity is a whole number (long) while weight is a double that can hold fractions.
        /// </summary>
        private long amount;
        private double volume;

        /// <summary>
        /// 订单编号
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
        /// 库存
        /// </summary>
        public string StockName
        {
            get { return stockName; }
            set { stockName = value; NotifyPropertyChanged("StockName"); }
        }

        /// <summary>
        /// 客户
        /// </summary>
        public string StockCustomerName
        {
            get { return stockCustomerName; }
            set { stockCustomerName = value; NotifyPropertyChanged("StockCustomerName"); }
        }

        /// <summary>
        /// 时间
        /// </summary>
        public string OrderTime
        {
            get { return orderTime; }
            set { orderTime = value; NotifyPropertyChanged("OrderTime"); }
        }

        /// <summary>
        /// 商品
        /// </summary>
        public string ProductName
        {
            get { return productName; }
            set { productName = value; NotifyPropertyChanged("ProductName"); }
        }

        /// <summary>
        /// 规格
        /// </summary>
        public string ProductFeatureName
        {
            get { return productFeatureName; }
            set { productFeatureName = value; NotifyPropertyChanged("ProductFeatureName"); }
        }

        /// <summary>
        /// 数量
        /// </summary>
        public long Amount
        {
            get { return amount; }
            set { amount = value; NotifyPropertyChanged("Amount"); }
        }

        /// <summary>
        /// 重量
        /// </summary>
        public double Volume
        {
            get { return volume; }
            set { volume = value; NotifyPropertyChanged("Volume"); }
        }

        /// <summary>
        /// status starts at 0 until assigned, which StatusName shows as 已完成, since only 1 and 3
        /// have their own text.
        /// </summary>
        private int status;

        /// <summary>
        /// 状态（1挂单 2已完成 3已撤销）
        /// </summary>
        public int Status
        {
            get { return status; }
            // StatusName has no setter and no field, so this second call is what announces its
            // change; without it nothing would notify that the display name moved.
            set { status = value; NotifyPropertyChanged("Status"); NotifyPropertyChanged("StatusName"); }
        }

        /// <summary>
        /// 状态名称
        /// </summary>
        public string StatusName
        {
            // Only 1 maps to 挂单 and only 3 to 已撤销; every other value, including 2, 0 and any
            // unknown code, falls through to 已完成. Example: status 5 reads 已完成.
            get { return status == 1 ? "挂单" : status == 3 ? "已撤销" : "已完成"; }
        }
    }
}
