/*
 * Holds the system message page: paging from page 1 with 30 rows, the selected message type and
 * the current SysInfoViewModel rows.
 */
using System.Collections.ObjectModel;

namespace Valnetia.ViewModels.Profile
{
    /// <summary>
    /// 系统消息视图模型
    /// </summary>
    public class ProfileSysInformationViewModel : PropertyChangedBase
    {
        private int pageIndex = 1;
        private int pageSize = 30;
        /// <summary>
        /// Starts at -1, the all-types value, so a new instance begins with no type filter rather
        /// than with type 0.
        /// </summary>
        private int sysInfoType = -1;
        /// <summary>
        /// Starts empty; changing SysInfoType or the paging values does not refresh it from here.
        /// </summary>
        private ObservableCollection<SysInfoViewModel> sysInfos = new ObservableCollection<SysInfoViewModel>();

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
        /// 消息类型（-1全部）
        /// </summary>
        public int SysInfoType
        {
            get { return sysInfoType; }
            set { sysInfoType = value; NotifyPropertyChanged("SysInfoType"); }
        }

        /// <summary>
        /// 消息
        /// </summary>
        public ObservableCollection<SysInfoViewModel> SysInfos
        {
            get { return sysInfos; }
            set { sysInfos = value; NotifyPropertyChanged("SysInfos"); }
        }
    }
}
