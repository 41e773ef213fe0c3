/*
 * Prints the inherited rows on a named printer through PrintDocument, splitting them across pages
 * and drawing added zones on the first page. The constructor fixes the paper geometry. Callers
 * then add rows and zones and call Start, whose PrintPage handler lays out once and keeps the next
 * row index between pages.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;

namespace Valnetia.Framework.Stamp
{
    /// <summary>
    /// 打印器：把排好的行按页送往打印机，附加区域画在第一页
    /// </summary>
    public class Printer : PaintZone
    {
        private readonly List<PaintZone> extendPaintZones = new List<PaintZone>();

        private readonly string printerName;

        internal Printer(string printerName, float left, float top, PaperWidth paperWidth, PaperSize paperSize)
        {
            this.printerName = printerName;
            PrintDocument = new PrintDocument();
            if (paperSize != null)
            {
                PrintDocument.DefaultPageSettings.PaperSize = paperSize;
            }
            Left = left;
            Top = top;
            // Paper width in millimetres becomes 1/100 inch minus the left margin: W80 with left
            // 10 gives 80 × 100 / 25.4 − 10, about 305.
            PaperActualWidth = (int)paperWidth * 100f / 25.4f - left;
        }

        /// <summary>
        /// 打印文档
        /// </summary>
        public PrintDocument PrintDocument { get; }

        /// <summary>
        /// 打印份数
        /// </summary>
        public short PageCount { get; set; } = 1;

        /// <summary>
        /// 指定高度的空白行
        /// </summary>
        public void PrintHorizontalBlank(string height)
        {
            // The blank cell has a "*" width and the given numeric height, which sets its row's
            // height.
            Add(new Cell { Height = height });
        }

        /// <summary>
        /// 附加一个绘制区域
        /// </summary>
        public void AddExtendPaintZone(PaintZone paintZone)
        {
            if (paintZone != null)
            {
                extendPaintZones.Add(paintZone);
            }
        }

        /// <summary>
        /// 开始打印
        /// </summary>
        public void Start()
        {
            List<KeyValuePair<List<Cell>, float>> layout = null;
            int next = 0;
            PrintDocument.PrinterSettings.PrinterName = printerName;
            PrintDocument.PrinterSettings.Copies = PageCount;
            PrintDocument.PrintPage += (sender, e) =>
            {
                Graphics graphics = e.Graphics;
                // Layout runs once, on the first page, with the printer's Graphics so measurements
                // match the device; later pages reuse it.
                layout = layout ?? Layout(graphics);
                if (next == 0)
                {
                    extendPaintZones.ForEach(zone => zone.Draw(graphics));
                }
                float y = Top;
                // The first row on each page is always drawn, even if taller than the page, so
                // printing advances; with Top 10, page height 500 and 200-high rows, two rows fit
                // per page.
                while (next < layout.Count && (y == Top || y + layout[next].Value <= e.PageBounds.Height))
                {
                    DrawRow(graphics, layout[next].Key, y, layout[next].Value);
                    y += layout[next].Value;
                    next++;
                }
                e.HasMorePages = next < layout.Count;
            };
            PrintDocument.Print();
        }
    }
}
