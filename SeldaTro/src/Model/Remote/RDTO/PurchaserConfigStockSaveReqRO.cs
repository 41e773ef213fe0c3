/*
 * Stock configuration save request: two integer mode codes plus start and end times as strings.
 */
namespace SeldaTro.Model.Remote.RDTO
{
    public class PurchaserConfigStockSaveReqRO
    {
        public int ModeType { get; set; }
        public int NearTimeType { get; set; }
        public string ConfigStartTime { get; set; }
        public string ConfigEndTime { get; set; }
    }
}
