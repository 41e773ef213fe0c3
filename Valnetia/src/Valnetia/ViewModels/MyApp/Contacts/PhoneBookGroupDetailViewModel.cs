/*
 * Backs a form for adding or editing a contact group, holding its ID, name and sort order, with
 * Reset to reuse the instance.
 */
namespace Valnetia.ViewModels.MyApp.Contacts
{
    /// <summary>
    /// 通讯录分组新增、编辑视图模型
    /// </summary>
    public class PhoneBookGroupDetailViewModel : PropertyChangedBase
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

        /// <summary>
        /// An int starting at 0; no ordering rule is applied here.
        /// </summary>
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
        /// 重置
        /// </summary>
        public void Reset()
        {
            // Sets Id and Sequence to 0 and Name to null, the same values a new instance starts
            // with, each through its notifying setter.
            Id = 0;
            Name = null;
            Sequence = 0;
        }
    }
}
