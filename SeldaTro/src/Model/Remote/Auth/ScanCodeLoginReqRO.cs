/*
 * Holds the ticket, secret and device id strings for a scan-code login request.
 */
namespace SeldaTro.Model.Remote.Auth
{
    public class ScanCodeLoginReqRO
    {
        public string Ticket { get; set; }

        public string Secret { get; set; }

        public string DeviceId { get; set; }

    }


}
