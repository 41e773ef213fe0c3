/*
 * Nullable ModeType and NearTimeType codes with configured and used start and end times, all four
 * kept as strings.
 */
namespace SeldaTro.Model.Remote.Settings
{
    public class PurchaserConfigStockRespRO
    {
        public int? ModeType { get; set; }

        public int? NearTimeType { get; set; }

        public string ConfigStartTime { get; set; }

        public string ConfigEndTime { get; set; }

        public string UsedStartTime { get; set; }

        public string UsedEndTime { get; set; }
    }
}
