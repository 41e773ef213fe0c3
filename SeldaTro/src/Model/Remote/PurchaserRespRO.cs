/*
 * Describes a purchaser account with credentials, profile, address and validity period. MemberType
 * and Gender are plain ints here, where LoginSessionRespRO makes them nullable, and this type has
 * no SerialNumber.
 */
namespace SeldaTro.Model.Remote
{
    public class PurchaserRespRO
    {
        public string Id { get; set; }

        public string Username { get; set; }

        public string Password { get; set; }

        public string Nickname { get; set; }

        public string Avatar { get; set; }

        public string Phone { get; set; }

        public int MemberType { get; set; }

        public int Gender { get; set; }

        public string Region { get; set; }

        public string Address { get; set; }

        public string DetailAddress { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// The start and end of the effective period are strings, so comparing them as dates
        /// requires parsing them first.
        /// </summary>
        public string EffectiveStartTime { get; set; }

        public string EffectiveEndTime { get; set; }

        public int Enabled { get; set; }

        public string AddTime { get; set; }

        public string LastUpdateTime { get; set; }

    }
}
