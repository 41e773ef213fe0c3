/*
 * Request with a Phone and a ValidCode, the same two strings as FindPasswordReqRO.
 */
namespace SeldaTro.Model.Remote.Auth
{
    public class RegisterClientReqRO
    {
        public string Phone { get; set; }

        public string ValidCode { get; set; }
    }
}
