/*
 * Request with a Phone, a LoginCode and a DeviceId, all strings.
 */
namespace SeldaTro.Model.Remote.Auth
{
    public class LoginPhoneReqRO
    {
        public string Phone { get; set; }

        public string LoginCode { get; set; }

        public string DeviceId { get; set; }
    }
}
