/*
 * Pairs a numeric device value with the name shown for it; both setters notify under their own
 * property names.
 */
namespace Valnetia.ViewModels.Profile
{
    /// <summary>
    /// 登录设备选项
    /// </summary>
    public class ProfileLoginLogDeviceViewModel : PropertyChangedBase
    {
        /// <summary>
        /// Defaults to 0, not the -1 used for the all-devices option, so that option must be
        /// assigned explicitly.
        /// </summary>
        private int device;
        private string deviceName;

        /// <summary>
        /// 设备值（-1为全部）
        /// </summary>
        public int Device
        {
            get { return device; }
            set { device = value; NotifyPropertyChanged("Device"); }
        }

        /// <summary>
        /// 设备名称
        /// </summary>
        public string DeviceName
        {
            get { return deviceName; }
            set { deviceName = value; NotifyPropertyChanged("DeviceName"); }
        }
    }
}
