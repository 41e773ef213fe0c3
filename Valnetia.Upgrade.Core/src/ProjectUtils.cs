/*
 * Resolves paths relative to the application's base directory and picks the newest upgrade
 * descriptor. GetUpgrade searches the Main folder and all its subfolders for every file with the
 * upgrade file name. It decodes each file from Base64 to UTF-8 JSON and maps it to a
 * SoftwareVersionDto. It keeps the model with the highest Version and returns that model through
 * the out parameter, along with its file path.
 */
using Valnetia.Upgrade.Json;
using System;
using System.IO;
using System.Text;

namespace Valnetia.Upgrade.Core
{
    public class ProjectUtils
    {
        /// <summary>
        /// 升级文件名
        /// </summary>
        public const string UPDATE_FILE_UPDATE_NAME = "upgrade.update.lem";

        /// <summary>
        /// 启动器名称
        /// </summary>
        public const string PROCESS_LEMON_LAUNCHER_NAME = "Valnetia.Launcher.exe";

        public static string GetRoot()
        {
            return AppDomain.CurrentDomain.BaseDirectory;
        }

        public static string GetMainDir()
        {
            return Path.Combine(GetRoot(), "Main");
        }

        public static string GetUpgrade(out SoftwareVersionDto softwareVersionDto)
        {
            // If no file decodes to non-blank text, the model stays null and the returned path is
            // empty.
            softwareVersionDto = null;
            // The Main folder must exist, or Directory.GetFiles throws.
            var files = Directory.GetFiles(GetMainDir(), UPDATE_FILE_UPDATE_NAME, SearchOption.AllDirectories);
            var file = "";
            if (files != null && files.Length > 0)
            {
                foreach (var item in files)
                {
                    var base64 = File.ReadAllText(item);

                    // Text that is not valid Base64 throws here and ends the whole scan.
                    var jsonStr = Encoding.UTF8.GetString(Convert.FromBase64String(base64));

                    if (!string.IsNullOrWhiteSpace(jsonStr))
                    {
                        var model = JSON.ToObject<SoftwareVersionDto>(jsonStr);

                        if (softwareVersionDto == null)
                        {
                            softwareVersionDto = model;
                            file = item;
                        }
                        else
                        {
                            var version = new Version(model.Version);
                            var preVersion = new Version(softwareVersionDto.Version);
                            // Versions compare by their numeric parts, so 1.10.0 beats 1.2.0.
                            // Because the test is strictly greater, the file found first wins a
                            // tie.
                            if (version > preVersion)
                            {
                                softwareVersionDto = model;
                                file = item;
                            }
                        }
                    }
                }
            }
            return file;
        }
    }
}
