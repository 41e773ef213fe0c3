/*
 * Plain holder for company details returned at login; its nine string properties match
 * PurchaserCompanyLite by name and type, so a reply can be copied onto the local record field for
 * field.
 */
namespace SeldaTro.Model.Remote.Auth
{
    public class LoginCompanyRespRO
    {
        public string Id { get; set; }

        public string CompanyName { get; set; }

        public string Address { get; set; }

        public string FullAddress { get; set; }

        public string Avatar { get; set; }

        public string Contact { get; set; }

        public string Phone { get; set; }

        public string Region { get; set; }

        public string Description { get; set; }
    }
}
