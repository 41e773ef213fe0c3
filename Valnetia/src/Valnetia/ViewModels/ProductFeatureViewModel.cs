/*
 * Holds one product feature's identity, display text, order, optional prices and read-only flag as
 * bindable state. Every setter stores the value before calling the inherited
 * NotifyPropertyChanged, so a handler that reads the property sees the new value. No setter
 * compares the old and new values, so assigning the same value still notifies.
 */
namespace Valnetia.ViewModels
{
    /// <summary>
    /// 货品规格视图模型
    /// </summary>
    public class ProductFeatureViewModel : PropertyChangedBase
    {
        private string featureId;
        private string featureName;
        private string displayName;
        /// <summary>
        /// Starts at 0 until assigned; nothing here reorders a collection when it changes.
        /// </summary>
        private int sequence;
        /// <summary>
        /// Nullable, so a feature with no fixed price holds null rather than 0; the same holds for
        /// the other decimal? and double? fields below.
        /// </summary>
        private decimal? fixSinglePrice;
        private decimal? rankDifferPrice;
        /// <summary>
        /// Held as double, unlike the decimal prices, so arithmetic that mixes this quantity with a
        /// price needs an explicit conversion.
        /// </summary>
        private double? prepareSingleVolume;
        private decimal? lastCollectUnitPrice;
        private decimal? lastSaleUnitPrice;
        /// <summary>
        /// Starts false on a new instance.
        /// </summary>
        private bool isReadOnly;

        /// <summary>
        /// 规格编号
        /// </summary>
        public string FeatureId
        {
            get { return featureId; }
            // The literal passed must match the property name exactly, because the notification is
            // keyed on that string; renaming a property without changing its literal would leave
            // listeners of the new name unaware of changes.
            set { featureId = value; NotifyPropertyChanged("FeatureId"); }
        }

        /// <summary>
        /// 规格名称
        /// </summary>
        public string FeatureName
        {
            get { return featureName; }
            set { featureName = value; NotifyPropertyChanged("FeatureName"); }
        }

        /// <summary>
        /// 显示名称（规格(货品)）
        /// </summary>
        public string DisplayName
        {
            get { return displayName; }
            set { displayName = value; NotifyPropertyChanged("DisplayName"); }
        }

        /// <summary>
        /// 排序
        /// </summary>
        public int Sequence
        {
            get { return sequence; }
            set { sequence = value; NotifyPropertyChanged("Sequence"); }
        }

        /// <summary>
        /// 固定单价
        /// </summary>
        public decimal? FixSinglePrice
        {
            get { return fixSinglePrice; }
            set { fixSinglePrice = value; NotifyPropertyChanged("FixSinglePrice"); }
        }

        /// <summary>
        /// 等级差价
        /// </summary>
        public decimal? RankDifferPrice
        {
            get { return rankDifferPrice; }
            set { rankDifferPrice = value; NotifyPropertyChanged("RankDifferPrice"); }
        }

        /// <summary>
        /// 预设单件数量
        /// </summary>
        public double? PrepareSingleVolume
        {
            get { return prepareSingleVolume; }
            set { prepareSingleVolume = value; NotifyPropertyChanged("PrepareSingleVolume"); }
        }

        /// <summary>
        /// 上次收购单价
        /// </summary>
        public decimal? LastCollectUnitPrice
        {
            get { return lastCollectUnitPrice; }
            set { lastCollectUnitPrice = value; NotifyPropertyChanged("LastCollectUnitPrice"); }
        }

        /// <summary>
        /// 上次销售单价
        /// </summary>
        public decimal? LastSaleUnitPrice
        {
            get { return lastSaleUnitPrice; }
            set { lastSaleUnitPrice = value; NotifyPropertyChanged("LastSaleUnitPrice"); }
        }

        /// <summary>
        /// 是否只读
        /// </summary>
        public bool IsReadOnly
        {
            get { return isReadOnly; }
            set { isReadOnly = value; NotifyPropertyChanged("IsReadOnly"); }
        }
    }
}
