/*
 * Holds one system message row for binding: an identifier, a numeric message type, the text, and
 * the add time kept as a string. Each setter stores the new value and then raises PropertyChanged
 * through the base class, so a bound view reads the value only after the field already holds it.
 */
namespace Valnetia.ViewModels.Profile
{
    /// <summary>
    /// 系统消息行
    /// </summary>
    public class SysInfoViewModel : PropertyChangedBase
    {
        private string id;
        private int infoType;
        private string content;
        private string addTime;

        /// <summary>
        /// 编号
        /// </summary>
        public string Id
        {
            get { return id; }
            set { id = value; NotifyPropertyChanged("Id"); }
        }

        /// <summary>
        /// 消息类型（1系统 2公告 3通知）
        /// </summary>
        public int InfoType
        {
            get { return infoType; }
            set { infoType = value; NotifyPropertyChanged("InfoType"); }
        }

        /// <summary>
        /// 内容
        /// </summary>
        public string Content
        {
            get { return content; }
            set { content = value; NotifyPropertyChanged("Content"); }
        }

        /// <summary>
        /// 时间
        /// </summary>
        public string AddTime
        {
            get { return addTime; }
            set { addTime = value; NotifyPropertyChanged("AddTime"); }
        }
    }
}
