/*
 * Pairs an id with a display name as one warehouse option, with each setter storing the value and
 * reporting the change under the property name.
 */
namespace Valnetia.ViewModels.Stock
{
    /// <summary>
    /// 仓库（库存）选项
    /// </summary>
    public class StockViewModel : PropertyChangedBase
    {
        private string id;
        private string name;

        /// <summary>
        /// 编号
        /// </summary>
        public string Id
        {
            get { return id; }
            set { id = value; NotifyPropertyChanged("Id"); }
        }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; NotifyPropertyChanged("Name"); }
        }
    }
}
