/*
 * Holds what a new-version prompt shows: the version as a Version object and as text, whether the
 * upgrade is forced, and where the package is. Ignorable is computed from the forced flag rather
 * than stored.
 */
using System;

namespace Valnetia.ViewModels.Upgrade
{
    /// <summary>
    /// 新版本提示视图模型
    /// </summary>
    public class UpgradeSoftwareAlertViewModel : PropertyChangedBase
    {
        private Version _latestVersion;
        /// <summary>
        /// 最新版本
        /// </summary>
        public Version LatestVersion
        {
            get { return _latestVersion; }
            set { _latestVersion = value; this.NotifyPropertyChanged("LatestVersion"); }
        }

        private string _versionText;
        /// <summary>
        /// 最新版本号
        /// </summary>
        public string VersionText
        {
            get { return _versionText; }
            set { _versionText = value; this.NotifyPropertyChanged("VersionText"); }
        }

        private bool _forced;
        /// <summary>
        /// 是否强制升级
        /// </summary>
        public bool Forced
        {
            get { return _forced; }
            // Ignorable has no setter and reads _forced, so this setter must also report
            // Ignorable, or a bound view keeps the old value. The flag defaults to false, so
            // Ignorable starts as true.
            set { _forced = value; this.NotifyPropertyChanged("Forced"); this.NotifyPropertyChanged("Ignorable"); }
        }

        /// <summary>
        /// 是否可忽略此版本（非强制升级）
        /// </summary>
        public bool Ignorable
        {
            get { return !_forced; }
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
    }
}
