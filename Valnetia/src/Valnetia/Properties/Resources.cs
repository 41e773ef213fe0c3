/*
 * Each bitmap property calls Blank on every read, so every access builds a new 16x16 Bitmap
 * instead of returning a cached one. Two reads of the same property give two distinct objects, and
 * each is for the caller to dispose.
 */
using System.Drawing;

namespace Valnetia.Properties
{
    /// <summary>
    /// MainForm 的图片资源：原图不在首个提交中，都是空白占位图
    /// </summary>
    internal class Resources
    {
        internal static Bitmap minimize => Blank();

        internal static Bitmap Normal => Blank();

        internal static Bitmap Maximize => Blank();

        internal static Bitmap Close => Blank();

        internal static Bitmap open => Blank();

        internal static Bitmap Save => Blank();

        internal static Bitmap number => Blank();

        internal static Bitmap font => Blank();

        internal static Bitmap Color => Blank();

        /// <summary>
        /// 16x16 的透明空白图
        /// </summary>
        private static Bitmap Blank()
        {
            return new Bitmap(16, 16);
        }
    }
}
