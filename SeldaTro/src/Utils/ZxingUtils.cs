/*
 * Renders text as a QR code bitmap with ZXing.
 */
using System.Drawing;
using ZXing;
using ZXing.QrCode;

namespace SeldaTro.Utils
{
    /// <summary>
    /// 二维码
    /// </summary>
    public static class ZxingUtils
    {
        /// <summary>
        /// 生成二维码图片
        /// </summary>
        public static Bitmap GenerateQRCode(string content, int width, int height)
        {
            // Width and height are in pixels, Margin is the quiet zone in modules, and UTF-8 lets
            // non-ASCII text such as Chinese encode correctly; the caller owns the returned
            // Bitmap.
            var writer = new BarcodeWriter
            {
                Format = BarcodeFormat.QR_CODE,
                Options = new QrCodeEncodingOptions { Width = width, Height = height, Margin = 1, CharacterSet = "UTF-8" }
            };
            return writer.Write(content);
        }
    }
}
