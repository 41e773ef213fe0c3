/*
 * Flat description of an authenticated user. It combines personal data, a Token, and role and
 * permission names with a second block of company fields.
 */
namespace SeldaTro.Model.Remote
{
    public class AuthUserRespRO
    {
        /// <summary>
        /// Ids here are nullable longs, unlike the string Id in LoginClientRespRO, so moving values
        /// between the two needs a conversion.
        /// </summary>
        public long? PurchaserId { get; set; }
        public string PurchaserUsername { get; set; }
        public long? Id { get; set; }
        public string Username { get; set; }
        public string ActionUsername { get; set; }
        public string Nickname { get; set; }
        public string Phone { get; set; }
        public string StaffName { get; set; }
        public string Token { get; set; }
        /// <summary>
        /// MemberType, RoleType and Gender are nullable ints, so they stay null when absent instead
        /// of becoming 0.
        /// </summary>
        public int? MemberType { get; set; }
        public int? RoleType { get; set; }
        public string Avatar { get; set; }
        public int? Gender { get; set; }
        public string Region { get; set; }
        public string RegionName { get; set; }
        public string Address { get; set; }
        public string DetailAddress { get; set; }
        public string Description { get; set; }
        public string EffectiveStartTime { get; set; }
        public string EffectiveEndTime { get; set; }
        public string RegisterTime { get; set; }
        /// <summary>
        /// PermissionNames and RoleNames are single strings, not lists, unlike PermissionList in
        /// LoginRespRO.
        /// </summary>
        public string PermissionNames { get; set; }

        public string CompanyAvatar { get; set; }
        public string CompanyName { get; set; }
        public string CompanyRegion { get; set; }
        public string CompanyRegionName { get; set; }
        public string CompanyAddress { get; set; }
        public string CompanyDetailAddress { get; set; }
        public string CompanyPhone { get; set; }
        public string CompanyContact { get; set; }
        public string RoleNames { get; set; }
        public string OauthId { get; set; }
    }
}
