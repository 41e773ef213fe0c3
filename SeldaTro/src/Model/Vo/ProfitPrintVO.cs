/*
 * Print header for a profit report: start and end times, shipper and product names as strings,
 * followed by the ProfitProductPrintVO rows.
 */
using System.Collections.Generic;

namespace SeldaTro.Model.Vo
{
    public class ProfitPrintVO
    {
        public string StartTime { get; set; }
        public string EndTime { get; set; }
        public string ShipperName { get; set; }
        public string ProductName { get; set; }
        public List<ProfitProductPrintVO> ProfitProductList { get; set; }
    }
}
