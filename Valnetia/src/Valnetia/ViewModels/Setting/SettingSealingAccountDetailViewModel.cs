/*
 * Form state for adding an account seal: an optional cut-off date, a description, and the
 * operator's id and name, each a field whose setter stores and then notifies under its name.
 */
using System;

namespace Valnetia.ViewModels.Setting
{
    /// <summary>
    /// 新增封账视图模型
    /// </summary>
    public class SettingSealingAccountDetailViewModel : PropertyChangedBase
    {
        /// <summary>
        /// Nullable, so the form can hold no date until one is picked; any code that reads
        /// SealingTime must handle null before using the value.
        /// </summary>
        private DateTime? sealingTime;
        private string description;
        /// <summary>
        /// WorkerId and WorkerName are set one at a time and not kept in step; changing the id does
        /// not look up or change the name.
        /// </summary>
        private string workerId;
        private string workerName;

        /// <summary>
        /// 封账截止日期
        /// </summary>
        public DateTime? SealingTime
        {
            get { return sealingTime; }
            set { sealingTime = value; NotifyPropertyChanged("SealingTime"); }
        }

        /// <summary>
        /// 描述
        /// </summary>
        public string Description
        {
            get { return description; }
            set { description = value; NotifyPropertyChanged("Description"); }
        }

        /// <summary>
        /// 操作员编号
        /// </summary>
        public string WorkerId
        {
            get { return workerId; }
            set { workerId = value; NotifyPropertyChanged("WorkerId"); }
        }

        /// <summary>
        /// 操作员
        /// </summary>
        public string WorkerName
        {
            get { return workerName; }
            set { workerName = value; NotifyPropertyChanged("WorkerName"); }
        }
    }
}
