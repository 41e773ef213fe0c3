/*
 * Represents one notebook entry in a list: its id, title and body, the two 1 or 0 flags for
 * pinning and self-only visibility, the author's id and name, and the time added as text.
 * NotepadInfoViewModel derives from it, so every property here is also on the detail view of an
 * entry. Each setter stores the value and calls NotifyPropertyChanged with the property name,
 * without comparing it against the old value.
 */
namespace Valnetia.ViewModels.MyApp.Note
{
    /// <summary>
    /// 记事本列表项视图模型
    /// </summary>
    public class NotepadViewModel : PropertyChangedBase
    {
        private string _id;
        /// <summary>
        /// 记事本ID
        /// </summary>
        public string Id
        {
            get { return _id; }
            set { _id = value; this.NotifyPropertyChanged("Id"); }
        }

        private string _title;
        /// <summary>
        /// 主题
        /// </summary>
        public string Title
        {
            get { return _title; }
            set { _title = value; this.NotifyPropertyChanged("Title"); }
        }

        private string _content;
        /// <summary>
        /// 正文
        /// </summary>
        public string Content
        {
            get { return _content; }
            set { _content = value; this.NotifyPropertyChanged("Content"); }
        }

        private int _top;
        /// <summary>
        /// 置顶（1是 0否）
        /// </summary>
        public int Top
        {
            get { return _top; }
            set { _top = value; this.NotifyPropertyChanged("Top"); }
        }

        private int _myself;
        /// <summary>
        /// 仅自己可见（1是 0否）
        /// </summary>
        public int Myself
        {
            get { return _myself; }
            set { _myself = value; this.NotifyPropertyChanged("Myself"); }
        }

        /// <summary>
        /// UserId and UserName are independent fields; setting one does not change the other.
        /// </summary>
        private string _userId;
        /// <summary>
        /// 作者ID
        /// </summary>
        public string UserId
        {
            get { return _userId; }
            set { _userId = value; this.NotifyPropertyChanged("UserId"); }
        }

        private string _userName;
        /// <summary>
        /// 作者
        /// </summary>
        public string UserName
        {
            get { return _userName; }
            set { _userName = value; this.NotifyPropertyChanged("UserName"); }
        }

        /// <summary>
        /// AddTime is a string, so its format is whatever the code that sets it supplies.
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
    }
}
