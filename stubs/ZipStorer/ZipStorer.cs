// ZipStorer 的替身（stand-in）：只有升级对话框调用的成员，解压交给 System.IO.Compression.ZipArchive。
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace Lychee.Support
{
    /// <summary>
    /// 压缩包读取（ZipStorer 替身）
    /// </summary>
    public class ZipStorer : IDisposable
    {
        /// <summary>
        /// 压缩包中的一项
        /// </summary>
        public class ZipFileEntry
        {
            /// <summary>
            /// 包内的文件名（含相对路径）
            /// </summary>
            public string FilenameInZip;

            internal ZipArchiveEntry Entry;
        }

        private readonly ZipArchive archive;

        private ZipStorer(ZipArchive archive)
        {
            this.archive = archive;
        }

        /// <summary>
        /// 打开压缩包（只用来读）
        /// </summary>
        public static ZipStorer Open(string filename, FileAccess access)
        {
            // In this stub the access argument is ignored and the file is always opened read-only,
            // whereas ZipStorer opens it with the access it is given.
            return new ZipStorer(new ZipArchive(File.OpenRead(filename), ZipArchiveMode.Read));
        }

        /// <summary>
        /// 读取压缩包目录
        /// </summary>
        public List<ZipFileEntry> ReadCentralDir()
        {
            var entries = new List<ZipFileEntry>();
            foreach (var entry in archive.Entries)
            {
                entries.Add(new ZipFileEntry { FilenameInZip = entry.FullName, Entry = entry });
            }
            return entries;
        }

        /// <summary>
        /// 解出一项到文件（目录项只建目录）
        /// </summary>
        public bool ExtractFile(ZipFileEntry zfe, string filename)
        {
            string path = Path.GetDirectoryName(filename);
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            if (zfe.FilenameInZip.EndsWith("/") || zfe.FilenameInZip.EndsWith("\\"))
            {
                Directory.CreateDirectory(filename);
                return true;
            }
            using (var input = zfe.Entry.Open())
            using (var output = new FileStream(filename, FileMode.Create, FileAccess.Write))
            {
                input.CopyTo(output);
            }
            File.SetLastWriteTime(filename, zfe.Entry.LastWriteTime.DateTime);
            return true;
        }

        /// <summary>
        /// 关闭压缩包
        /// </summary>
        public void Dispose()
        {
            archive.Dispose();
        }
    }
}
