/*
 * Represents one document kind that a company card can be printed on, with its key, its display
 * name and a check flag the user toggles.
 */
namespace Valnetia.ViewModels.MyApp.Card
{
    /// <summary>
    /// 名片打印的单据
    /// </summary>
    public class PurchaserSaleTargetViewModel : PropertyChangedBase
    {
        private string _identity;
        /// <summary>
        /// 单据标识
        /// </summary>
        public string Identity
        {
            get { return _identity; }
            set { _identity = value; this.NotifyPropertyChanged("Identity"); }
        }

        private string _name;
        /// <summary>
        /// 单据名称
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; this.NotifyPropertyChanged("Name"); }
        }

        /// <summary>
        /// Starts false, so a new entry is unchecked until set; each set notifies even if the value
        /// did not change.
        /// </summary>
        private bool _isChecked;
        /// <summary>
        /// 是否打印名片
        /// </summary>
        public bool IsChecked
        {
            get { return _isChecked; }
            set { _isChecked = value; this.NotifyPropertyChanged("IsChecked"); }
        }
    }
}
