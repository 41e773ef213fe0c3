/*
 * Converts between images and Base64 text. Files are read as raw bytes and encoded, while Base64
 * strings are decoded into a new bitmap scaled to a requested size.
 */
using System;
using System.Drawing;
using System.IO;

namespace SeldaTro.Utils
{
    /// <summary>
    /// 图片与Base64互转
    /// </summary>
    public static class BitmapUtils
    {
        /// <summary>
        /// Base64转为指定大小的图片，内容为空或无效时为null
        /// </summary>
        public static Bitmap Base64ToImage(string base64, int width, int height)
        {
            if (string.IsNullOrWhiteSpace(base64))
            {
                return null;
            }
            try
            {
                using (var stream = new MemoryStream(Convert.FromBase64String(base64)))
                using (var image = Image.FromStream(stream))
                {
                    // The scaled copy owns its own pixels, which is why the stream and decoded
                    // image can be disposed before returning. The image is stretched to width ×
                    // height without keeping its aspect ratio.
                    return new Bitmap(image, width, height);
                }
            }
            catch (Exception)
            {
                // Any failure, such as bad Base64 or bytes that are not an image, yields null
                // instead of throwing.
                return null;
            }
        }

        /// <summary>
        /// 图片文件转为Base64
        /// </summary>
        public static string ImageToBase64(string fileName)
        {
            // Encodes the file's bytes as they are, without decoding or resizing; a missing file
            // throws.
            return Convert.ToBase64String(File.ReadAllBytes(fileName));
        }
    }
}
