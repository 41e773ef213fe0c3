/*
 * One login-log row: an id, the city as both an id and a name, the IP address, a device status
 * code, the device description and the login time. Every value is stored as given and notifies
 * under its own property name.
 */
namespace Valnetia.ViewModels.Profile
{
    /// <summary>
    /// 登录日志行
    /// </summary>
    public class PurchaserLoginLogViewModel : PropertyChangedBase
    {
        private string id;
        /// <summary>
        /// CityId and CityName are independent fields, so updating one never changes the other.
        /// </summary>
        private string cityId;
        private string cityName;
        private string ipAddress;
        /// <summary>
        /// An int code whose values are not interpreted here; a new row starts at 0.
        /// </summary>
        private int deviceStatus;
        private string deviceDriver;
        /// <summary>
        /// The login time is a string, so it is shown as given and is neither parsed nor converted
        /// to local time here.
        /// </summary>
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
        /// 城市编号
        /// </summary>
        public string CityId
        {
            get { return cityId; }
            set { cityId = value; NotifyPropertyChanged("CityId"); }
        }

        /// <summary>
        /// 城市
        /// </summary>
        public string CityName
        {
            get { return cityName; }
            set { cityName = value; NotifyPropertyChanged("CityName"); }
        }

        /// <summary>
        /// IP地址
        /// </summary>
        public string IpAddress
        {
            get { return ipAddress; }
            set { ipAddress = value; NotifyPropertyChanged("IpAddress"); }
        }

        /// <summary>
        /// 设备状态
        /// </summary>
        public int DeviceStatus
        {
            get { return deviceStatus; }
            set { deviceStatus = value; NotifyPropertyChanged("DeviceStatus"); }
        }

        /// <summary>
        /// 登录设备
        /// </summary>
        public string DeviceDriver
        {
            get { return deviceDriver; }
            set { deviceDriver = value; NotifyPropertyChanged("DeviceDriver"); }
        }

        /// <summary>
        /// 登录时间
        /// </summary>
        public string AddTime
        {
            get { return addTime; }
            set { addTime = value; NotifyPropertyChanged("AddTime"); }
        }
    }
}
