/*
 * Downloads an upgrade package from the view model's URL to a temporary file, moves it into a
 * versioned folder under the main directory, extracts it on a background thread, prunes older
 * versioned folders, then replaces this dialog with a completion dialog. The Loaded handler starts
 * the download. Download progress fills 0 to 80 of the view model's Percent, and extraction fills
 * 80 to 100. The completion handler and the extraction thread share the web client, the temp path
 * and the view model, and extraction starts only after the move succeeds. MyWebClient records the
 * URI that answered, so a file name can come from it.
 */
using SeldaTro.Utils;
using Valnetia.Skin.Windows.Controls;
using Valnetia.ViewModels.Upgrade;
using Lychee.Support;
using Valnetia.Upgrade.Core;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Net.Cache;
using System.Net.Mime;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

namespace Valnetia.Pages.Upgrade {
    /// <summary>
    /// UpgradeSoftwareDialog.xaml 的互动逻辑
    /// </summary>
    public partial class UpgradeSoftwareDialog : Border {
        private UpgradeCompleteDialog _upgradeCompleteDialog;
        private MyWebClient webClient;
        /// <summary>
        /// Set in the Loaded handler and read again by the completion handler as the source of the
        /// move.
        /// </summary>
        private string tempFile;
        private UpgradeSoftwareViewModel upgradeSoftwareViewModel;

        public UpgradeSoftwareDialog() {
            this.InitializeComponent();
        }

        private void UpgradeSoftwareDialog_OnLoaded(object sender, RoutedEventArgs e) {
            // DataContext must be an UpgradeSoftwareViewModel; otherwise the `as` yields null and
            // the next line throws.
            upgradeSoftwareViewModel = this.DataContext as UpgradeSoftwareViewModel;
            Uri fileUrl = new Uri(upgradeSoftwareViewModel.FileUrl);
            webClient = new MyWebClient();

            webClient.Headers[HttpRequestHeader.UserAgent] = "LycheeUpgrade";
            webClient.CachePolicy = new RequestCachePolicy(RequestCacheLevel.NoCacheNoStore);

            // The temp name is fixed, so any leftover file from an earlier run is removed before
            // the download writes to it.
            tempFile = Path.Combine(AppUtils.GetMainDir(), "lychee.wpf.tmp");
            if (File.Exists(tempFile)) {
                File.Delete(tempFile);
            }

            webClient.DownloadProgressChanged += OnDownloadProgressChanged;
            webClient.DownloadFileCompleted += WebClientOnDownloadFileCompleted;
            if (webClient.IsBusy) {
                webClient.CancelAsync();
            }

            webClient.DownloadFileAsync(fileUrl, tempFile);
        }

        void OnDownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e) {
            // Maps download progress onto 0 to 80. For example, 5 MB of 10 MB received gives 0.5 *
            // 80 = 40.
            int percent = (int)(e.BytesReceived / Convert.ToDouble(e.TotalBytesToReceive) * 80);
            upgradeSoftwareViewModel.Percent = percent;
        }

        void WebClientOnDownloadFileCompleted(object sender, AsyncCompletedEventArgs asyncCompletedEventArgs) {
            // A cancelled download stops here without moving or extracting anything.
            if (asyncCompletedEventArgs.Cancelled) {
                return;
            }

            if (asyncCompletedEventArgs.Error != null) {
                Growl.Error(asyncCompletedEventArgs.Error.Message);

                webClient = null;
                Destroy();
                return;
            }

            ContentDisposition contentDisposition = null;
            if (webClient.ResponseHeaders["Content-Disposition"] != null) {
                contentDisposition = new ContentDisposition(webClient.ResponseHeaders["Content-Disposition"]);
            }
            // Prefers the Content-Disposition file name. Otherwise it uses the last segment of the
            // final response path, so ".../pkg/update.zip" yields "update.zip". Path.GetFileName
            // drops any directory parts from either source.
            string fileName = string.IsNullOrEmpty(contentDisposition?.FileName) ? Path.GetFileName(webClient.ResponseUri.AbsolutePath) : Path.GetFileName(contentDisposition.FileName);
            // A version of 2.1.0 gives the folder "app.2.1.0", which GetPathToVersion later
            // recognises by its "app." prefix.
            string fileDir = Path.Combine(AppUtils.GetMainDir(), "app." + upgradeSoftwareViewModel.Version);
            if (!Directory.Exists(fileDir)) {
                Directory.CreateDirectory(fileDir);
            }

            string destinationPath = Path.Combine(fileDir, fileName);
            try {
                // File.Move throws when the destination exists, so an earlier copy is deleted
                // first.
                if (File.Exists(destinationPath)) {
                    File.Delete(destinationPath);
                }
                File.Move(this.tempFile, destinationPath);
            }
            catch (Exception ex) {
                Growl.Error(ex.Message);

                webClient = null;
                Destroy();
                return;
            }

            // Extraction runs off the UI thread, which is why every UI update below goes through
            // the Dispatcher.
            var unZipt = new Thread(this.UnZipUpgradePackage);
            unZipt.Start(destinationPath);
        }

        void Destroy() {
        }

