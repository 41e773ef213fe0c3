/*
 * Holds one administrative region with its id, code, full and short name, and its parent's code,
 * each notifying when set. The parent code links regions into a province, city and county
 * hierarchy.
 */
namespace Valnetia.ViewModels
{
    /// <summary>
    /// 行政区域视图模型
    /// </summary>
    public class RegionViewModel : PropertyChangedBase
    {
        /// <summary>
        /// Id is an int key kept apart from the string Code. Parent links go through Code, not Id.
        /// </summary>
        private int id;
        private string code;
        private string name;
        private string shortName;
        /// <summary>
        /// Holds the Code of the parent region. It is null until set, as there is no default here.
        /// </summary>
        private string superCode;

        /// <summary>
        /// 编号
        /// </summary>
        public int Id
        {
            get { return id; }
            set { id = value; NotifyPropertyChanged("Id"); }
        }

        /// <summary>
        /// 区域代码
        /// </summary>
        public string Code
        {
            get { return code; }
            set { code = value; NotifyPropertyChanged("Code"); }
        }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; NotifyPropertyChanged("Name"); }
        }

        /// <summary>
        /// 简称
        /// </summary>
        public string ShortName
        {
            get { return shortName; }
            set { shortName = value; NotifyPropertyChanged("ShortName"); }
        }

        /// <summary>
        /// 上级区域代码
        /// </summary>
        public string SuperCode
        {
            get { return superCode; }
            set { superCode = value; NotifyPropertyChanged("SuperCode"); }
        }
    }
}
