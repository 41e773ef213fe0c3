/*
 * Opens the application's LiteDB file SeldaTro.db in DataDir; set DataDir before calling Open if
 * the file lives outside the program directory.
 */
using System;
using System.IO;
using LiteDB;

namespace SeldaTro.Utils
{
    /// <summary>
    /// 本地数据库（LiteDB）
    /// </summary>
    public static class DbCenterUtils
    {
        /// <summary>
        /// 数据库文件所在目录，默认为程序目录
        /// </summary>
        public static string DataDir { get; set; } = AppDomain.CurrentDomain.BaseDirectory;

        /// <summary>
        /// 打开本地数据库（共享模式，可多线程各自打开）
        /// </summary>
        public static LiteDatabase Open()
        {
            // Each call creates a new LiteDatabase that the caller must dispose; Shared mode lets
            // several such instances open the same file.
            return new LiteDatabase(new ConnectionString
            {
                Filename = Path.Combine(DataDir, "SeldaTro.db"),
                Connection = ConnectionType.Shared
            });
        }
    }
}
