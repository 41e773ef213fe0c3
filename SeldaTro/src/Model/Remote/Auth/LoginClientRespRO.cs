/*
 * Describes the client returned with a login: identity, contact, address, membership and validity
 * period. Most members are strings, with nullable int codes and a plain int SerialNumber.
 */
namespace SeldaTro.Model.Remote.Auth
{
    public class LoginClientRespRO
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public string Username { get; set; }

        public string Password { get; set; }

        public string Nickname { get; set; }

        public string Avatar { get; set; }

        public string Phone { get; set; }

        public int? ClientType { get; set; }

        public int? MemberType { get; set; }

        public int? Gender { get; set; }

        public string Region { get; set; }

        public string Address { get; set; }

        public string DetailAddress { get; set; }

        public string Description { get; set; }

        public int SerialNumber { get; set; }

        public string EffectiveStartTime { get; set; }

        public string EffectiveEndTime { get; set; }

        public string RegisterTime { get; set; }


        /// <summary>
        /// PurchaserId and PurchaserUsername are public fields, not properties, so code that reads
        /// only properties through reflection will not see them.
        /// </summary>
        public string PurchaserId;
        public string PurchaserUsername;
    }
}
