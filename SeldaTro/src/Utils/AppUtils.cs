/*
 * Works out the install layout from the running program's base directory: one level up is the
 * directory holding the versions, and two levels up is the root.
 */
using System;
using System.IO;

namespace SeldaTro.Utils
{
    /// <summary>
    /// 安装目录：根目录（启动程序）/Main（各版本）/app.版本（本程序）
    /// </summary>
    public static class AppUtils
    {
        /// <summary>
        /// 存放各版本的Main目录
        /// </summary>
        public static string GetMainDir()
        {
            // BaseDirectory ends with a separator, so it is trimmed first. For X\Main\app.N\ this
            // gives X\Main; without the trim, GetDirectoryName would return X\Main\app.N itself.
            return Path.GetDirectoryName(AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar));
        }

        /// <summary>
        /// 安装根目录
        /// </summary>
        public static string GetRoot()
        {
            return Path.GetDirectoryName(GetMainDir());
        }
    }
}
