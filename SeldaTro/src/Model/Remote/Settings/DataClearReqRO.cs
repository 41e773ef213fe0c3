/*
 * Six int switches, one for each data category, plus a Ticket and a ConfirmWord string. The ints
 * read 0 when unset.
 */
namespace SeldaTro.Model.Remote.Settings
{
    public class DataClearReqRO
    {
        public int ExchangeOrderClear { get; set; }

        public int StockOrderClear { get; set; }

        public int StockClear { get; set; }

        public int ProductClear { get; set; }

        public int ShipperClear { get; set; }

        public int UsernameClear { get; set; }

        public string Ticket { get; set; }

        public string ConfirmWord { get; set; }
    }
}
