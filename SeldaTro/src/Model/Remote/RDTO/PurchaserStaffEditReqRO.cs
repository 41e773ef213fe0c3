/*
 * Carries the same fields as PurchaserStaffAddReqRO plus an Id that selects the staff member to
 * change.
 */
namespace SeldaTro.Model.Remote.RDTO
{
    /// <summary>
    /// 修改员工入参
    /// </summary>
    public class PurchaserStaffEditReqRO
    {
        public string Id { get; set; }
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
