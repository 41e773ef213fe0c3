/*
 * Holds one row of the account-sealing record list: id, sealing cut-off, description, creation
 * time, and the operator's id and name, each notifying when set.
 */
namespace Valnetia.ViewModels
{
    /// <summary>
    /// 封账记录行
    /// </summary>
    public class SealingAccountViewModel : PropertyChangedBase
    {
        private string id;
        /// <summary>
        /// Both times are strings, so they show exactly as they were formatted when loaded.
        /// Comparing or sorting them by date needs parsing to DateTime first.
        /// </summary>
        private string sealingTime;
        private string description;
        private string addTime;
        /// <summary>
        /// Operator id and name are stored side by side, and changing one does not update the
        /// other.
        /// </summary>
        private string workerId;
        private string workerName;

        /// <summary>
        /// 编号
        /// </summary>
        public string Id
        {
            get { return id; }
            set { id = value; NotifyPropertyChanged("Id"); }
        }

        /// <summary>
        /// 封账截止日期
        /// </summary>
        public string SealingTime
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
        /// 添加时间
        /// </summary>
        public string AddTime
        {
            get { return addTime; }
            set { addTime = value; NotifyPropertyChanged("AddTime"); }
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
