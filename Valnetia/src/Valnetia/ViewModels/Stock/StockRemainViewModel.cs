/*
 * Holds one page of stock-remaining rows, together with a summary record and the paging position
 * used to request it. Each setter stores the value and reports the change under the property name;
 * Summary stays null until it is assigned.
 */
using System.Collections.ObjectModel;
using SeldaTro.Model.Entity;
using SeldaTro.Model.Vo;

namespace Valnetia.ViewModels.Stock
{
    /// <summary>
    /// 库存余量视图模型
    /// </summary>
    public class StockRemainViewModel : PropertyChangedBase
    {
        /// <summary>
        /// Starts on page 1 with 30 rows per page; nothing here limits either value.
        /// </summary>
        private int pageIndex = 1;
        private int pageSize = 30;
        private StockProductSummaryVo summary;
        private ObservableCollection<StockProductVo> stockProducts = new ObservableCollection<StockProductVo>();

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
        /// 合计
        /// </summary>
        public StockProductSummaryVo Summary
        {
            get { return summary; }
            set { summary = value; NotifyPropertyChanged("Summary"); }
        }

        /// <summary>
        /// 余量
        /// </summary>
        public ObservableCollection<StockProductVo> StockProducts
        {
            get { return stockProducts; }
            set { stockProducts = value; NotifyPropertyChanged("StockProducts"); }
        }
    }
}
