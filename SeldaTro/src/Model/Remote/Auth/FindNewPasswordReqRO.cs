/*
 * Plain request holder for a ticket, a password typed twice and a device id; nothing here
 * validates them.
 */
namespace SeldaTro.Model.Remote.Auth
{
    public class FindNewPasswordReqRO
    {
        public string Ticket { get; set; }

        public string Password { get; set; }

        public string ConfirmPassword { get; set; }

        public string DeviceId { get; set; }
    }
}
