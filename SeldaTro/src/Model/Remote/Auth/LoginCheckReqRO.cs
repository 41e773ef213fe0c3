/*
 * Request with Username, Password and DeviceId, matching LoginPasswordReqRO member for member.
 */
namespace SeldaTro.Model.Remote.Auth
{
    public class LoginCheckReqRO
    {
        public string Username { get; set; }

        public string Password { get; set; }

        public string DeviceId { get; set; }
    }
}
