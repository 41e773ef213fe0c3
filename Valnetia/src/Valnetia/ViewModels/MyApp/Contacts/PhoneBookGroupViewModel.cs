/*
 * Describes one contact group, with its ID, name, sort position, the time it was added and an edit
 * flag. The same type fills the group pickers of the contact detail and move views and the main
 * page's group list.
 */
namespace Valnetia.ViewModels.MyApp.Contacts
{
    /// <summary>
    /// 通讯录分组视图模型
    /// </summary>
    public class PhoneBookGroupViewModel : PropertyChangedBase
    {
        private long _id;
        /// <summary>
        /// 分组ID
        /// </summary>
        public long Id
        {
            get { return _id; }
            set { _id = value; this.NotifyPropertyChanged("Id"); }
        }

        private string _name;
        /// <summary>
        /// 分组名称
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; this.NotifyPropertyChanged("Name"); }
        }

        private int _sequence;
        /// <summary>
        /// 排序
        /// </summary>
        public int Sequence
        {
            get { return _sequence; }
            set { _sequence = value; this.NotifyPropertyChanged("Sequence"); }
        }

        /// <summary>
        /// Kept as text, so any date formatting is done by whoever fills it.
        /// </summary>
        private string _addTime;
        /// <summary>
        /// 添加时间
        /// </summary>
        public string AddTime
        {
            get { return _addTime; }
            set { _addTime = value; this.NotifyPropertyChanged("AddTime"); }
        }

        /// <summary>
        /// Starts false until assigned.
        /// </summary>
        private bool _enabled;
        /// <summary>
        /// 能否编辑
        /// </summary>
        public bool Enabled
        {
            get { return _enabled; }
            set { _enabled = value; this.NotifyPropertyChanged("Enabled"); }
        }
    }
}
