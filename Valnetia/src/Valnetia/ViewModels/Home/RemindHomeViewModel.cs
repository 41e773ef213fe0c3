/*
 * Represents one reminder entry on the home page as three notifying string properties; each setter
 * stores the value and then calls NotifyPropertyChanged with the property's name as a literal
 * string.
 */
namespace Valnetia.ViewModels.Home
{
    /// <summary>
    /// 首页提醒项视图模型
    /// </summary>
    public class RemindHomeViewModel : PropertyChangedBase
    {
        private string _id;
        /// <summary>
        /// ID
        /// </summary>
        public string Id
        {
            get { return _id; }
            set { _id = value; this.NotifyPropertyChanged("Id"); }
        }

        private string _title;
        /// <summary>
        /// 标题
        /// </summary>
        public string Title
        {
            get { return _title; }
            set { _title = value; this.NotifyPropertyChanged("Title"); }
        }

        /// <summary>
        /// The reminder time is kept as text, so no date parsing or formatting happens here.
        /// </summary>
        private string _regTime;
        /// <summary>
        /// 提醒时间
        /// </summary>
        public string RegTime
        {
            get { return _regTime; }
            set { _regTime = value; this.NotifyPropertyChanged("RegTime"); }
        }
    }
}
