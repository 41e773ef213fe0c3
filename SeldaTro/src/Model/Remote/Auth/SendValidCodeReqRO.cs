/*
 * Holds a phone number and an integer code type.
 */
namespace SeldaTro.Model.Remote.Auth
{
    public class SendValidCodeReqRO
    {
        public string Phone { get; set; }

        /// <summary>
        /// CodeType is a plain public field, not a property like Phone.
        /// </summary>
        public int CodeType;

    }
    
        
}
