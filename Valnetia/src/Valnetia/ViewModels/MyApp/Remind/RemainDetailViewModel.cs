/*
 * Holds the form for adding or editing a to-do item: an id, a date with separate hour and minute
 * fields, and reminder settings. The field initializers give a new instance its defaults, and
 * Reset restores those same values. Keep the two in step when a default changes.
 */
using System;

namespace Valnetia.ViewModels.MyApp.Remind
{
    /// <summary>
    /// 待办事项新增、编辑视图模型
    /// </summary>
    public class RemainDetailViewModel : PropertyChangedBase
    {
        /// <summary>
        /// Reset sets this to null, so a fresh or reset form carries no id.
        /// </summary>
        private string _id;
        /// <summary>
        /// 待办事项ID
        /// </summary>
        public string Id
        {
            get { return _id; }
            set { _id = value; this.NotifyPropertyChanged("Id"); }
        }

        /// <summary>
        /// DateTime.Today is read when the instance is created, so the default is midnight of that
        /// day in local time. A long-lived instance keeps that date until Reset reads it again.
        /// </summary>
        private DateTime _regDate = DateTime.Today;
        /// <summary>
        /// 日期
        /// </summary>
        public DateTime RegDate
        {
            get { return _regDate; }
            set { _regDate = value; this.NotifyPropertyChanged("RegDate"); }
        }

        /// <summary>
        /// Hour and minute are held apart from RegDate as plain ints with no range check, so they
        /// must be combined with the date wherever a full time is needed.
        /// </summary>
        private int _regHour;
        /// <summary>
        /// 时
        /// </summary>
        public int RegHour
        {
            get { return _regHour; }
            set { _regHour = value; this.NotifyPropertyChanged("RegHour"); }
        }

        private int _regMinute;
        /// <summary>
        /// 分
        /// </summary>
        public int RegMinute
        {
            get { return _regMinute; }
            set { _regMinute = value; this.NotifyPropertyChanged("RegMinute"); }
        }

        /// <summary>
        /// The default level is 1.
        /// </summary>
        private int _remindLevel = 1;
        /// <summary>
        /// 重要程度
        /// </summary>
        public int RemindLevel
        {
            get { return _remindLevel; }
            set { _remindLevel = value; this.NotifyPropertyChanged("RemindLevel"); }
        }

        /// <summary>
        /// The default is 0, so reminders start switched off.
        /// </summary>
        private int _remindOpen;
        /// <summary>
        /// 是否开启提醒（1是 0否）
        /// </summary>
        public int RemindOpen
        {
            get { return _remindOpen; }
            set { _remindOpen = value; this.NotifyPropertyChanged("RemindOpen"); }
        }

        /// <summary>
        /// A new item is reminded 5 minutes ahead by default.
        /// </summary>
        private int _remindMinute = 5;
        /// <summary>
        /// 提前提醒的分钟数
        /// </summary>
        public int RemindMinute
        {
            get { return _remindMinute; }
            set { _remindMinute = value; this.NotifyPropertyChanged("RemindMinute"); }
        }

        /// <summary>
        /// The frequency defaults to 1.
        /// </summary>
        private int _remindFrequency = 1;
        /// <summary>
        /// 提醒频率
        /// </summary>
        public int RemindFrequency
        {
            get { return _remindFrequency; }
            set { _remindFrequency = value; this.NotifyPropertyChanged("RemindFrequency"); }
        }

        /// <summary>
        /// 重置
        /// </summary>
        public void Reset()
        {
            // Each assignment goes through its property setter, so bound views are notified of
            // every reset field.
            Id = null;
            // Today is read again here, so resetting the form the next day moves the date forward.
            RegDate = DateTime.Today;
            RegHour = 0;
            RegMinute = 0;
            RemindLevel = 1;
            RemindOpen = 0;
            RemindMinute = 5;
            RemindFrequency = 1;
        }
    }
}
