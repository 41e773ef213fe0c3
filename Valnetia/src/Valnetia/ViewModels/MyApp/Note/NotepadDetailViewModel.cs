/*
 * Backs the form for adding or editing one notebook entry, with Top and Myself held as 1 or 0
 * integers rather than booleans. Each setter stores its value and calls NotifyPropertyChanged with
 * the property name. Reset returns every field to its blank state, so one instance can be reused
 * for the next entry.
 */
namespace Valnetia.ViewModels.MyApp.Note
{
    /// <summary>
    /// 记事本新增、编辑视图模型
    /// </summary>
    public class NotepadDetailViewModel : PropertyChangedBase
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

        /// <summary>
        /// The setter accepts any integer; nothing here limits Top or Myself to 1 and 0.
        /// </summary>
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
        /// 重置
        /// </summary>
        public void Reset()
        {
            // Reset sets both flags to 0, so a new entry starts unpinned and not limited to its
            // author, and it clears AddTime to null.
            Id = null;
            Title = null;
            Content = null;
            Top = 0;
            Myself = 0;
            AddTime = null;
        }
    }
}
