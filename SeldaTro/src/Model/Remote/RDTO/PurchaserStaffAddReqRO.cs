/*
 * Request body for adding a staff member: name, phone, code, password pair, description, role id
 * and status.
 */
namespace SeldaTro.Model.Remote.RDTO
{
    /// <summary>
    /// 新增员工入参
    /// </summary>
    public class PurchaserStaffAddReqRO
    {
        public string StaffName { get; set; }
        public string StaffPhone { get; set; }
        public string StaffCode { get; set; }
        public string Password { get; set; }
        public string ConfirmPassword;
        public string Description { get; set; }
        public string RoleId { get; set; }
        /// <summary>
        /// Status is a non-nullable int, so an unset value sends 0.
        /// </summary>
        public int Status { get; set; }
    }
}
