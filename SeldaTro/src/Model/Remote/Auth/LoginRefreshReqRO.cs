/*
 * Request carrying only a Username and a DeviceId.
 */
namespace SeldaTro.Model.Remote.Auth
{
    public class LoginRefreshReqRO
    {
        public string Username { get; set; }

        public string DeviceId { get; set; }
    }
}
