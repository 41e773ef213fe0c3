/*
 * Extends the shared stock view model with the columns of the management list: customer count,
 * stock volume, remarks, enabled status and add time. Every setter stores the value and then calls
 * NotifyPropertyChanged with a name literal. There is no equality check, so assigning the same
 * value again still notifies.
 */
namespace Valnetia.ViewModels.Manage.Stock
{
    /// <summary>
    /// 仓库视图模型
    /// </summary>
    public class StockViewModel : Valnetia.ViewModels.Stock.StockViewModel
    {
        private int _customerCount;
        /// <summary>
        /// 客户数
        /// </summary>
        public int CustomerCount
        {
            get { return _customerCount; }
            set { _customerCount = value; NotifyPropertyChanged("CustomerCount"); }
        }

        private decimal _volume;
        /// <summary>
        /// 库存数量
        /// </summary>
        public decimal Volume
        {
            get { return _volume; }
            set { _volume = value; NotifyPropertyChanged("Volume"); }
        }

        private string _description;
        /// <summary>
        /// 备注
        /// </summary>
        public string Description
        {
            get { return _description; }
            set { _description = value; NotifyPropertyChanged("Description"); }
        }

        /// <summary>
        /// Status is kept as text rather than a number, so it holds whatever string is assigned;
        /// the setter does not check it against the documented codes.
        /// </summary>
        private string _status;
        /// <summary>
        /// 启用状态（0停用 1启用）
        /// </summary>
        public string Status
        {
            get { return _status; }
            set { _status = value; NotifyPropertyChanged("Status"); }
        }

        private string _addTime;
        /// <summary>
        /// 添加时间
        /// </summary>
        public string AddTime
        {
            get { return _addTime; }
            set { _addTime = value; NotifyPropertyChanged("AddTime"); }
        }
    }
}
