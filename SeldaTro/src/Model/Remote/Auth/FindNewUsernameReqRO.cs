/*
 * Request holding a Ticket, a Phone, a ValidCode and a DeviceId, all strings that are null unless
 * set.
 */
namespace SeldaTro.Model.Remote.Auth
{
    public class FindNewUsernameReqRO
    {
        public string Ticket { get; set; }

        public string Phone { get; set; }

        public string ValidCode { get; set; }

        public string DeviceId { get; set; }
    }
}
