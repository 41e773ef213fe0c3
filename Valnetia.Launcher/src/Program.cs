/*
 * Starts the newest installed Valnetia.exe from the Main folder beside the launcher. When run with
 * upgrade_restart, it first waits and ends a running Valnetia process. GetPathToVersion scans Main
 * for app.* folders and ConvertStringToVersion turns each folder name into a Version. Main then
 * picks the highest version and launches it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace Valnetia.Launcher
{
    class Program
    {

        public const string MAIN_NAME = "Valnetia";
        public const string PROCESS_LEMON_NAME = "Valnetia.exe";

        public static void Main(string[] args)
        {

            #region windows update执行方式

            if (args != null && args.Length != 0 && args[0] == "upgrade_restart")
            {
                try
                {   //等待升级程序退出
                    System.Threading.Thread.Sleep(1000);
                    //检查主程序进程是否退出
                    Process[] processes = Process.GetProcessesByName(MAIN_NAME);
                    if (processes != null && processes.Length != 0)
                    {
                        // Only the first process named Valnetia is killed, and the wait for it to
                        // end is capped at three seconds; any exception is swallowed, so the
                        // launch below still runs.
                        var process = processes[0];
                        process.Kill();
                        process.WaitForExit(3000);
                    }
                }
                catch (Exception ex)
                {
                }
            }

            #endregion

            // Directory.GetDirectories returns full paths, so each FolderVersion.Path is a
            // complete folder path; it throws if Main does not exist.
            var vpath = Program.GetPathToVersion(Directory.GetDirectories(Program.GetMainDir()));
            vpath.Sort(
                 delegate(FolderVersion f1, FolderVersion f2)
                 {
                     // Sorts by ascending Version; Version is never null here because
                     // ConvertStringToVersion always returns an object.
                     return 
                        (f1.Version>f2.Version) 
                         ? 1 
                         : (f1.Version==f2.Version) 
                            ? 0 
                            :( 0-1);
                        
                 });

            if (vpath != null && vpath.Count > 0)
        {
            var firstVpath = vpath[0];

            // Version compares numerically, so for app.1.2 and app.1.10 this picks app.1.10; among
            // equal versions the first one is kept.
            foreach (var p in vpath)
                if (firstVpath.Version < p.Version)
                    firstVpath = p;

            // firstVpath.Path is already rooted, so Path.Combine drops the Main part and yields
            // that folder plus Valnetia.exe.
            ProcessStartInfo psInfo = new ProcessStartInfo(Path.Combine(Program.GetMainDir(), firstVpath.Path, PROCESS_LEMON_NAME));
            //是否使用操作系统shell启动
            psInfo.UseShellExecute = false;
            //启动进程
            Process p2 = Process.Start(psInfo);
            //等待输入空闲
            if (p2.WaitForInputIdle(3000))
            {
                //关闭自己
                Environment.Exit(0);
            }
        }
        }


    /// <summary>
    /// 获取各个版本的路径和版本
    /// </summary>
    /// <param name="appDirs"></param>
    /// <returns></returns>
    public static List<FolderVersion> GetPathToVersion(string[] appDirs)
    {
        // An empty list, never null, is returned when there are no directories or none match.
        List<FolderVersion> lv = new List<FolderVersion>();

        if (appDirs != null && appDirs.Length != 0)
        {
            foreach (var path in appDirs)
            {
                if (!string.IsNullOrWhiteSpace(path))
                {
                    var dirName = Path.GetFileName(path);
                    if (dirName.StartsWith("app.", StringComparison.CurrentCultureIgnoreCase))
                    {
                        FolderVersion fv = new FolderVersion();
                        fv.Path = path;
                        fv.Version = ConvertStringToVersion(dirName);
                        lv.Add(fv);
                    }
                }
            }
        }
        return lv;
    }

    /// <summary>
    /// 将字符串转换成版本号对象
    /// </summary>
    /// <param name="appName"></param>
    /// <returns></returns>
    public static System.Version ConvertStringToVersion(string appName)
    {
        if (!string.IsNullOrWhiteSpace(appName))
        {
            appName = appName.Trim();
            System.Version v;
            if (System.Version.TryParse(appName.Replace("app.", "").Replace("APP.", ""), out v))
            {
                return v;
            }
        }
        return new System.Version(0, 0, 0, 0);
    }

    /// <summary>
    /// 获取运行程序根目录
    /// </summary>
    /// <returns></returns>
    public static string GetRoot()
    {
        return AppDomain.CurrentDomain.BaseDirectory;
    }

    /// <summary>
    /// 获取存放各版本的Main目录
    /// </summary>
    /// <returns></returns>
    public static string GetMainDir()
    {
        return Path.Combine(Program.GetRoot(), "Main");
    }

    }
}
