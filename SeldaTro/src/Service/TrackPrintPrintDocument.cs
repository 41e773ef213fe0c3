/*
 * Prints one trace-code label per print job. OnPrintPage stacks the text lines first: enterprise
 * name, product, batch, origin, listing date with shelf life, and the anti-fake number. It then
 * draws a 100×100 QR code of the print code, with that code as text beneath it. All three Vo
 * properties must be assigned before printing, because each is read while drawing. DrawLine
 * returns the next free y position, so the call order in OnPrintPage is the top-to-bottom order on
 * the label.
 */
using System.Drawing;
using System.Drawing.Printing;
using SeldaTro.Model.Vo;
using SeldaTro.Utils;

namespace SeldaTro.Service
{
    /// <summary>
    /// 追溯码标签的打印文档：企业、商品、批号、产地、上市日期与保质期、防伪码，下方为追溯码二维码
    /// </summary>
    public class TrackPrintPrintDocument : PrintDocument
    {
        public TrackTemplateVo TrackTemplateVo { get; set; }

        public TrackPrintVo TrackPrintVo { get; set; }

        public TrackPrintItemVo TrackPrintItemVo { get; set; }

        /// <summary>
        /// Only the target printer is set here; the label content arrives later through the three
        /// properties.
        /// </summary>
        public TrackPrintPrintDocument(string printerName)
        {
            PrinterSettings.PrinterName = printerName;
        }

        protected override void OnPrintPage(PrintPageEventArgs e)
        {
            // The base call raises the PrintPage event for any attached handlers before the label
            // is drawn. HasMorePages is left false, so the job ends after this page.
            base.OnPrintPage(e);
            var g = e.Graphics;
            // Drawing starts at the top of the margin area, not at the page edge, and every line
            // spans the full margin width.
            var area = e.MarginBounds;
            float y = area.Top;
            using (var titleFont = new Font("宋体", 11, FontStyle.Bold))
            using (var font = new Font("宋体", 9))
            {
                var center = new StringFormat { Alignment = StringAlignment.Center };
                y = DrawLine(g, TrackTemplateVo.EnterpriseName, titleFont, area, y, center);
                y = DrawLine(g, "商品：" + TrackTemplateVo.ProductName, font, area, y, null);
                y = DrawLine(g, "批号：" + TrackPrintVo.ProductBatchNumber, font, area, y, null);
                y = DrawLine(g, "产地：" + TrackTemplateVo.ProductProvinceName + TrackTemplateVo.ProductCityName + TrackTemplateVo.ProductDistrictName, font, area, y, null);
                y = DrawLine(g, "上市日期：" + TrackTemplateVo.ListingDate + "  保质期：" + TrackTemplateVo.QualityExpiration + "个月", font, area, y, null);
                y = DrawLine(g, "防伪码：" + TrackPrintItemVo.AntiFakeNumber, font, area, y, null);
                using (var qrCode = ZxingUtils.GenerateQRCode(TrackPrintItemVo.PrintCode, 100, 100))
                {
                    // Centres the image horizontally. With a margin width of 300, it starts (300 -
                    // 100) / 2 = 100 units in from the left margin.
                    g.DrawImage(qrCode, area.Left + (area.Width - 100) / 2f, y, 100, 100);
                }
                // The QR code height of 100 is added by hand because DrawImage does not advance y.
                // The return value is dropped since nothing is drawn after this line.
                DrawLine(g, TrackPrintItemVo.PrintCode, font, area, y + 100, center);
            }
        }

        /// <summary>
        /// Measures the text wrapped to the area width, so multi-line text gets its full height,
        /// draws it in that box, and returns y moved down by that height. A null format falls back
        /// to the default left alignment.
        /// </summary>
        private static float DrawLine(Graphics g, string text, Font font, Rectangle area, float y, StringFormat format)
        {
            var size = g.MeasureString(text, font, area.Width);
            g.DrawString(text, font, Brushes.Black, new RectangleF(area.Left, y, area.Width, size.Height), format ?? StringFormat.GenericDefault);
            return y + size.Height;
        }
    }
}
