/*
 * Request with an OldValidCode, the new Phone and a NewValidCode.
 */
namespace SeldaTro.Model.Remote
{
    public class ProfileEditPhoneReqRO
    {
        public string OldValidCode { get; set; }

        public string Phone { get; set; }

        public string NewValidCode { get; set; }
    }
}
