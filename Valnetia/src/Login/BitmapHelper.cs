/*
 * Converts a GDI+ bitmap to a frozen WPF image by encoding it as PNG into memory and decoding it
 * back.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Media.Imaging;

namespace Valnetia.Pages.Login
{
    /// <summary>
    /// 位图转换
    /// </summary>
    public static class BitmapHelper
    {
        /// <summary>
        /// 把 GDI 位图（如生成的二维码）转为 WPF 可显示的图像
        /// </summary>
        public static BitmapSource CreateFromBitmap(Bitmap bitmap)
        {
            using (var stream = new MemoryStream())
            {
                bitmap.Save(stream, ImageFormat.Png);
                stream.Position = 0;
                var image = new BitmapImage();
                image.BeginInit();
                // OnLoad decodes the whole stream during EndInit, so disposing the stream on
                // return doesn't break the image.
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.StreamSource = stream;
                image.EndInit();
                image.Freeze();
                return image;
            }
        }
    }
}
