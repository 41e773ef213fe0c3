/*
 * Resolves directories: the install root through AppUtils.GetRoot, and the Resources folder under
 * the program's base directory.
 */
using System;
using System.IO;

namespace SeldaTro.Utils
{
    /// <summary>
    /// 系统目录
    /// </summary>
    public static class SystemUtils
    {
        /// <summary>
        /// 安装根目录（升级程序所在）
        /// </summary>
        public static string GetRootDir()
        {
            return AppUtils.GetRoot();
        }

        /// <summary>
        /// 程序的资源目录
        /// </summary>
        public static string ResourcesDir()
        {
            // Builds the path without checking that the folder exists.
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources");
        }
    }
}
