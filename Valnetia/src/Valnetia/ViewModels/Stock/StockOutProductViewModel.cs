/*
 * Holds the state of a picker for stock-out products: three text filters, a page position and
 * size, and a collection of item rows. The AllChecked setter stores the flag, reports it, then
 * pushes the same value into ItemChecked of every row in StockOutProductItems at that moment.
 * CheckedItemCount is only a stored number that other code must keep in step with the rows.
 */
using System.Collections.ObjectModel;

namespace Valnetia.ViewModels.Stock
{
    /// <summary>
    /// 选择出库商品视图模型
    /// </summary>
    public class StockOutProductViewModel : PropertyChangedBase
    {
        private string searchStockId;
        private string searchCustomerId;
        private string searchKeyword;
        /// <summary>
        /// Paging starts on page 1 with 30 rows per page; the setters accept any value, zero or
        /// negative included.
        /// </summary>
        private int pageIndex = 1;
        private int pageSize = 30;
        private int checkedItemCount;
        /// <summary>
        /// Created empty so the AllChecked loop can run before any rows are loaded; assigning a new
        /// collection does not re-tick its rows to match allChecked.
        /// </summary>
        private ObservableCollection<StockOutProductItemViewModel> stockOutProductItems = new ObservableCollection<StockOutProductItemViewModel>();

        /// <summary>
        /// 库存
        /// </summary>
        public string SearchStockId
        {
            get { return searchStockId; }
            set { searchStockId = value; NotifyPropertyChanged("SearchStockId"); }
        }

        /// <summary>
        /// 客户
        /// </summary>
        public string SearchCustomerId
        {
            get { return searchCustomerId; }
            set { searchCustomerId = value; NotifyPropertyChanged("SearchCustomerId"); }
        }

        /// <summary>
        /// 关键字
        /// </summary>
        public string SearchKeyword
        {
            get { return searchKeyword; }
            set { searchKeyword = value; NotifyPropertyChanged("SearchKeyword"); }
        }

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
        /// 勾选的条数
        /// </summary>
        public int CheckedItemCount
        {
            get { return checkedItemCount; }
            set { checkedItemCount = value; NotifyPropertyChanged("CheckedItemCount"); }
        }

        /// <summary>
        /// 库存商品
        /// </summary>
        public ObservableCollection<StockOutProductItemViewModel> StockOutProductItems
        {
            get { return stockOutProductItems; }
            set { stockOutProductItems = value; NotifyPropertyChanged("StockOutProductItems"); }
        }

        private bool allChecked;

        /// <summary>
        /// 全选
        /// </summary>
        public bool AllChecked
        {
            get { return allChecked; }
            set
            {
                // Rows added after this call keep their own state, and on an empty collection only
                // the flag changes. Setting the same value again still overwrites every row's
                // tick.
                allChecked = value;
                NotifyPropertyChanged("AllChecked");
                foreach (var item in StockOutProductItems)
                {
                    item.ItemChecked = value;
                }
            }
        }
    }
}
