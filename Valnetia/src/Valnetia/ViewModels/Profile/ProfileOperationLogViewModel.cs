/*
 * Holds the operation-log page: an optional date range, paging that starts at page 1 with 30 rows,
 * and the current rows. Unlike the login log, the rows are PurchaserOperationLogVo objects from
 * SeldaTro.Model.Vo, placed in the collection as they are with no wrapper view model.
 */
using System;
using System.Collections.ObjectModel;
using SeldaTro.Model.Vo;

namespace Valnetia.ViewModels.Profile
{
    /// <summary>
    /// 操作日志视图模型
    /// </summary>
    public class ProfileOperationLogViewModel : PropertyChangedBase
    {
        private DateTime? startDateTime;
        private DateTime? endDateTime;
        private int pageIndex = 1;
        private int pageSize = 30;
        /// <summary>
        /// Starts empty. Replacing it notifies OperationLogs, while adding to it raises the
        /// collection's own events. Changes to the date range or paging do not reload it here.
        /// </summary>
        private ObservableCollection<PurchaserOperationLogVo> operationLogs = new ObservableCollection<PurchaserOperationLogVo>();

        /// <summary>
        /// 开始日期
        /// </summary>
        public DateTime? StartDateTime
        {
            get { return startDateTime; }
            set { startDateTime = value; NotifyPropertyChanged("StartDateTime"); }
        }

        /// <summary>
        /// 结束日期
        /// </summary>
        public DateTime? EndDateTime
        {
            get { return endDateTime; }
            set { endDateTime = value; NotifyPropertyChanged("EndDateTime"); }
        }

        /// <summary>
        /// 页码
        /// </summary>
        public int PageIndex
        {
            get { return pageIndex; }
            set { pageIndex = value; NotifyPropertyChanged("PageIndex"); }
        }

        /// <summary>
        /// 每页条数
        /// </summary>
        public int PageSize
        {
            get { return pageSize; }
            set { pageSize = value; NotifyPropertyChanged("PageSize"); }
        }

        /// <summary>
        /// 操作日志
        /// </summary>
        public ObservableCollection<PurchaserOperationLogVo> OperationLogs
        {
            get { return operationLogs; }
            set { operationLogs = value; NotifyPropertyChanged("OperationLogs"); }
        }
    }
}
