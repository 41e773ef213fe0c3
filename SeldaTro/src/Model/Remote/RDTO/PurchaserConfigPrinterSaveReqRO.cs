/*
 * Save request for printer settings: counts and type codes, five bool options for what to print,
 * two margins, and a driver name.
 */
namespace SeldaTro.Model.Remote.RDTO
{
    public class PurchaserConfigPrinterSaveReqRO
    {
        public int SmallPrinterCount { get; set; }
        public int SmallPageType { get; set; }
        public bool SmallSaveAndAutoPrintChecked { get; set; }
        public bool SmallPrintCompanyNameChecked { get; set; }
        public bool SmallPrintContactChecked { get; set; }
        public bool SmallPrintPhoneChecked { get; set; }
        public bool SmallPrintAddressChecked { get; set; }
        /// <summary>
        /// The margins are nullable floats, so null stays distinct from a zero margin.
        /// </summary>
        public float? SmallTopMargin { get; set; }
        public float? SmallLeftMargin { get; set; }
        public string PrinterDriver { get; set; }
        public int PrinterType { get; set; }
    }
}
