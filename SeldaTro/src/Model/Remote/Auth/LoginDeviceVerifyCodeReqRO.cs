/*
 * Request with a Ticket, a Phone and a ValidCode, all strings.
 */
namespace SeldaTro.Model.Remote.Auth
{
    public class LoginDeviceVerifyCodeReqRO
    {
        public string Ticket { get; set; }

        public string Phone { get; set; }

        public string ValidCode { get; set; }
    }
}
