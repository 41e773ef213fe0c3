/*
 * Holds the progress of downloading an upgrade package: the version text, the package address and
 * a percentage.
 */
namespace Valnetia.ViewModels.Upgrade
{
    /// <summary>
    /// 下载升级包视图模型
    /// </summary>
    public class UpgradeSoftwareViewModel : PropertyChangedBase
    {
        private string _version;
        /// <summary>
        /// 新版本号
        /// </summary>
        public string Version
        {
            get { return _version; }
            set { _version = value; this.NotifyPropertyChanged("Version"); }
        }

        private string _fileUrl;
        /// <summary>
        /// 升级包地址
        /// </summary>
        public string FileUrl
        {
            get { return _fileUrl; }
            set { _fileUrl = value; this.NotifyPropertyChanged("FileUrl"); }
        }

        /// <summary>
        /// Stored as given; the setter does not clamp it to 0 through 100, so callers must keep it
        /// in range.
        /// </summary>
        private int _percent;
        /// <summary>
        /// 进度（0-100）
        /// </summary>
        public int Percent
        {
            get { return _percent; }
            set { _percent = value; this.NotifyPropertyChanged("Percent"); }
        }
    }
}
