/*
 * Groups per-feature print rows with a summary row of the same type and header text for the date
 * range, product, shipper and company.
 */
using System.Collections.Generic;

namespace SeldaTro.Model.Vo
{
    public class RemainFormPrintVo
    {
        public List<RemainFormInfoPrintVo> RemainFormInfoList { get; set; }

        /// <summary>
        /// This total is not computed from RemainFormInfoList.
        /// </summary>
        public RemainFormInfoPrintVo SumRemainFormInfoPrintVo { get; set; }

        public string StartDateTime { get; set; }

        public string EndDateTime { get; set; }

        public string ProductName { get; set; }

        public string ShipperName { get; set; }

        public string CompanyName { get; set; }

    }
}
