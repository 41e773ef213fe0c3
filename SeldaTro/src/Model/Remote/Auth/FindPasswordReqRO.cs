/*
 * Request with only two strings, a Phone and a ValidCode.
 */
namespace SeldaTro.Model.Remote.Auth
{
    public class FindPasswordReqRO
    {
        public string Phone { get; set; }

        public string ValidCode { get; set; }
    }
}
