/*
 * Holds one staff member: name, code, phone, login username, role by id and name, description and
 * string timestamps; Status is a bare int whose values are not defined here.
 */
namespace SeldaTro.Model.Remote
{
    public class PurchaserStaffRespRO
    {
        public string Id { get; set; }

        public string StaffName { get; set; }

        public string StaffCode { get; set; }

        public string StaffPhone { get; set; }

        public string Username { get; set; }

        public string RoleId { get; set; }

        public string RoleName { get; set; }

        public int Status { get; set; }

        public string Description { get; set; }

        public string AddTime { get; set; }

        public string LastUpdateTime { get; set; }
    }
}
