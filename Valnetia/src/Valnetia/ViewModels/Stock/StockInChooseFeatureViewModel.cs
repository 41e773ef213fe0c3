/*
 * One spec row in the stock-in product picker: spec id and name, the quantity still in stock and
 * the quantity to add, each with a setter that stores it and notifies by name.
 */
namespace Valnetia.ViewModels.Stock
{
    /// <summary>
    /// 入库选择规格行
    /// </summary>
    public class StockInChooseFeatureViewModel : PropertyChangedBase
    {
        private string featureId;
        private string featureName;
        /// <summary>
        /// RemainAmount is a long but Amount is a string: the entered quantity is kept as typed and
        /// is not parsed or compared with the remaining stock in this class.
        /// </summary>
        private long remainAmount;
        private string amount;

        /// <summary>
        /// 规格编号
        /// </summary>
        public string FeatureId
        {
            get { return featureId; }
            set { featureId = value; NotifyPropertyChanged("FeatureId"); }
        }

        /// <summary>
        /// 规格
        /// </summary>
        public string FeatureName
        {
            get { return featureName; }
            set { featureName = value; NotifyPropertyChanged("FeatureName"); }
        }

        /// <summary>
        /// 库存余量
        /// </summary>
        public long RemainAmount
        {
            get { return remainAmount; }
            set { remainAmount = value; NotifyPropertyChanged("RemainAmount"); }
        }

        /// <summary>
        /// 入库数量
        /// </summary>
        public string Amount
        {
            get { return amount; }
            set { amount = value; NotifyPropertyChanged("Amount"); }
        }
    }
}
