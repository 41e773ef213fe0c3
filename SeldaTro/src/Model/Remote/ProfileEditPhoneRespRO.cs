/*
 * Returns the Phone and its ChangeTime, both as strings.
 */
namespace SeldaTro.Model.Remote
{
    public class ProfileEditPhoneRespRO
    {
        public string Phone { get; set; }

        public string ChangeTime { get; set; }
    }
}