        private void UnZipUpgradePackage(object state) {
            string filePath = Convert.ToString(state);
            // The package's own folder is the extraction root.
            string fileDir = Directory.GetParent(filePath).FullName;
            try {
                using (ZipStorer zip = ZipStorer.Open(filePath, FileAccess.ReadWrite)) {
                    List<ZipStorer.ZipFileEntry> dir = zip.ReadCentralDir();
                    int totalZipLen = dir.Count;
                    int unZipLen = 0;
                    foreach (ZipStorer.ZipFileEntry entry in dir) {
                        string entryPath = Path.GetFullPath(Path.Combine(fileDir, entry.FilenameInZip));
                        // The full path must start with the root plus a separator. This keeps
                        // entries like "../x" outside the root from being written, and also
                        // rejects sibling folders that merely share the prefix. Skipped or failed
                        // entries are not counted, but progress is still reported.
                        if (entryPath.StartsWith(fileDir.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase) && zip.ExtractFile(entry, entryPath)) {
                            unZipLen++;
                        }
                        this.Dispatcher.Invoke(
                            () => {
                                // With 5 of 10 entries extracted, 5 * 20 / 10 + 80 = 90. An empty
                                // archive never enters the loop, so there is no division by zero.
                                int percent = unZipLen * 20 / totalZipLen + 80;
                                upgradeSoftwareViewModel.Percent = percent;
                            }
                        );
                    }
                }

                if (File.Exists(filePath)) {
                    File.Delete(filePath);
                }

                //清理
                string[] appDirs = Directory.GetDirectories(AppUtils.GetMainDir());
                // Cleanup runs only when the main directory holds more than two subfolders of any
                // name.
                if (appDirs != null && appDirs.Length > 2) {
                    List<FolderVersion> folderVersions = GetPathToVersion(appDirs);
                    List<FolderVersion> deleteFolderVersions = GetDeleteFolderVersions(folderVersions);
                    if (deleteFolderVersions != null && deleteFolderVersions.Count > 0) {
                        foreach (FolderVersion item in deleteFolderVersions) {
                            if (!string.IsNullOrWhiteSpace(item.Path) && Directory.Exists(item.Path)) {
                                Directory.Delete(item.Path, true);
                            }
                        }
                    }
                }

                this.Dispatcher.Invoke(
                    () => {
                        // The dialog is hidden and the completion dialog is shown on the UI
                        // thread. The completion dialog is created once and reused.
                        DialogHost.Hide("MainDialogHost", this);
                        if (_upgradeCompleteDialog == null) {
                            _upgradeCompleteDialog = new UpgradeCompleteDialog();
                        }
                        DialogHost.Show(_upgradeCompleteDialog);
                    }
                );
            }
            catch (Exception exp) {
                // Any failure in extraction or cleanup is shown in a message box, and this dialog
                // stays open.
                this.Dispatcher.Invoke(
                    () => {
                        MessageBox.Show(exp.Message, exp.GetType().ToString(), MessageBoxButton.OK, MessageBoxImage.Error);

                        webClient = null;
                        Destroy();
                    }
                );
            }
        }

        private List<FolderVersion> GetDeleteFolderVersions(List<FolderVersion> folderVersionList) {
            List<FolderVersion> deletedFolderVersions = new List<FolderVersion>();
            if (folderVersionList != null) {
                // Sorts the caller's list in place, oldest version first.
                folderVersionList.Sort((f1, f2) => f1.Version > f2.Version ? 1 : (f1.Version == f2.Version ? 0 : -1));
                if (folderVersionList.Count > 3) {
                    // Keeps the three newest versions and returns the rest. With folders 1.0 to
                    // 1.4, GetRange(0, 2) returns 1.0 and 1.1 for deletion.
                    deletedFolderVersions.AddRange(folderVersionList.GetRange(0, folderVersionList.Count - 3));
                }
            }
            return deletedFolderVersions;
        }

        public List<FolderVersion> GetPathToVersion(string[] appDirs) {
            List<FolderVersion> folderVersionList = new List<FolderVersion>();
            if (appDirs != null && appDirs.Length > 0) {
                foreach (string item in appDirs) {
                    if (!string.IsNullOrWhiteSpace(item)) {
                        string appName = System.IO.Path.GetFileName(item);
                        // Folders without the "app." prefix, in any casing, are never considered
                        // for deletion.
                        if (appName.StartsWith("app.", StringComparison.CurrentCultureIgnoreCase)) {
                            FolderVersion folderVersion = new FolderVersion();
                            folderVersion.Path = item;
                            folderVersion.Version = ConvertStringToVersion(appName);
                            folderVersionList.Add(folderVersion);
                        }
                    }
                }
            }
            return folderVersionList;
        }

        public Version ConvertStringToVersion(string appName) {
            if (!string.IsNullOrWhiteSpace(appName)) {
                appName = appName.Trim();
                Version version;
                if (Version.TryParse(appName.Replace("app.", "").Replace("APP.", ""), out version)) {
                    return version;
                }
            }
            return new Version(0, 0, 0, 0);
        }
    }

    public class MyWebClient : WebClient {
        public Uri ResponseUri;

        /// <summary>
        /// Stores the URI of the response that actually answered, which can differ from the
        /// requested one after redirects. It is read in the completion handler.
        /// </summary>
        protected override WebResponse GetWebResponse(WebRequest request, IAsyncResult result) {
            var response = base.GetWebResponse(request, result);
            ResponseUri = response.ResponseUri;
            return response;
        }
    }
}
