/*
 * Caches web images on disk in the Images folder under the resources directory, naming each file
 * by a hash of its URL plus an extension. DownloadImageFile fills the cache and
 * GetResourceNameImage looks a file up. GetResourceImage builds a bitmap from the cached file when
 * one exists, otherwise from the URL itself.
 */
using System;
using System.IO;
using System.Net;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace SeldaTro.Utils
{
    /// <summary>
    /// 网络图片：下载后缓存在程序资源目录的 Images 下，以后从缓存读取
    /// </summary>
    public static class ImageUtils
    {
        /// <summary>
        /// 已缓存的图片文件，没有缓存时返回null
        /// </summary>
        public static string GetResourceNameImage(string imageUrl)
        {
            // The lookup uses the URL's own extension, so a file downloaded with a different ext
            // is never found here.
            var file = CacheFile(imageUrl, Path.GetExtension(imageUrl));
            return File.Exists(file) ? file : null;
        }

        /// <summary>
        /// 下载图片到缓存，返回缓存文件
        /// </summary>
        public static string DownloadImageFile(string imageUrl, string ext)
        {
            var file = CacheFile(imageUrl, ext);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            // Downloading to a .tmp file first keeps a partial download from sitting under the
            // cache name; the old file is deleted because File.Move will not overwrite it.
            var tempFile = file + ".tmp";
            using (var webClient = new WebClient())
            {
                webClient.DownloadFile(imageUrl, tempFile);
            }
            if (File.Exists(file))
            {
                File.Delete(file);
            }
            File.Move(tempFile, file);
            return file;
        }

        /// <summary>
        /// 图片：有缓存用缓存，否则直接从网络地址读取；地址为空时返回null
        /// </summary>
        public static ImageSource GetResourceImage(string imageUrl)
        {
            if (string.IsNullOrWhiteSpace(imageUrl))
            {
                return null;
            }
            var source = new Uri(GetResourceNameImage(imageUrl) ?? imageUrl, UriKind.Absolute);
            var bitmap = new BitmapImage();
            bitmap.BeginInit();
            bitmap.UriSource = source;
            // OnLoad reads the whole image at load time, so the cache file is not held open
            // afterwards.
            bitmap.CacheOption = BitmapCacheOption.OnLoad;
            bitmap.EndInit();
            return bitmap;
        }

        /// <summary>
        /// 图片地址对应的缓存文件（地址的 MD5 作文件名）
        /// </summary>
        private static string CacheFile(string imageUrl, string ext)
        {
            return Path.Combine(SystemUtils.ResourcesDir(), "Images", CommonUtils.GenerateMD5(imageUrl) + ext);
        }
    }
}
