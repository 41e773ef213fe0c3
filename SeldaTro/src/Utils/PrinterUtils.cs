/*
 * Connects the application to printing: lists installed printer names and passes the enterprise
 * card zone request to GBiz.EnterpriseCardService.
 */
using System.Collections.Generic;
using System.Drawing.Printing;
using SeldaTro.Model.Vo.MyApp;
using SeldaTro.Support;
using Valnetia.Framework.Stamp;

namespace SeldaTro.Utils
{
    /// <summary>
    /// 打印工具
    /// </summary>
    public static class PrinterUtils
    {
        /// <summary>
        /// 本机已安装的打印机名称
        /// </summary>
        public static List<string> GetPrinterNameList()
        {
            var names = new List<string>();
            // Copies the InstalledPrinters string collection into a list; with no printers
            // installed the list is empty.
            foreach (string name in PrinterSettings.InstalledPrinters)
            {
                names.Add(name);
            }
            return names;
        }

        /// <summary>
        /// 小票右侧的业务名片区域
        /// </summary>
        public static PaintZone GetBizCardPaintZone(Printer printer, EnterpriseCardVo enterpriseCardVo)
        {
            // A zone like this, passed to Printer.AddExtendPaintZone, is drawn on the first page
            // only.
            return GBiz.EnterpriseCardService.createEnterpriceCardPaintZone(printer, enterpriseCardVo);
        }
    }
}
