using SeldaTro.Service;
using System.Collections.Generic;
using System.Windows.Media;

namespace Valnetia.ViewModels.MyApp.Remind
{
    /// <summary>
    /// 提醒主信息视图模型
    /// </summary>
    public class RemindInfoViewModel : PropertyChangedBase
    {
        /// <summary>
        /// Gets or sets the remain view model.
        /// </summary>
        /// <value>The remain view model.</value>
        public RemainViewModel RemainViewModel { get; set; }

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
                NotifyPropertyChanged("Id");
            }
        }

        /// <summary>
        /// 时间
        /// </summary>
        /// <value>The reg time.</value>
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
        /// 备忘录内容
        /// </summary>
        /// <value>The remind content.</value>
        public string Content
        {
            get { return content; }
            set
            {
                content = value;
                NotifyPropertyChanged("Content");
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

                // This is the same mapping as RemainViewModel.RemindLevel: 1 to 4 get a name and
                // colour, and anything else is named "未知". Keep both classes in step when a level
                // is added or recoloured.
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
        /// 是否开启复选框
        /// </summary>
        public int RemindOpen
        {
            get { return remindOpen; }
            set
            {
                remindOpen = value;
                NotifyPropertyChanged("RemindOpen");
            }
        }

        /// <summary>
        /// 提示多久
        /// </summary>
        public int RemindMinute
        {
            get { return remindMinute; }
            set
            {
                // The field starts at 5 without passing through this setter, so RemindMinuteName
                // stays null until RemindMinute is assigned.
                remindMinute = value;

                // Looks up the display text by value in RemindPreHintTimeDictionary. The loop
                // never stops early, so with duplicate values the last matching key wins.
                foreach (KeyValuePair<string, int> x in DataConstantService.RemindPreHintTimeDictionary)
                {
                    if (x.Value == value)
                    {
                        // The matched key is shown with "提前" in front of it.
                        RemindMinuteName = "提前" + x.Key;
                    }
                }

                NotifyPropertyChanged("RemindMinute");
            }
        }

        /// <summary>
        /// 提示多久名称
        /// </summary>
        /// <value>The name of the remind minute.</value>
        public string RemindMinuteName
        {
            get { return remindMinuteName; }
            set
            {
                remindMinuteName = value;
                NotifyPropertyChanged("RemindMinuteName");
            }
        }

        /// <summary>
        /// 提示频率
        /// </summary>
        public int RemindFrequency
        {
            get { return remindFrequency; }
            set
            {
                // The field starts at 1 without passing through this setter, so
                // RemindFrequencyName stays null until RemindFrequency is assigned.
                remindFrequency = value;

                // This is the same lookup as RemindMinute, but against RemindFrequencyDictionary
                // and without a prefix. Duplicate values resolve to the last match.
                foreach (KeyValuePair<string, int> x in DataConstantService.RemindFrequencyDictionary)
                {
                    if (x.Value == value)
                    {
                        RemindFrequencyName = x.Key;
                    }
                }

                NotifyPropertyChanged("RemindFrequency");
            }
        }

        /// <summary>
        /// 提示频率名称
        /// </summary>
        /// <value>The name of the remind frequency.</value>
        public string RemindFrequencyName
        {
            get { return remindFrequencyName; }
            set
            {
                remindFrequencyName = value;
                NotifyPropertyChanged("RemindFrequencyName");
            }
        }

        /// <summary>
        /// 所属于的人
        /// </summary>
        public string UserName
        {
            get { return userName; }
            set
            {
                userName = value;
                NotifyPropertyChanged("UserName");
            }
        }

        /// <summary>
        /// 添加时间
        /// </summary>
        /// <value>The add time.</value>
        public string AddTime
        {
            get { return addTime; }
            set
            {
                addTime = value;
                NotifyPropertyChanged("AddTime");
            }
        }

        /// <summary>
        /// The id
        /// </summary>
        private string id;

        /// <summary>
        /// The reg time
        /// </summary>
        private string regTime;

        /// <summary>
        /// The content
        /// </summary>
        private string content;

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
        /// The remind open
        /// </summary>
        private int remindOpen;

        /// <summary>
        /// The remind minute name
        /// </summary>
        private string remindMinuteName;

        /// <summary>
        /// The remind frequency name
        /// </summary>
        private string remindFrequencyName;

        /// <summary>
        /// The user name
        /// </summary>
        private string userName;

        /// <summary>
        /// The add time
        /// </summary>
        private string addTime;

        /// <summary>
        /// 提示多久
        /// </summary>
        /// <value>The remind minute.</value>
        private int remindMinute = 5;

        /// <summary>
        /// 频率
        /// </summary>
        /// <value>The remind frequency.</value>
        private int remindFrequency = 1;

        /// <summary>
        /// Resets this instance.
        /// </summary>
        public void Reset()
        {
            // Reset clears Id and Content and sets RemindLevel to 1, which also restores the level
            // name and colour through its setter. RegTime, RemindMinute, RemindFrequency, UserName
            // and AddTime keep their current values.
            Id = null;
            Content = null;
            RemindOpen = 0;
            RemindLevel = 1;
        }
    }
}
