/*
 * Carries the purchaser's own profile as plain settable properties with no logic; Gender alone is
 * a nullable int, and the rest are strings.
 */
namespace SeldaTro.Model.Vo
{
    /// <summary>
    /// [采购商端]我的个人资料响应
    /// </summary>
    public class PurchaserUserInfoVO
    {
        public string Id { get; set; }
        public string Nickname { get; set; }
        public string Avatar { get; set; }
        public string Phone { get; set; }
        public int? Gender { get; set; }
        public string Region { get; set; }
        public string Address { get; set; }
        public string Description { get; set; }
        public string UserType { get; set; }
    }
}
