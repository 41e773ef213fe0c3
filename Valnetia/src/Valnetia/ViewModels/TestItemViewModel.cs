/*
 * Holds one test grid row, an id and a name, with each setter storing the value and reporting the
 * change under the property name.
 */
namespace Valnetia.ViewModels
{
    /// <summary>
    /// 测试窗体表格的一行
    /// </summary>
    public class TestItemViewModel : PropertyChangedBase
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
