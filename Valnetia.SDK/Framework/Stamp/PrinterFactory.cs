using System.Drawing.Printing;

namespace Valnetia.Framework.Stamp
{
    /// <summary>
    /// 打印机工厂
    /// </summary>
    public static class PrinterFactory
    {
        /// <summary>
        /// 取得指定打印机的打印器
        /// </summary>
        /// <param name="printerName">打印机名称</param>
        /// <param name="left">左边距（1/100 英寸）</param>
        /// <param name="top">上边距（1/100 英寸）</param>
        /// <param name="paperWidth">纸宽</param>
        /// <param name="paperSize">纸张大小，为空时用打印机默认</param>
        public static Printer GetPrinter(string printerName, float left, float top, PaperWidth paperWidth, PaperSize paperSize = null)
        {
            return new Printer(printerName, left, top, paperWidth, paperSize);
        }
    }
}
