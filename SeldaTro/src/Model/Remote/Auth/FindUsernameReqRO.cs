/*
 * Has the same two string members, Phone and ValidCode, as FindPasswordReqRO.
 */
namespace SeldaTro.Model.Remote.Auth
{
    public class FindUsernameReqRO
    {
        public string Phone { get; set; }

        public string ValidCode { get; set; }
    }
}
