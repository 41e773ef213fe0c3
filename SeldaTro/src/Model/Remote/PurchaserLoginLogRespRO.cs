/*
 * One login log entry with a city, an IP address, a nullable DeviceStatus, a device driver string
 * and string timestamps.
 */
namespace SeldaTro.Model.Remote
{
    public class PurchaserLoginLogRespRO
    {
        public string Id { get; set; }

        public string CityId { get; set; }

        public string CityName { get; set; }

        public string IpAddress { get; set; }

        public int? DeviceStatus { get; set; }

        public string DeviceDriver { get; set; }

        public string AddTime { get; set; }

        public string LastUpdateTime { get; set; }
    }
}
