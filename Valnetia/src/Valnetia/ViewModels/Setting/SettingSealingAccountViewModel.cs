/*
 * Paging state and the loaded rows for the list of seal records, each a field whose setter stores
 * the value and then notifies under the property's name.
 */
using System.Collections.ObjectModel;

namespace Valnetia.ViewModels.Setting
{
    /// <summary>
    /// 封账设置视图模型
    /// </summary>
    public class SettingSealingAccountViewModel : PropertyChangedBase
    {
        /// <summary>
        /// A new instance starts on page 1 with 30 rows per page; the setters take any integer,
        /// including 0 or negative.
        /// </summary>
        private int pageIndex = 1;
        private int pageSize = 30;
        /// <summary>
        /// Starts as an empty collection, so reading SealingAccounts before any load gives no rows
        /// rather than null.
        /// </summary>
        private ObservableCollection<SealingAccountViewModel> sealingAccounts = new ObservableCollection<SealingAccountViewModel>();

        /// <summary>
        /// 页码
        /// </summary>
        public int PageIndex
        {
            get { return pageIndex; }
            set { pageIndex = value; NotifyPropertyChanged("PageIndex"); }
        }

        /// <summary>
        /// 每页条数
        /// </summary>
        public int PageSize
        {
            get { return pageSize; }
            set { pageSize = value; NotifyPropertyChanged("PageSize"); }
        }

        /// <summary>
        /// 封账记录
        /// </summary>
        public ObservableCollection<SealingAccountViewModel> SealingAccounts
        {
            get { return sealingAccounts; }
            set { sealingAccounts = value; NotifyPropertyChanged("SealingAccounts"); }
        }
    }
}
