/*
 * Holds the single totals row of a stock-in or stock-out detail: total amount, weight and tonnage,
 * each stored and passed to NotifyPropertyChanged by name. Volume and Tonnage are strings, so
 * whoever fills them chooses the formatting. A fresh instance, as both Reset methods add, has all
 * three values null.
 */
namespace Valnetia.ViewModels.Stock
{
    /// <summary>
    /// 出入库单商品合计
    /// </summary>
    public class StockInSummaryProductItemViewModel : PropertyChangedBase
    {
        private long? amount;
        private string volume;
        private string tonnage;

        /// <summary>
        /// 合计数量
        /// </summary>
        public long? Amount
        {
            get { return amount; }
            set { amount = value; NotifyPropertyChanged("Amount"); }
        }

        /// <summary>
        /// 合计重量
        /// </summary>
        public string Volume
        {
            get { return volume; }
            set { volume = value; NotifyPropertyChanged("Volume"); }
        }

        /// <summary>
        /// 合计吨数
        /// </summary>
        public string Tonnage
        {
            get { return tonnage; }
            set { tonnage = value; NotifyPropertyChanged("Tonnage"); }
        }
    }
}
