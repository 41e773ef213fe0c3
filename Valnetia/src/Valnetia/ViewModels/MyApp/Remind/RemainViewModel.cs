/*
 * Holds one memo entry for display and raises a change notification for every property it sets.
 * Three setters also fill in derived display values: Title sets ThumbnailTitle, RemindLevel sets
 * RemindLevelName and RemindLevelColor, and Status sets StatusName and StatusBoolean. The derived
 * properties are assigned before the source property's own notification, so a listener reacting to
 * Title, RemindLevel or Status already sees the matching derived values. Writing a derived
 * property directly is not undone until its source property is set again.
 */
using System.Windows.Media;

namespace Valnetia.ViewModels.MyApp.Remind
{
    /// <summary>
    /// 备忘录的类
    /// </summary>
    public class RemainViewModel : PropertyChangedBase
    {
        /// <summary>
        /// ID
        /// </summary>
        /// <value>The identifier.</value>
        public string Id
        {
            get { return id; }
            set
            {
                id = value;
                // The property name is passed as a literal string here and in every other setter,
                // so renaming a property means editing this string too, or bindings to it stop
                // updating.
                NotifyPropertyChanged("Id");
            }
        }

        /// <summary>
        /// 序号
        /// </summary>
        /// <value>The serial.</value>
        public int Serial
        {
            get { return serial; }
            set
            {
                serial = value;
                NotifyPropertyChanged("Serial");
            }
        }

        /// <summary>
        /// 备忘录内容
        /// </summary>
        /// <value>The remind content.</value>
        public string Title
        {
            get { return title; }
            set
            {
                title = value;

                // Null, empty or whitespace-only titles are copied to ThumbnailTitle as they are,
                // so a null title gives a null thumbnail and Substring is never reached with null.
                if (!string.IsNullOrWhiteSpace(title))
                {
                    // Titles shorter than seven characters are shown in full. From seven
                    // characters on, the first seven plus "..." are used, so "abcdefg" becomes
                    // "abcdefg..." and "ab" stays "ab". Lengths count UTF-16 code units, not
                    // visible characters.
                    if (title.Length < 7)
                    {
                        ThumbnailTitle = title;
                    }
                    else
                    {
                        ThumbnailTitle = title.Substring(0, 7) + "...";
                    }
                }
                else
                {
                    ThumbnailTitle = title;
                }

                NotifyPropertyChanged("Title");
            }
        }

        /// <summary>
        /// 缩略主题
        /// </summary>
        public string ThumbnailTitle
        {
            get { return thumbnailTitle; }
            set
            {
                thumbnailTitle = value;
                NotifyPropertyChanged("ThumbnailTitle");
            }
        }

        /// <summary>
        /// 通知级别
        /// </summary>
        /// <value>The remind level.</value>
        public int RemindLevel
        {
            get { return remindLevel; }
            set
            {
                remindLevel = value;

                // Levels 1 to 4 each map to a fixed name and colour. ColorConverter parses the hex
                // text into a Color, and a new SolidColorBrush is created every time the level is
                // set.
                if (value == 1)
                {
                    RemindLevelName = "普通";
                    RemindLevelColor = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#2C5BF5"));
                }
                else if (value == 2)
                {
                    RemindLevelName = "一般";
                    RemindLevelColor = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#3DBF1D"));
                }
                else if (value == 3)
                {
                    RemindLevelName = "重要";
                    RemindLevelColor = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFBE29"));
                }
                else if (value == 4)
                {
                    RemindLevelName = "特别关注";
                    RemindLevelColor = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#F04776"));
                }
                else
                {
                    // Any other level, such as 0 or 5, changes only the name. RemindLevelColor
                    // keeps whatever brush it held before, which is null if no level from 1 to 4
                    // was ever set.
                    RemindLevelName = "未知";
                }

                NotifyPropertyChanged("RemindLevel");
            }
        }

        /// <summary>
        /// 通知级别名称
        /// </summary>
        public string RemindLevelName
        {
            get { return this.remindLevelName; }
            set
            {
                this.remindLevelName = value;
                NotifyPropertyChanged("RemindLevelName");
            }
        }

        /// <summary>
        /// 通知级别颜色
        /// </summary>
        public Brush RemindLevelColor
        {
            get { return this.remindLevelColor; }
            set
            {
                this.remindLevelColor = value;
                NotifyPropertyChanged("RemindLevelColor");
            }
        }

        /// <summary>
        /// 状态布尔
        /// </summary>
        public bool StatusBoolean
        {
            get { return statusBoolean; }
            set
            {
                statusBoolean = value;
                NotifyPropertyChanged("StatusBoolean");
            }
        }

        /// <summary>
        /// 是否完成
        /// </summary>
        public int Status
        {
            get { return status; }
            set
            {
                status = value;

                // Only a status of exactly 1 counts as handled. A status of 0, 2 or any other
                // value gives the unhandled name and sets StatusBoolean to false.
                if (value == 1)
                {
                    StatusName = "已处理";
                    // StatusBoolean mirrors Status for bindings that need a bool. Setting
                    // StatusBoolean directly changes neither Status nor StatusName.
                    StatusBoolean = true;
                }
                else
                {
                    StatusName = "未处理";
                    StatusBoolean = false;
                }

                NotifyPropertyChanged("Status");
            }
        }

        /// <summary>
        /// 状态名称
        /// </summary>
        public string StatusName
        {
            get { return statusName; }
            set
            {
                statusName = value;
                NotifyPropertyChanged("StatusName");
            }
        }

        /// <summary>
        /// 备忘录时间
        /// </summary>
        public string RegTime
        {
            get { return regTime; }
            set
            {
                regTime = value;
                NotifyPropertyChanged("RegTime");
            }
        }

        /// <summary>
        /// The id
        /// </summary>
        private string id;

        /// <summary>
        /// The serial
        /// </summary>
        private int serial;

        /// <summary>
        /// The title
        /// </summary>
        private string title;

        /// <summary>
        /// The thumbnail title
        /// </summary>
        public string thumbnailTitle;

        /// <summary>
        /// The remind level
        /// </summary>
        private int remindLevel;

        /// <summary>
        /// The remind level name
        /// </summary>
        private string remindLevelName;

        /// <summary>
        /// The remind level color
        /// </summary>
        private Brush remindLevelColor;

        /// <summary>
        /// The status boolean
        /// </summary>
        private bool statusBoolean;

        /// <summary>
        /// The status
        /// </summary>
        private int status;

        /// <summary>
        /// The status name
        /// </summary>
        private string statusName;

        /// <summary>
        /// The reg time
        /// </summary>
        private string regTime;
    }
}
