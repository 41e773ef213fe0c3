/*
 * Holds a printer's Id and Name for binding; each setter stores the value and then calls the
 * inherited NotifyPropertyChanged with the property's own name as a literal string.
 */
namespace Valnetia.ViewModels
{
    /// <summary>
    /// 打印机视图模型
    /// </summary>
    public class PrinterViewModel : PropertyChangedBase
    {
        private string id;
        private string name;

        /// <summary>
        /// 编号（打印机名称）
        /// </summary>
        public string Id
        {
            get { return id; }
            set { id = value; NotifyPropertyChanged("Id"); }
        }

        /// <summary>
        /// 打印机名称
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; NotifyPropertyChanged("Name"); }
        }
    }
}
