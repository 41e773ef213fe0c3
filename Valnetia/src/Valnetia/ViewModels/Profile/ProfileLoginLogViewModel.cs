/*
 * Holds the login-log page: the device options and the selected device, an optional date range,
 * paging settings and the current page of PurchaserLoginLogViewModel rows. The fields are
 * independent, and changing a filter or page value triggers no reload here. Whatever fetches the
 * logs reads these properties and then fills or replaces PurchaserLoginLogs.
 */
using System;
using System.Collections.ObjectModel;

namespace Valnetia.ViewModels.Profile
{
    /// <summary>
    /// 登录日志视图模型
    /// </summary>
    public class ProfileLoginLogViewModel : PropertyChangedBase
    {
        private ObservableCollection<ProfileLoginLogDeviceViewModel> loginLogDevices = new ObservableCollection<ProfileLoginLogDeviceViewModel>();
        /// <summary>
        /// Stores a plain device value rather than the selected option object; a new instance
        /// starts at 0.
        /// </summary>
        private int device;
        /// <summary>
        /// Both bounds are nullable, so either end of the range can be left unset.
        /// </summary>
        private DateTime? startDateTime;
        private DateTime? endDateTime;
        /// <summary>
        /// Paging starts at page 1 with 30 rows per page, so PageIndex is 1-based as initialised;
        /// nothing here resets it when the filters change.
        /// </summary>
        private int pageIndex = 1;
        private int pageSize = 30;
        private ObservableCollection<PurchaserLoginLogViewModel> purchaserLoginLogs = new ObservableCollection<PurchaserLoginLogViewModel>();

        /// <summary>
        /// 设备选项
        /// </summary>
        public ObservableCollection<ProfileLoginLogDeviceViewModel> LoginLogDevices
        {
            get { return loginLogDevices; }
            set { loginLogDevices = value; NotifyPropertyChanged("LoginLogDevices"); }
        }

        /// <summary>
        /// 选中的设备
        /// </summary>
        public int Device
        {
            get { return device; }
            set { device = value; NotifyPropertyChanged("Device"); }
        }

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
        /// 登录日志
        /// </summary>
        public ObservableCollection<PurchaserLoginLogViewModel> PurchaserLoginLogs
        {
            get { return purchaserLoginLogs; }
            set { purchaserLoginLogs = value; NotifyPropertyChanged("PurchaserLoginLogs"); }
        }
    }
}
