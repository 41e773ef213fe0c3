/*
 * A name and value pair for drop-down items: DataName is shown and DataValue is the value behind
 * it. Either constructor can be used, and the setters notify bindings of later changes.
 */
namespace Valnetia.ViewModels
{
    /// <summary>
    /// 名称与值（下拉选项）视图模型
    /// </summary>
    public class DataValueViewModel : PropertyChangedBase
    {
        private string dataName;
        private string dataValue;

        public DataValueViewModel()
        {
        }

        public DataValueViewModel(string dataName, string dataValue)
        {
            // The constructor writes the fields directly, so no change notification is raised
            // while the object is created.
            this.dataName = dataName;
            this.dataValue = dataValue;
        }

        /// <summary>
        /// 显示的名称
        /// </summary>
        public string DataName
        {
            get { return dataName; }
            set { dataName = value; NotifyPropertyChanged("DataName"); }
        }

        /// <summary>
        /// 值
        /// </summary>
        public string DataValue
        {
            get { return dataValue; }
            set { dataValue = value; NotifyPropertyChanged("DataValue"); }
        }
    }
}
